using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The nag of a NagLicense: its terms, a link to buy, and Continue, which becomes available after
/// the limit's delay. Continue closes with OK, which accepts the terms.
/// </summary>
internal class PurchaseDialog : Form
{
	internal NagLicense Limit;
	internal PictureBox LogoBox = new PictureBox();
	internal TextBox TermsBox = new TextBox();
	internal LinkLabel PurchaseLink = new LinkLabel();
	internal Button ContinueButton = new Button();
	internal Button CancelDialogButton = new Button();
	internal Timer DelayTimer = new Timer();

	public PurchaseDialog(NagLicense limit)
	{
		Limit = limit;
		LogoBox.SetBounds(8, 8, 128, 128);
		LogoBox.SizeMode = PictureBoxSizeMode.StretchImage;
		TermsBox.SetBounds(144, 8, 336, 200);
		TermsBox.Multiline = true;
		TermsBox.ReadOnly = true;
		TermsBox.ScrollBars = ScrollBars.Vertical;
		TermsBox.Text = limit.Terms;
		PurchaseLink.SetBounds(8, 220, 200, 20);
		PurchaseLink.Text = "Buy now";
		PurchaseLink.Visible = limit.PurchaseUrl != null;
		PurchaseLink.LinkClicked += new LinkLabelLinkClickedEventHandler(OnPurchaseLinkClicked);
		ContinueButton.SetBounds(296, 216, 88, 24);
		ContinueButton.Text = "Continue";
		ContinueButton.DialogResult = DialogResult.OK;
		ContinueButton.Enabled = limit.DelaySeconds <= 0;
		CancelDialogButton.SetBounds(392, 216, 88, 24);
		CancelDialogButton.Text = "Cancel";
		CancelDialogButton.DialogResult = DialogResult.Cancel;
		Controls.AddRange(new Control[] { LogoBox, TermsBox, PurchaseLink, ContinueButton, CancelDialogButton });
		AcceptButton = ContinueButton;
		CancelButton = CancelDialogButton;
		ClientSize = new Size(488, 248);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		MaximizeBox = false;
		MinimizeBox = false;
		StartPosition = FormStartPosition.CenterScreen;
		if (!ContinueButton.Enabled)
		{
			DelayTimer.Interval = limit.DelaySeconds * 1000;
			DelayTimer.Tick += new EventHandler(OnDelayElapsed);
			DelayTimer.Start();
		}
	}

	public void SetLogo(Image logo)
	{
		LogoBox.Image = logo;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			DelayTimer.Dispose();
		}
		base.Dispose(disposing);
	}

	internal void OnDelayElapsed(object sender, EventArgs e)
	{
		DelayTimer.Stop();
		ContinueButton.Enabled = true;
	}

	/// <summary>
	/// Opens the store in the purchase window when the limit asks for it, else in the browser.
	/// </summary>
	internal void OnPurchaseLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		if (Limit.UsePurchaseGui)
		{
			using (PurchaseForm store = new PurchaseForm(Limit.PurchaseUrl, Limit.GetLicense()))
			{
				store.ShowDialog(this);
			}
		}
		else
		{
			Process.Start(Limit.PurchaseUrl);
		}
	}
}
