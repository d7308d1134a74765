using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// How the program starts: shown, or in the tray only. The choice is kept with the options and
/// read back as PreviousTrayChecked; closing the window only hides it.
/// </summary>
internal class StartupOptionsForm : Form
{
	internal CheckBox TrayCheck;

	internal Button OkButton;

	internal StartupOptionsForm()
	{
		TrayCheck = new CheckBox();
		TrayCheck.Text = "Start in the tray";
		TrayCheck.SetBounds(12, 12, 220, 20);
		OkButton = new Button();
		OkButton.Text = "OK";
		OkButton.SetBounds(157, 44, 75, 25);
		OkButton.Click += new EventHandler(OnOkClick);
		Controls.AddRange(new Control[] { TrayCheck, OkButton });
		AcceptButton = OkButton;
		ClientSize = new Size(244, 81);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterScreen;
		ShowInTaskbar = false;
		Text = "Start options";
		Icon = AppResources.AppIcon;
		VisibleChanged += new EventHandler(OnVisibleChanged);
		Closing += new System.ComponentModel.CancelEventHandler(OnClosingOptions);
	}

	/// <summary>True when the program is to start in the tray.</summary>
	internal bool PreviousTrayChecked
	{
		get { return BRALERIX.FormMainBRALERIX.ReadOption("StartInTray", false); }
	}

	internal void OnVisibleChanged(object sender, EventArgs e)
	{
		if (Visible)
			TrayCheck.Checked = PreviousTrayChecked;
	}

	internal void OnOkClick(object sender, EventArgs e)
	{
		BRALERIX.FormMainBRALERIX.WriteOption("StartInTray", TrayCheck.Checked);
		Hide();
	}

	internal void OnClosingOptions(object sender, System.ComponentModel.CancelEventArgs e)
	{
		e.Cancel = true;
		Hide();
	}
}
