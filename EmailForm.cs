/*
 * Collects a reply-to email address and, through ShowEmailDialog, grows into a support request
 * form that emails a typed message with optional files attached. The constructor picks one of two
 * modes, and that choice decides which pattern EmailPattern holds and how the address box is
 * validated. Typing re-runs UpdateSubmitEnabled, Validating runs ValidateEmailInput (remote check
 * or pattern), and Validated copies accepted text into SenderAddress, which later becomes the mail
 * sender. ShowEmailDialog writes the export files, reveals the hidden controls, shows the form
 * modally, and sends only when the dialog ends with OK.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Web;
using System.Text.RegularExpressions;

[ComVisible(false)]
internal class EmailForm : System.Windows.Forms.Form
{
	#region fields

	// Declare local data
	internal System.Windows.Forms.Button SendButton;
	internal System.Windows.Forms.Label StatusLabel;
	internal System.Windows.Forms.LinkLabel HelpLink;
	internal System.Windows.Forms.ErrorProvider ValidationErrors;
	internal System.Windows.Forms.TextBox EmailTextBox;
	internal System.Windows.Forms.TextBox BodyTextBox;
	internal System.Windows.Forms.LinkLabel ScreenshotLink;
	internal System.Windows.Forms.LinkLabel ManualLink;
	internal System.Windows.Forms.LinkLabel ConfigLink;
	internal System.Windows.Forms.CheckBox AttachManualCheckBox;
	internal System.Windows.Forms.CheckBox AttachConfigCheckBox;
	internal System.Windows.Forms.CheckBox AttachScreenshotCheckBox;
	internal System.Windows.Forms.LinkLabel LogLink;
	internal System.Windows.Forms.CheckBox AttachLogCheckBox;

	// Data members
	internal bool IsEmailMode = false;
	/// <summary>
	/// The first Enter event is ignored so the prompt text survives the focus the box gets when the
	/// form first opens; later entries clear it.
	/// </summary>
	internal bool SkipFirstEnter = true;
	internal string SenderAddress = "";
	/// <summary>
	/// Set once by the constructor and read by UpdateSubmitEnabled, SubmitButtonClick and
	/// ValidateEmailInput.
	/// </summary>
	internal System.Text.RegularExpressions.Regex EmailPattern = null;
	internal string ConfigFilePath = "";
	internal string LogFilePath = "";
	internal string ManualFilePath = "";
	internal string ScreenshotPath = "";
	internal System.ComponentModel.Container Components = null;

	#endregion fields

	#region private methods

	/// <summary>
	/// Components is released only on an explicit Dispose (disposing true), and the base form is
	/// always disposed afterwards.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if (Components != null) 
			{
				Components.Dispose();
			}
		}
		base.Dispose( disposing );
	}


	/// <summary>
	/// The body box, attach check boxes and their links start hidden in a 290 by 136 client area;
	/// SendButton starts disabled, returns DialogResult.OK and is the AcceptButton, so Enter acts
	/// like a click.
	/// </summary>
	internal void InitializeComponent()
	{
		this.StatusLabel = new System.Windows.Forms.Label();
		this.SendButton = new System.Windows.Forms.Button();
		this.EmailTextBox = new System.Windows.Forms.TextBox();
		this.HelpLink = new System.Windows.Forms.LinkLabel();
		this.ValidationErrors = new System.Windows.Forms.ErrorProvider();
		this.BodyTextBox = new System.Windows.Forms.TextBox();
		this.AttachManualCheckBox = new System.Windows.Forms.CheckBox();
		this.AttachConfigCheckBox = new System.Windows.Forms.CheckBox();
		this.AttachScreenshotCheckBox = new System.Windows.Forms.CheckBox();
		this.ScreenshotLink = new System.Windows.Forms.LinkLabel();
		this.ManualLink = new System.Windows.Forms.LinkLabel();
		this.ConfigLink = new System.Windows.Forms.LinkLabel();
		this.LogLink = new System.Windows.Forms.LinkLabel();
		this.AttachLogCheckBox = new System.Windows.Forms.CheckBox();
		this.SuspendLayout();
		// 
		// StatusLabel
		// 
		this.StatusLabel.BackColor = System.Drawing.Color.Transparent;
		this.StatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.StatusLabel.Location = new System.Drawing.Point(16, 16);
		this.StatusLabel.Name = "LabelDescription";
		this.StatusLabel.Size = new System.Drawing.Size(256, 32);
		this.StatusLabel.TabIndex = 1;
		this.StatusLabel.Text = "Your company/manager has approved and wanted us to send the following information" +
			" to support.  We have diagnostics and your audio files ready for transfer. Pleas" +
			"e email these to support for review.";
		this.StatusLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// SendButton
		// 
		this.SendButton.BackColor = System.Drawing.SystemColors.Control;
		this.SendButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.SendButton.Enabled = false;
		this.SendButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.SendButton.Location = new System.Drawing.Point(176, 104);
		this.SendButton.Name = "ButtonSubmitMaybeLater";
		this.SendButton.Size = new System.Drawing.Size(88, 24);
		this.SendButton.TabIndex = 13;
		this.SendButton.Text = "Done";
		this.SendButton.Click += new System.EventHandler(this.SubmitButtonClick);
		// 
		// EmailTextBox
		// 
		this.EmailTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.EmailTextBox.Location = new System.Drawing.Point(20, 64);
		this.EmailTextBox.Name = "TextBoxInfo";
		this.EmailTextBox.Size = new System.Drawing.Size(248, 21);
		this.EmailTextBox.TabIndex = 2;
		this.EmailTextBox.Text = "Please enter your email address";
		this.EmailTextBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ClearPlaceholderOnMouseDown);
		this.EmailTextBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateEmailInput);
		this.EmailTextBox.Validated += new System.EventHandler(this.StoreSenderAddress);
		this.EmailTextBox.TextChanged += new System.EventHandler(this.UpdateSubmitEnabled);
		this.EmailTextBox.Enter += new System.EventHandler(this.ClearPlaceholderOnEnter);
		// 
		// HelpLink
		// 
		this.HelpLink.BackColor = System.Drawing.Color.Transparent;
		this.HelpLink.Location = new System.Drawing.Point(16, 104);
		this.HelpLink.Name = "LinkLabelPrivacy";
		this.HelpLink.Size = new System.Drawing.Size(136, 16);
		this.HelpLink.TabIndex = 12;
		this.HelpLink.TabStop = true;
		this.HelpLink.Text = "View our privacy statement";
		this.HelpLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenHelpLink);
		// 
		// ValidationErrors
		// 
		this.ValidationErrors.ContainerControl = this;
		// 
		// BodyTextBox
		// 
		this.BodyTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
		this.BodyTextBox.Location = new System.Drawing.Point(20, 112);
		this.BodyTextBox.Multiline = true;
		this.BodyTextBox.Name = "TextBoxFeedback";
		this.BodyTextBox.Size = new System.Drawing.Size(248, 160);
		this.BodyTextBox.TabIndex = 3;
		this.BodyTextBox.Text = @"Please, leave any feedback in regard to the Outbound Marketing application here. This could include, but is not limited to, a question, idea, or problem with a tool.

If submitting for an error, please ensure to include what environment/situation you were in so error may be reproduced. ";
		this.BodyTextBox.Visible = false;
		// 
		// AttachManualCheckBox
		// 
		this.AttachManualCheckBox.BackColor = System.Drawing.Color.Transparent;
		this.AttachManualCheckBox.Checked = true;
		this.AttachManualCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
		this.AttachManualCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.AttachManualCheckBox.Location = new System.Drawing.Point(48, 284);
		this.AttachManualCheckBox.Name = "CheckBoxAllErrors";
		this.AttachManualCheckBox.Size = new System.Drawing.Size(16, 16);
		this.AttachManualCheckBox.TabIndex = 4;
		this.AttachManualCheckBox.Visible = false;
		// 
		// ManualLink
		// 
		this.ManualLink.BackColor = System.Drawing.Color.Transparent;
		this.ManualLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.ManualLink.Location = new System.Drawing.Point(64, 284);
		this.ManualLink.Name = "LinkLabelAllErrors";
		this.ManualLink.Size = new System.Drawing.Size(64, 16);
		this.ManualLink.TabIndex = 5;
		this.ManualLink.TabStop = true;
		this.ManualLink.Text = "All Errors";
		this.ManualLink.Visible = false;
		this.ManualLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenManualLink);
		// 
		// AttachConfigCheckBox
		// 
		this.AttachConfigCheckBox.BackColor = System.Drawing.Color.Transparent;
		this.AttachConfigCheckBox.Checked = true;
		this.AttachConfigCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
		this.AttachConfigCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.AttachConfigCheckBox.Location = new System.Drawing.Point(160, 284);
		this.AttachConfigCheckBox.Name = "CheckBoxVoicemailWorkflow";
		this.AttachConfigCheckBox.Size = new System.Drawing.Size(16, 16);
		this.AttachConfigCheckBox.TabIndex = 6;
		this.AttachConfigCheckBox.Visible = false;
		// 
		// ConfigLink
		// 
		this.ConfigLink.BackColor = System.Drawing.Color.Transparent;
		this.ConfigLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.ConfigLink.Location = new System.Drawing.Point(176, 284);
		this.ConfigLink.Name = "LinkLabelVoicemailWorkflow";
		this.ConfigLink.Size = new System.Drawing.Size(64, 16);
		this.ConfigLink.TabIndex = 7;
		this.ConfigLink.TabStop = true;
		this.ConfigLink.Text = "Voicemail Workflow";
		this.ConfigLink.Visible = false;
		this.ConfigLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenConfigLink);
		// 
		// AttachLogCheckBox
		// 
		this.AttachLogCheckBox.BackColor = System.Drawing.Color.Transparent;
		this.AttachLogCheckBox.Checked = true;
		this.AttachLogCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
		this.AttachLogCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.AttachLogCheckBox.Location = new System.Drawing.Point(160, 308);
		this.AttachLogCheckBox.Name = "CheckBoxScreenLogger";
		this.AttachLogCheckBox.Size = new System.Drawing.Size(16, 16);
		this.AttachLogCheckBox.TabIndex = 10;
		this.AttachLogCheckBox.Visible = false;
		// 
		// LogLink
		// 
		this.LogLink.BackColor = System.Drawing.Color.Transparent;
		this.LogLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.LogLink.Location = new System.Drawing.Point(176, 308);
		this.LogLink.Name = "LinkLabelScreenLogger";
		this.LogLink.Size = new System.Drawing.Size(64, 16);
		this.LogLink.TabIndex = 11;
		this.LogLink.TabStop = true;
		this.LogLink.Text = "Screen Logger";
		this.LogLink.Visible = false;
		this.LogLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenLogLink);
		// 
		// AttachScreenshotCheckBox
		// 
		this.AttachScreenshotCheckBox.BackColor = System.Drawing.Color.Transparent;
		this.AttachScreenshotCheckBox.Checked = true;
		this.AttachScreenshotCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
		this.AttachScreenshotCheckBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.AttachScreenshotCheckBox.Location = new System.Drawing.Point(48, 308);
		this.AttachScreenshotCheckBox.Name = "checkBoxVoicemailWorkflow";
		this.AttachScreenshotCheckBox.Size = new System.Drawing.Size(16, 16);
		this.AttachScreenshotCheckBox.TabIndex = 8;
		this.AttachScreenshotCheckBox.Visible = false;
		// 
		// ScreenshotLink
		// 
		this.ScreenshotLink.BackColor = System.Drawing.Color.Transparent;
		this.ScreenshotLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.ScreenshotLink.Location = new System.Drawing.Point(64, 308);
		this.ScreenshotLink.Name = "LinkLabelOm";
		this.ScreenshotLink.Size = new System.Drawing.Size(64, 16);
		this.ScreenshotLink.TabIndex = 9;
		this.ScreenshotLink.TabStop = true;
		this.ScreenshotLink.Text = "Contoso - All";
		this.ScreenshotLink.Visible = false;
		this.ScreenshotLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OpenScreenshotLink);
		// 
		// EmailForm
		// 
		this.AcceptButton = this.SendButton;
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(226)), ((System.Byte)(230)));
		this.ClientSize = new System.Drawing.Size(290, 136);
		this.Controls.Add(this.LogLink);
		this.Controls.Add(this.AttachLogCheckBox);
		this.Controls.Add(this.HelpLink);
		this.Controls.Add(this.SendButton);
		this.Controls.Add(this.ConfigLink);
		this.Controls.Add(this.ManualLink);
		this.Controls.Add(this.ScreenshotLink);
		this.Controls.Add(this.AttachScreenshotCheckBox);
		this.Controls.Add(this.AttachConfigCheckBox);
		this.Controls.Add(this.AttachManualCheckBox);
		this.Controls.Add(this.BodyTextBox);
		this.Controls.Add(this.EmailTextBox);
		this.Controls.Add(this.StatusLabel);
		this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
		this.ForeColor = System.Drawing.Color.DarkBlue;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "AskForEmail";
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = "Success!  Your data has been sent.";
		this.ResumeLayout(false);
	}

	#endregion private methods

	#region internal methods

	internal EmailForm(bool passedForEmail)
	{
		// Required for Windows Form Designer support
		InitializeComponent();

		// Set icon for form
		Icon = AppResources.akw;
		//Set background image
		BackgroundImage = AppResources.GetImage(".\\bmk2004_small.gif");
		ShowInTaskbar = true;
		TopMost = true;
		BringToFront();

		// The mode must be stored before the pattern is chosen, since every handler branches on
		// it.
		IsEmailMode = passedForEmail;
		if (IsEmailMode)
		{
			//Create error checking regular expression
			EmailPattern = new System.Text.RegularExpressions.Regex("\\w+([-+.]\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*");
		}
		else
		{
			// In this mode the pattern matches the prompt text itself, allowing any whitespace
			// between its five words.
			EmailPattern = new System.Text.RegularExpressions.Regex("Please[\\s]+enter[\\s]+your[\\s]+email[\\s]+address");
		}
	} //EmailForm


	/// <summary>
	/// Calls the remote check up to six times, each with a 5000 ms timeout, and stops at the first
	/// result other than -1; it returns -1 if every attempt fails or keeps returning -1.
	/// </summary>
	internal int VerifyEmail(string just)
	{
		BRALERIX.ZalberaLicensing.ZalberaLicensingServer _myAL = new BRALERIX.ZalberaLicensing.ZalberaLicensingServer();
		_myAL.Timeout = 5000;
		Int32 trying = 0;
		Int32 results = -1;
		while (results == -1 && trying < 6)
		{
			try
			{
				results = _myAL.VerifyEmailAddress(just);
			}
			catch (Exception e)
			{
				// A failed call is logged and retried rather than thrown, so the caller only ever
				// sees a number.
				Logger.Log("Connection To Licensing Error:  " + e.Message);
			}
			finally
			{
				// Counting in finally means both failed and -1 attempts use up one of the six
				// tries.
				trying ++;
			}
		}
		return results;
	}


	internal void SubmitButtonClick(object sender, EventArgs e)
	{
		if(IsEmailMode)
		{
			// IsMatch is unanchored, so text merely containing an address also counts as a match.
			if(EmailPattern.IsMatch(EmailTextBox.Text))
			{
				this.Close();
			}
			else
			{
				// A non-matching address leaves the form open and turns the status text red.
				StatusLabel.ForeColor = Color.DarkRed;
				if(IsEmailMode)
				{
					StatusLabel.Text = "We support this application and would like to get in touch with you, but our Licensing Server is currently down. \r\n\r\n Please click Done below to send the report to our support department and we will contact you back in a timely manor.";
				}
				else
				{
					StatusLabel.Text = BRALERIX.FormMainBRALERIX.DisplayOnly ? "Please click Submit below to sent the information to our support department." : "We have sent your information to our support department.";
				}
			}
		}
	
	}

	internal void OpenHelpLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		Process.Start("http://www.vendor.example/privacystatement/");
	}

	internal void ClearPlaceholderOnEnter(object sender, EventArgs e)
	{
		if (SkipFirstEnter)
		{
			SkipFirstEnter = false;
			return;
		}
		
		// Any text containing "Please" is cleared, whether it is the prompt or typed by the user.
		if(EmailTextBox.Text.IndexOf("Please") > -1)
		{
			EmailTextBox.Text = "";
		}
	}

	/// <summary>
	/// Unlike the Enter handler, a click clears the prompt on the very first time too.
	/// </summary>
	internal void ClearPlaceholderOnMouseDown(object sender, MouseEventArgs e)
	{
		if(EmailTextBox.Text.IndexOf("Please") > -1)
		{
			EmailTextBox.Text = "";
		}
	}

	/// <summary>
	/// Validated fires only when Validating was not cancelled, so SenderAddress holds only accepted
	/// text.
	/// </summary>
	internal void StoreSenderAddress(object sender, EventArgs e)
	{
		this.SenderAddress = EmailTextBox.Text;
	}

	internal void ValidateEmailInput(object sender, CancelEventArgs e)
	{
		// Once ShowEmailDialog has shown the body box, the address is no longer checked here.
		if(BodyTextBox.Visible == true)
		{
			return;
		}
        
		// In email mode a remote result above 2 passes, e.g. 3 is accepted while 0, 2 or -1 (all
		// six tries failed) cancels; the call blocks this handler for up to six timeouts.
		if( (IsEmailMode && VerifyEmail(EmailTextBox.Text) > 2) || (!(IsEmailMode) && EmailPattern.IsMatch(EmailTextBox.Text)))
		{
			// An empty message removes the error icon beside the box.
			ValidationErrors.SetError(EmailTextBox, "");
		}
		else
		{
			// Cancelling keeps focus in the box and skips Validated, so SenderAddress keeps its
			// earlier value.
			e.Cancel = true;
			StatusLabel.ForeColor = Color.DarkRed;
			if(IsEmailMode)
			{
				ValidationErrors.SetError(EmailTextBox, "Not a valid email address");	
				StatusLabel.Text  = "We support this application and would like to get in touch with you, but our Licensing Server is currently down. \r\n\r\n Please click Done below to send the report to our support department and we will contact you back in a timely manor.";
			}
			else
			{
				ValidationErrors.SetError(EmailTextBox, BRALERIX.FormMainBRALERIX.DisplayOnly ? "Please click Submit below to sent the information to our support department." : "We have sent your information to our support department.");
				StatusLabel.Text = BRALERIX.FormMainBRALERIX.DisplayOnly ? "Please click Submit below to sent the information to our support department." : "We have sent your information to our support department.";
			}
		 }
	}

	internal void UpdateSubmitEnabled(object sender, EventArgs e)
	{
		// Runs on every text change, so the button flips on and off as the text gains or loses a
		// match.
		SendButton.Enabled = EmailPattern.IsMatch(EmailTextBox.Text);
	}

	internal void ShowEmailDialog(string screenshotPath, ProtectedLicense license)
	{
		// The export and help folder values are joined directly with the file names.
		ConfigFilePath = BRALERIX.FormMainBRALERIX.ExportFolder + "Config.xml";
		LogFilePath = BRALERIX.FormMainBRALERIX.ExportFolder + "Log.txt";
		ManualFilePath = BRALERIX.FormMainBRALERIX.HelpFolder + "Manual.txt";
		ScreenshotPath = screenshotPath;

		// Write the configuration and log files to attach
		AppResources resources = new AppResources();
		// The export files are written before the form is shown, so the config and log links open
		// files that already exist.
		resources.WriteSupportExport(ConfigFilePath, LogFilePath, license);
		// A file that is not there (no manual installed, no screenshot taken) starts unticked.
		AttachManualCheckBox.Checked = System.IO.File.Exists(ManualFilePath);
		AttachScreenshotCheckBox.Checked = System.IO.File.Exists(ScreenshotPath);

		this.Text = "  Your E-Mail Address for Support Request";
		this.BackgroundImage = AppResources.GetImage("support_small.bmp");
		// Growing the height from 136 to 384 uncovers the body box and the check box rows at y 284
		// and 308, and the two lower controls move to y 344 below them.
		this.ClientSize = new System.Drawing.Size(290, 384);
		BodyTextBox.Show();
		StatusLabel.Text = "Enter the e-mail address where we should\nreply to your support request :";
		HelpLink.Location = new System.Drawing.Point(16, 344);
		SendButton.Location = new System.Drawing.Point(176, 344);
		AttachManualCheckBox.Show();
		AttachConfigCheckBox.Show();
		AttachLogCheckBox.Show();
		AttachScreenshotCheckBox.Show();
		ManualLink.Show();
		ConfigLink.Show();
		LogLink.Show();
		ScreenshotLink.Show();

		// ShowDialog blocks until the form closes; any result other than OK sends nothing.
		if (this.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			System.Web.Mail.MailMessage message = new System.Web.Mail.MailMessage();
			message.BodyFormat = System.Web.Mail.MailFormat.Html;
			message.To = "support@vendor.example";
			// SenderAddress stays the empty string it started as if the address was never
			// validated.
			message.From = SenderAddress;
			message.Priority = System.Web.Mail.MailPriority.High;
			message.Subject = "Support Request";
			message.Body = BodyTextBox.Text;
			if (AttachManualCheckBox.Checked)
			{
				System.Web.Mail.MailAttachment manualAttachment = new System.Web.Mail.MailAttachment(ManualFilePath);
				message.Attachments.Add(manualAttachment);
			}
			if (AttachConfigCheckBox.Checked)
			{
				System.Web.Mail.MailAttachment configAttachment = new System.Web.Mail.MailAttachment(ConfigFilePath);
				message.Attachments.Add(configAttachment);
			}
			if (AttachLogCheckBox.Checked)
			{
				System.Web.Mail.MailAttachment logAttachment = new System.Web.Mail.MailAttachment(LogFilePath);
				message.Attachments.Add(logAttachment);
			}
			if (AttachScreenshotCheckBox.Checked)
			{
				System.Web.Mail.MailAttachment screenshotAttachment = new System.Web.Mail.MailAttachment(ScreenshotPath);
				message.Attachments.Add(screenshotAttachment);
			}
			// SmtpServer is a static setting, so it applies to every later send in this process.
			// A port in the server setting ("host:port") goes to the message as its server port.
			string[] server = ServiceAddress.Resolve("mail.vendor.example").Split(':');
			// For example "host:2525" gives server "host" and port "2525"; a value without a colon
			// leaves one element and no port field is set.
			System.Web.Mail.SmtpMail.SmtpServer = server[0];
			if (server.Length > 1)
				message.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"] = server[1];
			System.Web.Mail.SmtpMail.Send(message);
		}
	} //ShowEmailDialog

	#endregion internal methods

	/// <summary>
	/// These links are visible only after ShowEmailDialog has set the paths; Process.Start hands
	/// each path to the shell, which opens it with its associated program.
	/// </summary>
	internal void OpenManualLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		Process.Start(ManualFilePath);
	}

	internal void OpenConfigLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		Process.Start(ConfigFilePath);
	}

	internal void OpenLogLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		Process.Start(LogFilePath);
	}

	internal void OpenScreenshotLink(object sender, LinkLabelLinkClickedEventArgs e)
	{
		Process.Start(ScreenshotPath);
	}
} //EmailForm
