/*
 * Runs a trial-choice dialog that shows itself as soon as it is built and lets the user pick one
 * of several trial options, or one of three pictures under the picture option. The radio buttons
 * drive OnOptionChanged, which enables Continue and resets the picture borders. The picture
 * handlers set a border that SaveSettings later reads to choose a license key. OK and Continue
 * both call SaveSettings, record a closing setting, notify AppLifecycle and dispose the form.
 * Continue also requires a valid selection, and it calls ValidateLicense when BuyOption is chosen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using BRALERIX;

[ComVisible(false)]
internal class PurchaseDialog2 : Form
{
    #region Windows Form Designer generated code

    internal Button OkButton;
    internal Button ContinueButton;
    internal Panel HeaderPanel;
    internal Label DescriptionLabel;
    internal Label TitleLabel;
    internal Label HintLabel;
    internal PictureBox PictureTwo;
    internal PictureBox PictureThree;
    internal RadioButton BuyOption;
    internal RadioButton TrialOption;
    internal RadioButton PictureOption;
    /// <summary>
    /// HiddenOption is invisible and sits at the same location as BuyOption. IsSelectionValid
    /// ignores it, yet SaveSettings tests it first.
    /// </summary>
    internal RadioButton HiddenOption;
    internal PictureBox PictureOne;
    internal ToolTip ToolTips;
    internal IContainer Components;

    /// <summary>
    /// Stays null until SetPhoneForm is called. ValidateLicense saves the user name through it when
    /// set, and through AppResources otherwise.
    /// </summary>
    internal SIPPhoneForm PhoneForm = null;

    internal PurchaseDialog2(bool mustBuyNotTry)
    {
        this.InitializeComponent();

        this.Icon = AppResources.FormIcon;
        this.BackgroundImage = AppResources.FormBackground;
        PictureOne.Image = AppResources.GetImage("BRALERIXApphoneImage");
        PictureTwo.Image = AppResources.GetImage("BRALERIXApwixImage");
        PictureThree.Image = AppResources.GetImage("BRALERIXAwebimage");
        // Show is non-modal, so the form is on screen before the constructor returns. Update then
        // paints it at once rather than waiting for the message loop.
        this.Show();
        this.Update();
        this.BringToFront();
        AppLifecycle.NotifyDialogOpened();
        // Checking BuyOption fires OnOptionChanged. That enables ContinueButton, which the
        // designer leaves disabled, and clears all picture borders.
        BuyOption.Checked = true;
        // Only the label text changes here. The option still follows the BuyOption paths in
        // SaveSettings and OnContinueClick.
        if (mustBuyNotTry)
        {
            BuyOption.Text = "You must try for free since you are a professional client (soft trial).";
        }

    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (Components != null)
            {
                Components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    internal void InitializeComponent()
    {
        this.Components = new System.ComponentModel.Container();
        this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);   //"#DCE2E6"
        this.TitleLabel = new System.Windows.Forms.Label();
        this.OkButton = new System.Windows.Forms.Button();
        this.ContinueButton = new System.Windows.Forms.Button();
        this.BuyOption = new System.Windows.Forms.RadioButton();
        this.TrialOption = new System.Windows.Forms.RadioButton();
        this.DescriptionLabel = new System.Windows.Forms.Label();
        this.HeaderPanel = new System.Windows.Forms.Panel();
        this.HintLabel = new System.Windows.Forms.Label();
        this.PictureOption = new System.Windows.Forms.RadioButton();
        this.HiddenOption = new System.Windows.Forms.RadioButton();
        this.PictureTwo = new System.Windows.Forms.PictureBox();
        this.PictureThree = new System.Windows.Forms.PictureBox();
        this.PictureOne = new System.Windows.Forms.PictureBox();
        this.ToolTips = new System.Windows.Forms.ToolTip(this.Components);
        this.HeaderPanel.SuspendLayout();
        this.SuspendLayout();
        // 
        // TitleLabel
        // 
        this.TitleLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        this.TitleLabel.BackColor = System.Drawing.Color.Transparent;
        this.TitleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.TitleLabel.ForeColor = System.Drawing.Color.Black;
        this.TitleLabel.Location = new System.Drawing.Point(8, 8);
        this.TitleLabel.Name = "lbTitle";
        this.TitleLabel.Size = new System.Drawing.Size(536, 24);
        this.TitleLabel.TabIndex = 1;
        this.TitleLabel.Text = "BRALERIX Free TRIAL Version /// Hard TRIAL Mode";
        this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // OkButton
        // 
        this.OkButton.AccessibleName = "btnOk";
        this.OkButton.BackColor = System.Drawing.Color.Transparent;
        this.OkButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.OkButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.OkButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.OkButton.Location = new System.Drawing.Point(328, 264);
        this.OkButton.Name = "btnOk";
        this.OkButton.Size = new System.Drawing.Size(88, 24);
        this.OkButton.TabIndex = 7;
        this.OkButton.Text = "OK";
        this.OkButton.Click += new System.EventHandler(this.OnOkClick);
        // 
        // ContinueButton
        // 
        this.ContinueButton.AccessibleName = "btnCancel";
        this.ContinueButton.BackColor = System.Drawing.Color.Transparent;
        this.ContinueButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.ContinueButton.Enabled = false;
        this.ContinueButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.ContinueButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ContinueButton.Location = new System.Drawing.Point(448, 264);
        this.ContinueButton.Name = "btnCancel";
        this.ContinueButton.Size = new System.Drawing.Size(88, 24);
        this.ContinueButton.TabIndex = 8;
        this.ContinueButton.Text = "Cancel";
        this.ContinueButton.Click += new System.EventHandler(this.OnContinueClick);
        // 
        // BuyOption
        // 
        this.BuyOption.AccessibleDescription = "Allow your customer to try CYDETEC functionality (XML, WIX, WebService, Node Applicat" +
            "ion)\r\nwithout any obstacle or complication of penetrating with a corporate firewal" +
            "l.\r\nThis quick try option requires your Xact and Xauth registries with valid lic" +
            "ense key\r\nof unlimited time experience. You can limit your client to your specifi" +
            "c IP group(s)";
        this.BuyOption.AccessibleName = "rb30";
        this.BuyOption.BackColor = System.Drawing.Color.Transparent;
        this.BuyOption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.BuyOption.Location = new System.Drawing.Point(96, 144);
        this.BuyOption.Name = "rbTry30";
        this.BuyOption.Size = new System.Drawing.Size(408, 24);
        this.BuyOption.TabIndex = 4;
        this.BuyOption.Text = "Soft TRIAL";
        this.BuyOption.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
        // 
        // TrialOption
        // 
        this.TrialOption.AccessibleDescription = "Allow your customer to try CYDETEC functionality (XML, WIX, WebService, Node Applicat" +
            "ion)\r\nnormally with minimum firewall imposition (suitable for quick trial experie" +
            "nce).\r\nThis option requires your Xact registry with valid license key (generated" +
            " from\r\nthe sales software system) for the application. You can limit your client" +
            "\r\naccess by just using one or more of your valid Xscom SIP Phone URIs (Xsip Names" +
            ")";
        this.TrialOption.AccessibleName = "rb3";
        this.TrialOption.BackColor = System.Drawing.Color.Transparent;
        this.TrialOption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.TrialOption.Location = new System.Drawing.Point(96, 216);
        this.TrialOption.Name = "rb3";
        this.TrialOption.Size = new System.Drawing.Size(408, 24);
        this.TrialOption.TabIndex = 6;
        this.TrialOption.Text = "Soft TRIAL www.trialsite.example";
        this.TrialOption.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
        // 
        // DescriptionLabel
        // 
        this.DescriptionLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        this.DescriptionLabel.BackColor = System.Drawing.Color.Transparent;
        this.DescriptionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.DescriptionLabel.Location = new System.Drawing.Point(55, 48);
        this.DescriptionLabel.Name = "lbMessageTop";
        this.DescriptionLabel.Size = new System.Drawing.Size(482, 56);
        this.DescriptionLabel.TabIndex = 2;
        this.DescriptionLabel.Text = @"Welcome to the BETA version. This revolutionary MultiFunctional app offers a teen cool, easy-to-build, very powerful and mature Enterprise portal for Service Providers. BRALERIX is the first t...";
        this.DescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // HeaderPanel
        // 
        this.HeaderPanel.BackColor = System.Drawing.Color.White;
        this.HeaderPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.HeaderPanel.Controls.Add(this.TitleLabel);
        this.HeaderPanel.Location = new System.Drawing.Point(-1, 0);
        this.HeaderPanel.Name = "pnlTitle";
        this.HeaderPanel.Size = new System.Drawing.Size(554, 40);
        this.HeaderPanel.TabIndex = 0;
        // 
        // HintLabel
        // 
        this.HintLabel.AccessibleRole = System.Windows.Forms.AccessibleRole.StaticText;
        this.HintLabel.BackColor = System.Drawing.Color.Transparent;
        this.HintLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, ((System.Drawing.FontStyle)(System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic)), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.HintLabel.Location = new System.Drawing.Point(96, 114);
        this.HintLabel.Name = "lbQuestion";
        this.HintLabel.Size = new System.Drawing.Size(264, 16);
        this.HintLabel.TabIndex = 3;
        this.HintLabel.Text = "What features do you want to use in BRALERIX ?";
        this.HintLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // PictureOption
        // 
        this.PictureOption.AccessibleDescription = "Allow your customer to try CYDETEC functionality (XML, WIX, WebService, Node Applicat" +
            "ion)\r\nnormally but all the run time Apps stop responding after 10 minutes have e" +
            "lapsed\r\nsince the last BRALERIX application restart. This option\r\nis for salespeople " +
            "planning to sell BRALERIX but not sure how long potential\r\nclients will take to make " +
            "a decision.  This bypasses the need for a sales cycle\r\n that is too long or del" +
            "ayed (bad weather, product engineer going on leave, etc) and\r\ngives the potentia" +
            "l buyers a chance to try out the system and give it\r\ntake home";
        this.PictureOption.AccessibleName = "rb10min";
        this.PictureOption.BackColor = System.Drawing.Color.Transparent;
        this.PictureOption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.PictureOption.Location = new System.Drawing.Point(96, 180);
        this.PictureOption.Name = "rb10min";
        this.PictureOption.Size = new System.Drawing.Size(408, 24);
        this.PictureOption.TabIndex = 5;
        this.PictureOption.Text = "10 minutes Soft TRIAL ";
        this.PictureOption.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
        // 
        // HiddenOption
        // 
        this.HiddenOption.AccessibleDescription = "Allow your customer to experience CYDETEC functionality (XML, Websrvice, Node Applica" +
            "tion)\r\nnormally but all the run time Apps stop responding after 5 minutes have ela" +
            "psed\r\nsince the last BRALERIX application start. No CYDETEC softphone is needed.";
        this.HiddenOption.AccessibleName = "rb5";
        this.HiddenOption.BackColor = System.Drawing.Color.Transparent;
        this.HiddenOption.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.HiddenOption.Location = new System.Drawing.Point(96, 144);
        this.HiddenOption.Name = "rb5";
        this.HiddenOption.Size = new System.Drawing.Size(408, 24);
        this.HiddenOption.TabIndex = 9;
        this.HiddenOption.Text = "Quick Try out with a quick time limit";
        this.HiddenOption.Visible = false;
        this.HiddenOption.CheckedChanged += new System.EventHandler(this.OnOptionChanged);
        // 
        // PictureTwo
        // 
        this.PictureTwo.BackColor = System.Drawing.Color.Transparent;
        this.PictureTwo.Cursor = System.Windows.Forms.Cursors.Hand;
        this.PictureTwo.Location = new System.Drawing.Point(124, 259);
        this.PictureTwo.Name = "pbwix";
        this.PictureTwo.Size = new System.Drawing.Size(58, 28);
        this.PictureTwo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        this.PictureTwo.TabIndex = 10;
        this.PictureTwo.TabStop = false;
        this.ToolTips.SetToolTip(this.PictureTwo, "Click to select to a matching WIX generic device to have a new driver installed\r\n(M" +
                "ay require assistance and permission from your sales software manufacturer)");
        this.PictureTwo.Click += new System.EventHandler(this.OnPictureTwoClick);
        // 
        // PictureThree
        // 
        this.PictureThree.BackColor = System.Drawing.Color.Transparent;
        this.PictureThree.Cursor = System.Windows.Forms.Cursors.Hand;
        this.PictureThree.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.PictureThree.ForeColor = System.Drawing.Color.DarkBlue;
        this.PictureThree.Location = new System.Drawing.Point(206, 263);
        this.PictureThree.Name = "pbxml";
        this.PictureThree.Size = new System.Drawing.Size(73, 20);
        this.PictureThree.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        this.PictureThree.TabIndex = 11;
        this.PictureThree.TabStop = false;
        this.ToolTips.SetToolTip(this.PictureThree, "Click to select any other matching XML to have a new driver installed\r\n(May requir" +
                "e assistance and permission from your sales software manufacturer\r\nfor example in [Java/PHP] system)");
        this.PictureThree.Click += new System.EventHandler(this.OnPictureThreeClick);
        // 
        // PictureOne
        // 
        this.PictureOne.BackColor = System.Drawing.Color.Transparent;
        this.PictureOne.Cursor = System.Windows.Forms.Cursors.Hand;

        this.PictureOne.Location = new System.Drawing.Point(38, 260);
        this.PictureOne.Name = "pbsoftphone";
        this.PictureOne.Size = new System.Drawing.Size(61, 24);
        this.PictureOne.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
        this.PictureOne.TabIndex = 12;
        this.PictureOne.TabStop = false;
        this.ToolTips.SetToolTip(this.PictureOne, "Click to select to a matching CYDETEC softphone to have a new driver installed (If it" +
                " has not yet been installed)");
        this.PictureOne.Click += new System.EventHandler(this.OnPictureOneClick);
        // 
        // PurchaseDialog2
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(552, 302);
        this.Controls.Add(this.PictureOne);
        this.Controls.Add(this.PictureThree);
        this.Controls.Add(this.PictureTwo);
        this.Controls.Add(this.HintLabel);
        this.Controls.Add(this.HeaderPanel);
        this.Controls.Add(this.DescriptionLabel);
        this.Controls.Add(this.ContinueButton);
        this.Controls.Add(this.OkButton);
        this.Controls.Add(this.TrialOption);
        this.Controls.Add(this.BuyOption);
        this.Controls.Add(this.PictureOption);
        this.Controls.Add(this.HiddenOption);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.Color.DarkBlue;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormMessageBoxOkCancelBRALERIX";
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "Try BRALERIX for free";
        this.HeaderPanel.ResumeLayout(false);
        this.ResumeLayout(false);

    }
    #endregion
    internal void SetPhoneForm(SIPPhoneForm phoneForm)
    {
        this.PhoneForm = phoneForm;
        // Focus goes to ContinueButton, so pressing Enter acts on Continue instead of OK.
        FocusContinue();

    }

    internal void ValidateLicense()
    {
        // An automatic start skips the whole license step and only logs a message.
        if (FormMainBRALERIX.IsAutoStart == true)
        {
            Logger.Log("Cannot automatically obtain free trial license;\nPlease state your intention in the email for the free trial");
            return;
        }
        try
        {
            // LicenseManager.Validate throws a LicenseException when no license can be granted.
            // That exception lands in the catch block below.
            ProtectedLicense license = System.ComponentModel.LicenseManager.Validate(typeof(FormMainBRALERIX), this) as ProtectedLicense;
            BralerixLicenseClient client = new BralerixLicenseClient();
            FormMainBRALERIX.ConnectTrialStatus status = FormMainBRALERIX.ConnectTrialStatus.ForTryOrPurchase;
            Logger.Log("Please try again by clicking on Xlicense on the toolbar.");
            // The status is passed by ref, so this call and GetMessageForLicenseState can both
            // update it.
            string strLicInfo = client.BuildLicenseMessage(true, true, ref status, license);
            // When the built message lacks the marker phrase, it is replaced by the message for
            // the current license state.
            if (strLicInfo.IndexOf("提供了免费试用版选项") < 0)
            {
                strLicInfo = client.GetMessageForLicenseState(ref status, license.GetSerialNumber(), this);
            }
            // An empty user name writes nothing.
            if (FormMainBRALERIX.UserNameText.Length > 0)
            {
                if (PhoneForm != null)
                {
                    PhoneForm.SaveUserName(StringDecoder.DecodeText("ᒙ"));
                }
                else
                {
                    // Each character code is lowered by 10 before storing. For example, "k" (107)
                    // becomes "a" (97), so "kl" is stored as "ab".
                    char[] userNameChars = FormMainBRALERIX.UserNameText.ToCharArray();
                    for (int i = 0; i < FormMainBRALERIX.UserNameText.Length; i++)
                    {
                        userNameChars[i] = (char)(userNameChars[i] - 10);
                    }
                    string userName = new string(userNameChars);
                    AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ"), userName);
                }
            }
        }
        catch (Exception pe)
        {
            // The log gets the full exception text including the stack, while the message box
            // shows only Message.
            Logger.Log("XLicense exception: " + pe.ToString());
            System.Windows.Forms.MessageBox.Show("XLicense exception: " + pe.Message);
        }
    }

    internal void FocusContinue()
    {
        ContinueButton.Focus();
    }

    internal void SaveSettings()
    {

        // CreateSubKey opens the key under the current user, or creates it if absent. When no
        // option is checked, none of the branches run and the key is just closed.
        Microsoft.Win32.RegistryKey xbannerregitryKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"));
        if (xbannerregitryKey != null)
        {
            // The branches are tested in this order, so if several checks were somehow set, the
            // earliest one wins.
            if (HiddenOption.Checked)
            {
                BralerixLicenseClient.LicenseKey = "FreeTrialChoice: rb5 - QuickTryApplication";
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒼᓔᓢᓙᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
            }
            else if (BuyOption.Checked)
            {
                BralerixLicenseClient.LicenseKey = "FreeTrialChoice: rbTry30 - XVersion";
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
            }
            else if (TrialOption.Checked)
            {
                BralerixLicenseClient.LicenseKey = "FreeTrialChoice: rb3 - QuickTryApplication";
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
            }
            else if (PictureOption.Checked)
            {
                // The picture choice is read from the border that SelectPicture leaves as Fixed3D.
                // With no picture bordered, the expired key is used.
                if (PictureOne.BorderStyle == BorderStyle.Fixed3D)
                {
                    BralerixLicenseClient.LicenseKey = StringDecoder.DecodeText("ᒾᓜᓎᓛᒹᓛᓘᓟᓒᓍᓎᓍ");
                    // The value left in LicenseKey is this second assignment.
                    BralerixLicenseClient.LicenseKey = StringDecoder.DecodeText("ᒼᒲᒹᓙᓑᓘᓗᓎᒉᒑᒰᓒᓣᓖᓘᒒ");
                }
                else if (PictureTwo.BorderStyle == BorderStyle.Fixed3D)
                {
                    BralerixLicenseClient.LicenseKey = StringDecoder.DecodeText("ᒾᓜᓎᓛᒹᓛᓘᓟᓒᓍᓎᓍ");
                    BralerixLicenseClient.LicenseKey = "wix";
                }
                else if (PictureThree.BorderStyle == BorderStyle.Fixed3D)
                {
                    BralerixLicenseClient.LicenseKey = StringDecoder.DecodeText("ᒾᓜᓎᓛᒹᓛᓘᓟᓒᓍᓎᓍ");
                    BralerixLicenseClient.LicenseKey = "xml";
                }
                else
                {
                    BralerixLicenseClient.LicenseKey = "FreeTrialChoice: rb10min - Expired";
                }
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒼᒲᒹᒹᓛᓘᓡᓢ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
                xbannerregitryKey.SetValue(StringDecoder.DecodeText("ᒭᓘᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
            }
            // Close runs only on the normal path; an exception in SetValue leaves the key open.
            xbannerregitryKey.Close();
        }
    }

    internal void OnOkClick(object sender, System.EventArgs e)
    {
        // OK skips IsSelectionValid and ValidateLicense, unlike Continue.
        SaveSettings();
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒼᒲᒹᒼᓎᓛᓟᓒᓌᓎᓜ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
        AppLifecycle.NotifyDialogFinished();
        Dispose();
    }

    internal void OnContinueClick(object sender, System.EventArgs e)
    {
        if (!IsSelectionValid())
        {
            MessageBox.Show("Please select an option in order to continue.", "Select An Option");
            return;
        }

        SaveSettings();
        if (BuyOption.Checked)
        {
            ValidateLicense();
        }

        // This is the same setting that OnOkClick writes, but with a different value, so the
        // stored value records which button closed the dialog.
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), StringDecoder.DecodeText("ᒭᓒᓍᒼᒲᒹᒼᓎᓛᓟᓒᓌᓎᓜ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
        AppLifecycle.NotifyDialogFinished();
        Dispose();
    }

    internal void OnOptionChanged(object sender, System.EventArgs e)
    {
        // SelectPicture with "Ok" matches no case, so it only clears the three picture borders.
        if (TrialOption.Checked || BuyOption.Checked)
        {
            this.SelectPicture("Ok");
        }

        // This handler also runs for the button being unchecked, so the enabled state always
        // follows the current selection.
        ContinueButton.Enabled = IsSelectionValid();
    }

    internal bool IsSelectionValid()
    {
        // HiddenOption is not counted, so that option alone never enables Continue.
        return BuyOption.Checked || PictureOption.Checked || TrialOption.Checked;
    }

    internal void OnPictureOneClick(object sender, System.EventArgs e)
    {
        SelectPicture("softphone");
        // The border is set before PictureOption is checked. Once PictureOption is checked, Buy
        // and Trial are not, so OnOptionChanged leaves the chosen border in place.
        PictureOption.Checked = true;
    }

    internal void OnPictureTwoClick(object sender, System.EventArgs e)
    {
        SelectPicture("wix");
        PictureOption.Checked = true;
    }

    internal void OnPictureThreeClick(object sender, System.EventArgs e)
    {
        SelectPicture("xml");
        PictureOption.Checked = true;
    }

    internal void SelectPicture(string strDevice)
    {
        // All three borders are cleared first, so at most one picture ends up Fixed3D.
        PictureOne.BorderStyle = BorderStyle.None;
        PictureTwo.BorderStyle = BorderStyle.None;
        PictureThree.BorderStyle = BorderStyle.None;

        switch (strDevice)
        {
            case "softphone":
                PictureOne.BorderStyle = BorderStyle.Fixed3D;
                break;
            case "wix":
                PictureTwo.BorderStyle = BorderStyle.Fixed3D;
                break;
            case "xml":
                PictureThree.BorderStyle = BorderStyle.Fixed3D;
                break;
            // Any other name, such as "Ok", leaves every picture without a border.
            default:
                break;
        }
    }
}
