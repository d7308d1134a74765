using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Asks whether to go on (OK) or not (Cancel). With "Don't ask again" ticked the answer OK is
/// kept: the next prompt of the same kind reports skipPrompt and is not shown.
/// </summary>
internal class OptionPromptForm : Form
{
	internal Label MessageLabel;

	internal CheckBox SkipCheck;

	internal Button OkButton;

	internal Button CancelPromptButton;

	internal int Kind;

	internal OptionPromptForm(ref bool skipPrompt, int kind)
	{
		Kind = kind;
		skipPrompt = BRALERIX.FormMainBRALERIX.ReadOption(SkipName, false);
		MessageLabel = new Label();
		MessageLabel.Text = "Your contacts may have changed. Refresh the voice commands now?";
		MessageLabel.SetBounds(12, 12, 300, 40);
		SkipCheck = new CheckBox();
		SkipCheck.Text = "Don't ask again";
		SkipCheck.SetBounds(12, 58, 200, 20);
		OkButton = new Button();
		OkButton.Text = "OK";
		OkButton.DialogResult = DialogResult.OK;
		OkButton.SetBounds(156, 88, 75, 25);
		OkButton.Click += new EventHandler(OnOkClick);
		CancelPromptButton = new Button();
		CancelPromptButton.Text = "Cancel";
		CancelPromptButton.DialogResult = DialogResult.Cancel;
		CancelPromptButton.SetBounds(237, 88, 75, 25);
		Controls.AddRange(new Control[] { MessageLabel, SkipCheck, OkButton, CancelPromptButton });
		AcceptButton = OkButton;
		CancelButton = CancelPromptButton;
		ClientSize = new Size(324, 125);
		FormBorderStyle = FormBorderStyle.FixedDialog;
		StartPosition = FormStartPosition.CenterScreen;
		Text = "BRALERIX";
		Icon = AppResources.AppIcon;
	}

	internal string SkipName
	{
		get { return "SkipPrompt" + Kind; }
	}

	internal void OnOkClick(object sender, EventArgs e)
	{
		if (SkipCheck.Checked)
			BRALERIX.FormMainBRALERIX.WriteOption(SkipName, true);
	}
}
