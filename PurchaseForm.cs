internal partial class PurchaseForm : System.Windows.Forms.Form {
    internal System.Windows.Forms.StatusBarPanel statusTextPanel;
    internal System.Windows.Forms.StatusBarPanel statusSizePanel;
    internal System.Windows.Forms.StatusBar statusBar;
    internal System.Windows.Forms.Panel contentPanel;
    internal System.Windows.Forms.ProgressBar progressBar;
    internal System.Windows.Forms.StatusBarPanel statusIconPanel;
    internal System.Windows.Forms.SaveFileDialog saveFileDialog;
    internal System.Windows.Forms.Panel headerPanel;
    internal System.Windows.Forms.Panel logoPanel;
    internal System.Windows.Forms.Label titleLabel;
    internal System.Windows.Forms.Label productLabel;
    internal System.Windows.Forms.Label versionLabel;
    internal System.Windows.Forms.Timer progressTimer;
    internal System.Windows.Forms.ImageList toolImages;
    internal System.Windows.Forms.ToolBarButton backButton;
    internal System.Windows.Forms.ToolBarButton forwardButton;
    internal System.Windows.Forms.ToolBarButton separatorButton;
    internal System.Windows.Forms.ToolBarButton stopButton;
    internal System.Windows.Forms.ToolBarButton homeButton;
    internal System.Windows.Forms.ToolBarButton separatorButton2;
    internal System.Windows.Forms.ToolBarButton saveButton;
    internal System.Windows.Forms.ToolBar toolBar;
    internal System.ComponentModel.IContainer components;
    internal System.Windows.Forms.LinkLabel registerLink;
    internal ProtectedLicense license = null;
    internal string purchaseUrl = null;
    internal WebBrowserHost browser = null;
    internal bool isDownloading = false;
    internal System.Drawing.Bitmap logoBitmap = null;
    internal System.Drawing.Bitmap headerBitmap = null;
    static PurchaseForm() {
    }
    public PurchaseForm() {
        // Always throws NotSupportedException, so the form can only be built through the
        // constructor that takes a purchase URL and a license.
        throw new System.NotSupportedException(StringDecoder.DecodeText("ᒾᓜᓎᒉᒫᓞᓢᒷᓘᓠᒯᓘᓛᓖᒑᒉᓜᓝᓛᓒᓗᓐᒕᒉᒮᓡᓝᓎᓗᓍᓎᓍᒵᓒᓌᓎᓗᓜᓎᒉᒒᒉᓒᓗᓜᓝᓎᓊᓍᒗ"));
    }
    /// <summary>
    /// Builds the controls, loads header and toolbar images, fills the header labels from the
    /// licensed type's product data, hooks DownloadFile into navigation and then starts browsing.
    /// InitializeComponents creates the browser again, so every handler added after it, including
    /// the before-navigate hook, attaches to that later instance. originalLicense must not be null,
    /// because GetLicensedType is called on it before any check.
    /// </summary>
    public PurchaseForm(string purchaseUrl, ProtectedLicense originalLicense) {
        license = null;
        this.purchaseUrl = null;
        browser = null;
        isDownloading = false;
        logoBitmap = null;
        headerBitmap = null;
        browser = new WebBrowserHost();
        this.InitializeComponents();
        // Both header images are resolved as resources relative to the ProtectedLicense type and
        // kept in fields so Dispose can release them when the form closes.
        logoBitmap = LicenseLimit.LoadImage(LicenseLimit.ResolveResourcePath(StringDecoder.DecodeText("ᓋᓞᓢᓗᓘᓠᒗᓓᓙᓐ"), typeof(ProtectedLicense)), null, new string[0]);
        headerBitmap = LicenseLimit.LoadImage(LicenseLimit.ResolveResourcePath(StringDecoder.DecodeText("ᓋᓞᓢᓗᓘᓠᓝᓒᓕᓎᒗᓓᓙᓐ"), typeof(ProtectedLicense)), null, new string[0]);
        headerPanel.BackgroundImage = headerBitmap;
        logoPanel.BackgroundImage = logoBitmap;
        // Takes the icon of whichever form is active while this one is constructed, normally the
        // caller; with no active form the default icon stays.
        if (System.Windows.Forms.Form.ActiveForm != null) {
            base.Icon = System.Windows.Forms.Form.ActiveForm.Icon;
        }
        ProductInfo info = AssemblyProductReader.GetProductInfo(originalLicense.GetLicensedType());
        // When the reported version equals one fixed text, the version label keeps its empty
        // designer text; any other version is shown after a short prefix.
        if (info.Version != StringDecoder.DecodeText("ᓝᓑᓎᒉᓖᓊᓗᓞᓏᓊᓌᓝᓞᓛᓎᓛ")) {
            versionLabel.Text = string.Concat(StringDecoder.DecodeText("ᓋᓢᒉ"), info.Version);
        }
        productLabel.Text = info.ProductName;
        // Registers DownloadFile to run before every navigation, so each link the user follows
        // passes through it first and can be cancelled there.
        browser.AddBeforeNavigate(new WebBrowserHost.BeforeNavigateHandler(this.DownloadFile));
        // Both history buttons start disabled; OnCommandStateChanged turns them on once the
        // browser reports history in either direction.
        backButton.Enabled = false;
        forwardButton.Enabled = false;
        // The strip is only added when it loads. AddStrip cuts it into 24x24 images (the ImageList
        // size set in InitializeComponents), so the indexes below depend on the order of images in
        // the strip.
        System.Drawing.Bitmap strip = LicenseLimit.LoadImage(LicenseLimit.ResolveResourcePath(StringDecoder.DecodeText("ᓒᓌᓘᓗᓜᒛᒝᒗᓙᓗᓐ"), typeof(ProtectedLicense)), null, new string[0]);
        if (strip != null) {
            toolImages.Images.AddStrip(strip);
        }
        backButton.ImageIndex = 0;
        forwardButton.ImageIndex = 1;
        stopButton.ImageIndex = 2;
        homeButton.ImageIndex = 3;
        saveButton.ImageIndex = 4;
        this.purchaseUrl = purchaseUrl;
        license = originalLicense;
        statusIconPanel.Icon = null;
        statusIconPanel.Text = null;
        // The browser first goes to a fixed initial address and only then to the purchase URL.
        browser.Navigate(StringDecoder.DecodeText("ᓊᓋᓘᓞᓝᒣᓋᓕᓊᓗᓔ"));
        browser.Navigate(purchaseUrl);
    }
    /// <summary>
    /// Creates, lays out and wires every control. The ImageList and Timer are built with the
    /// components container, so they are owned by it. BeginInit/EndInit and
    /// SuspendLayout/ResumeLayout bracket the property settings, so each control applies its layout
    /// once, after all values are in place.
    /// </summary>
    internal void InitializeComponents() {
        components = new System.ComponentModel.Container();
        statusBar = new System.Windows.Forms.StatusBar();
        statusTextPanel = new System.Windows.Forms.StatusBarPanel();
        statusSizePanel = new System.Windows.Forms.StatusBarPanel();
        statusIconPanel = new System.Windows.Forms.StatusBarPanel();
        browser = new WebBrowserHost();
        contentPanel = new System.Windows.Forms.Panel();
        toolBar = new System.Windows.Forms.ToolBar();
        backButton = new System.Windows.Forms.ToolBarButton();
        forwardButton = new System.Windows.Forms.ToolBarButton();
        separatorButton = new System.Windows.Forms.ToolBarButton();
        stopButton = new System.Windows.Forms.ToolBarButton();
        homeButton = new System.Windows.Forms.ToolBarButton();
        separatorButton2 = new System.Windows.Forms.ToolBarButton();
        saveButton = new System.Windows.Forms.ToolBarButton();
        toolImages = new System.Windows.Forms.ImageList(components);
        progressBar = new System.Windows.Forms.ProgressBar();
        saveFileDialog = new System.Windows.Forms.SaveFileDialog();
        headerPanel = new System.Windows.Forms.Panel();
        productLabel = new System.Windows.Forms.Label();
        titleLabel = new System.Windows.Forms.Label();
        logoPanel = new System.Windows.Forms.Panel();
        versionLabel = new System.Windows.Forms.Label();
        progressTimer = new System.Windows.Forms.Timer(components);
        registerLink = new System.Windows.Forms.LinkLabel();
        ((System.ComponentModel.ISupportInitialize)statusTextPanel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)statusSizePanel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)statusIconPanel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)browser).BeginInit();
        contentPanel.SuspendLayout();
        headerPanel.SuspendLayout();
        base.SuspendLayout();
        statusBar.Location = new System.Drawing.Point(0, 431);
        statusBar.Name = StringDecoder.DecodeText("ᓈᓜᓝᓊᓝᓞᓜ");
        // Panels appear left to right in this order: status text, a fixed-width area the progress
        // bar sits over, and the status icon.
        statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] { statusTextPanel, statusSizePanel, statusIconPanel });
        statusBar.ShowPanels = true;
        statusBar.Size = new System.Drawing.Size(632, 22);
        statusBar.TabIndex = 3;
        // Spring lets the text panel take all width the other two panels leave, but never less
        // than 300 pixels.
        statusTextPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
        statusTextPanel.MinWidth = 300;
        statusTextPanel.Width = 444;
        statusSizePanel.MinWidth = 150;
        statusSizePanel.Width = 150;
        statusIconPanel.MinWidth = 16;
        statusIconPanel.ToolTipText = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒬᓘᓗᓗᓎᓌᓝᓒᓘᓗᒼᓎᓌᓞᓛᓎ");
        statusIconPanel.Width = 22;
        browser.ContainingControl = this;
        browser.Dock = System.Windows.Forms.DockStyle.Fill;
        browser.Enabled = true;
        browser.Location = new System.Drawing.Point(0, 36);
        browser.Name = StringDecoder.DecodeText("ᓈᓋᓛᓘᓠᓜᓎᓛ");
        browser.Size = new System.Drawing.Size(632, 315);
        browser.TabIndex = 4;
        // Status text, progress and command-state events from the browser drive the status panel,
        // progress bar and history buttons.
        browser.AddStatusTextChanged(new WebBrowserHost.StatusTextHandler2(this.OnStatusTextChanged));
        browser.AddProgressChanged(new WebBrowserHost.ProgressHandler2(this.OnProgressChanged));
        browser.AddCommandStateChanged(new WebBrowserHost.CommandStateHandler(this.OnCommandStateChanged));
        // Order matters for docking: the control added last is docked first. The toolbar, docked
        // to the top by default, claims its strip before the browser fills the rest; in the
        // opposite order the browser would cover the toolbar.
        contentPanel.Controls.Add(browser);
        contentPanel.Controls.Add(toolBar);
        contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
        contentPanel.Location = new System.Drawing.Point(0, 80);
        contentPanel.Name = StringDecoder.DecodeText("ᓈᓋᓛᓘᓠᓜᓎᓛᒹᓊᓗᓎᓕ");
        contentPanel.Size = new System.Drawing.Size(632, 351);
        contentPanel.TabIndex = 6;
        toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
        // This is the display order; each button's image is picked by its ImageIndex, not by its
        // position here.
        toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] { backButton, forwardButton, separatorButton, stopButton, homeButton, separatorButton2, saveButton });
        toolBar.DropDownArrows = true;
        toolBar.ImageList = toolImages;
        toolBar.Location = new System.Drawing.Point(0, 0);
        toolBar.Name = StringDecoder.DecodeText("ᓈᓝᓘᓘᓕᓋᓊᓛ");
        toolBar.ShowToolTips = true;
        toolBar.Size = new System.Drawing.Size(632, 36);
        toolBar.TabIndex = 5;
        toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
        // One handler serves every button; ToolBarButtonClick compares e.Button with each field to
        // dispatch.
        toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBarButtonClick);
        backButton.Text = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒫᓊᓌᓔ");
        backButton.ToolTipText = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒫᓊᓌᓔ");
        forwardButton.ToolTipText = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒯᓘᓛᓠᓊᓛᓍ");
        separatorButton.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
        stopButton.ToolTipText = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒼᓝᓘᓙ");
        homeButton.ToolTipText = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒻᓎᓏᓛᓎᓜᓑ");
        separatorButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
        saveButton.ToolTipText = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒹᓛᓒᓗᓝ");
        toolImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
        toolImages.ImageSize = new System.Drawing.Size(24, 24);
        toolImages.TransparentColor = System.Drawing.Color.Transparent;
        // Placed at x=448 and y=435, inside the status bar (y 431 to 453) just past the 444-pixel
        // text panel, so it covers the 150-pixel size panel. The bottom-right anchor keeps it
        // there when the form is resized.
        progressBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        progressBar.Location = new System.Drawing.Point(448, 435);
        progressBar.Name = StringDecoder.DecodeText("ᓈᓍᓘᓠᓗᓕᓘᓊᓍᒹᓛᓘᓐᓛᓎᓜᓜ");
        progressBar.Size = new System.Drawing.Size(145, 16);
        progressBar.TabIndex = 9;
        saveFileDialog.DefaultExt = StringDecoder.DecodeText("ᓕᓒᓌ");
        saveFileDialog.FileName = StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎ");
        saveFileDialog.Filter = StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓕᓒᓌᒒᓥᒓᒗᓕᓒᓌᓥᒪᓕᓕᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᒓᒒᓥᒓᒗᒓ");
        saveFileDialog.Title = StringDecoder.DecodeText("ᒼᓊᓟᓎᒉᒵᓒᓌᓎᓗᓜᓎ");
        headerPanel.Controls.Add(productLabel);
        headerPanel.Controls.Add(titleLabel);
        headerPanel.Controls.Add(logoPanel);
        headerPanel.Controls.Add(versionLabel);
        // The header is added to the form last, so it docks to the top before the status bar docks
        // to the bottom, and contentPanel fills what remains in between.
        headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
        headerPanel.Location = new System.Drawing.Point(0, 0);
        headerPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒚ");
        headerPanel.Size = new System.Drawing.Size(632, 80);
        headerPanel.TabIndex = 10;
        productLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        productLabel.BackColor = System.Drawing.Color.Transparent;
        productLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        productLabel.ForeColor = System.Drawing.Color.White;
        productLabel.Location = new System.Drawing.Point(344, 32);
        productLabel.Name = StringDecoder.DecodeText("ᓈᓙᓛᓘᓍᓞᓌᓝᒵᓊᓋᓎᓕ");
        productLabel.Size = new System.Drawing.Size(272, 16);
        productLabel.TabIndex = 2;
        titleLabel.BackColor = System.Drawing.Color.Transparent;
        titleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        titleLabel.ForeColor = System.Drawing.Color.White;
        titleLabel.Location = new System.Drawing.Point(344, 16);
        titleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒚ");
        titleLabel.Size = new System.Drawing.Size(144, 16);
        titleLabel.TabIndex = 1;
        titleLabel.Text = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᓂᓘᓞᒪᓛᓎᒷᓘᓠᒫᓞᓢᓒᓗᓐ");
        // The logo takes the left 312 pixels of the header, which is why the labels start at
        // x=344.
        logoPanel.Dock = System.Windows.Forms.DockStyle.Left;
        logoPanel.Location = new System.Drawing.Point(0, 0);
        logoPanel.Name = StringDecoder.DecodeText("ᓙᓊᓗᓎᓕᒛ");
        logoPanel.Size = new System.Drawing.Size(312, 80);
        logoPanel.TabIndex = 0;
        versionLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        versionLabel.BackColor = System.Drawing.Color.Transparent;
        versionLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        versionLabel.ForeColor = System.Drawing.Color.White;
        versionLabel.Location = new System.Drawing.Point(344, 48);
        versionLabel.Name = StringDecoder.DecodeText("ᓈᓌᓘᓖᓙᓊᓗᓢᒵᓊᓋᓎᓕ");
        versionLabel.Size = new System.Drawing.Size(272, 16);
        versionLabel.TabIndex = 2;
        // Drives an indeterminate animation on the progress bar during a download, when no real
        // byte progress is known.
        progressTimer.Tick += new System.EventHandler(ProgressTimerTick);
        registerLink.BackColor = System.Drawing.Color.Transparent;
        // At y=91 the link lies inside contentPanel's toolbar strip (80 to 116). It is added to
        // the form first, so it is front-most in z-order and stays visible over the right end of
        // the toolbar.
        registerLink.Location = new System.Drawing.Point(424, 91);
        registerLink.Name = StringDecoder.DecodeText("ᓈᓊᓕᓛᓎᓊᓍᓢᒱᓊᓟᓎᒵᓒᓗᓔ");
        registerLink.Size = new System.Drawing.Size(200, 16);
        registerLink.TabIndex = 15;
        registerLink.TabStop = true;
        registerLink.Text = StringDecoder.DecodeText("ᒌᒾᒲᓈᒪᓕᓛᓎᓊᓍᓢᒱᓊᓟᓎᒵᓒᓌᓎᓗᓜᓎ");
        registerLink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        registerLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.RegisterLinkClick);
        // Automatic scaling is off, so the fixed coordinates above are used as written; the
        // minimum size below keeps the client area from shrinking under that layout.
        base.AutoScale = false;
        AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        base.ClientSize = new System.Drawing.Size(632, 453);
        base.Controls.Add(registerLink);
        base.Controls.Add(progressBar);
        base.Controls.Add(contentPanel);
        base.Controls.Add(statusBar);
        base.Controls.Add(headerPanel);
        base.MinimizeBox = false;
        base.MinimumSize = new System.Drawing.Size(640, 480);
        base.Name = StringDecoder.DecodeText("ᒫᓞᓢᒷᓘᓠᒯᓘᓛᓖ");
        base.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        base.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = StringDecoder.DecodeText("ᒌᒾᒲᒫᓈᒫᓞᓢᒷᓘᓠᒽᓒᓝᓕᓎ");
        ((System.ComponentModel.ISupportInitialize)statusTextPanel).EndInit();
        ((System.ComponentModel.ISupportInitialize)statusSizePanel).EndInit();
        ((System.ComponentModel.ISupportInitialize)statusIconPanel).EndInit();
        ((System.ComponentModel.ISupportInitialize)browser).EndInit();
        contentPanel.ResumeLayout(false);
        headerPanel.ResumeLayout(false);
        base.ResumeLayout(false);
    }
    /// <summary>
    /// Releases the two header bitmaps this form loaded itself; the controls are released by the
    /// base class.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (logoBitmap != null) {
                logoBitmap.Dispose();
            }
            if (headerBitmap != null) {
                headerBitmap.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    protected override void OnLoad(System.EventArgs e) {
        base.OnLoad(e);
        // Runs after the constructor has set the label texts and after Load handlers, just before
        // the form is first shown.
        LocalizationManager.Instance.LocalizeControl(this);
    }
    /// <summary>
    /// GoBack throws when there is nothing to go back to; the exception is swallowed and the button
    /// disabled instead.
    /// </summary>
    internal void BackButtonClick(object sender, System.EventArgs e) {
        try {
            browser.GoBack();
        } catch {
            backButton.Enabled = false;
        }
    }
    internal void ForwardButtonClick(object sender, System.EventArgs e) {
        try {
            browser.GoForward();
        } catch {
            forwardButton.Enabled = false;
        }
    }
    /// <summary>
    /// Any failure to go home is ignored and the current page stays.
    /// </summary>
    internal void HomeButtonClick(object sender, System.EventArgs e) {
        try {
            browser.GoHome();
        } catch {
        }
    }
    /// <summary>
    /// Clearing isDownloading also ends the polling loop in DownloadFile, which then skips reading
    /// the response.
    /// </summary>
    internal void StopButtonClick(object sender, System.EventArgs e) {
        browser.Stop();
        isDownloading = false;
    }
    internal void SaveButtonClick(object sender, System.EventArgs e) {
        // The save button opens the browser's print dialog.
        browser.ShowPrintDialog(true);
    }
    /// <summary>
    /// A progress of -1 or a maximum of 0 or less means loading has ended, so the bar is reset and
    /// hidden. Maximum is set before Value so the new value is within range; for example (50, 100)
    /// shows a half-full bar and (-1, 100) hides it. A progress above the maximum would make
    /// ProgressBar.Value throw.
    /// </summary>
    internal void OnProgressChanged(object sender, int progress, int maximum) {
        if (progress != -1 && maximum > 0) {
            progressBar.Maximum = maximum;
            progressBar.Value = progress;
            progressBar.Visible = true;
            return;
        }
        progressBar.Value = 0;
        progressBar.Visible = false;
    }
    /// <summary>
    /// The browser reports 1 when its forward history changes and 2 when its back history does.
    /// </summary>
    internal void OnCommandStateChanged(object sender, int command, bool enable) {
        // Any other command value is ignored.
        if (command == 1) {
            forwardButton.Enabled = enable;
        } else if (command == 2) {
            backButton.Enabled = enable;
        }
    }
    /// <summary>
    /// Mirrors the browser's status text. During a download, empty text would blank the panel, so
    /// the localized downloading message is shown in its place.
    /// </summary>
    internal void OnStatusTextChanged(object sender, string text) {
        statusTextPanel.Text = text;
        if (isDownloading) {
            if (text == null || text.Length == 0) {
                statusTextPanel.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᒫᓈᒭᓘᓠᓗᓕᓘᓊᓍᓒᓗᓐᒵᓒᓌᓎᓗᓜᓎ"));
            }
        }
    }
    /// <summary>
    /// Runs before every navigation. Only URLs starting with the special prefix are fetched here,
    /// and only when no download is running. True, for a handled link, cancels the navigation.
    /// </summary>
    internal bool DownloadFile(object sender, string url, string targetFrame, byte[] postData, string headers) {
        // Stays false for ordinary links, which the browser then loads as usual.
        bool result = false;
        // The prefix is matched case-insensitively through an invariant lower-case copy. The
        // isDownloading check blocks re-entry, since DoEvents in the loop below can fire another
        // navigation while one download is still pending.
        if (url != null && !isDownloading && url.ToLower(System.Globalization.CultureInfo.InvariantCulture).StartsWith(StringDecoder.DecodeText("ᓍᓘᓠᓗᓕᓘᓊᓍᓕᓒᓌᓎᓗᓜᓎᒣ"))) {
            result = true;
            // Drops the first 16 characters of the link and resolves the rest against the page now
            // shown, so a relative path becomes a full address.
            System.Uri licenseUri = new System.Uri(browser.Url, url.Substring(16));
            System.Net.WebRequest request = System.Net.WebRequest.Create(licenseUri);
            request.Timeout = 60000;
            object state = new object();
            progressBar.Visible = true;
            progressBar.Maximum = 100;
            progressBar.Value = 0;
            // Until the response arrives the timer keeps moving the bar, starting from 0 out of
            // 100.
            progressTimer.Enabled = true;
            isDownloading = true;
            statusTextPanel.Text = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒾᒲᒫᓈᒭᓘᓠᓗᓕᓘᓊᓍᓒᓗᓐᒵᓒᓌᓎᓗᓜᓎ"));
            try {
                try {
                    System.DateTime started = System.DateTime.UtcNow;
                    // The request is started asynchronously and polled with a zero wait so the UI
                    // thread never blocks. DoEvents keeps the window responsive and lets the stop
                    // button clear isDownloading; the 10 ms sleep keeps the loop from spinning.
                    // The loop ends when the response is ready, when the user stops, or when 60000
                    // ms pass, which throws a LicenseException that the outer catch shows to the
                    // user.
                    System.IAsyncResult pending = request.BeginGetResponse(null, state);
                    while (!pending.AsyncWaitHandle.WaitOne(0, false) && isDownloading) {
                        System.Windows.Forms.Application.DoEvents();
                        System.TimeSpan elapsed = System.DateTime.UtcNow - started;
                        if (elapsed.TotalMilliseconds > 60000d) {
                            throw new LicenseException(StringDecoder.DecodeText("ᒮᒫᓈᒻᓎᓚᓞᓎᓜᓝᒽᓒᓖᓎᓍᒸᓞᓝ"));
                        }
                        System.Threading.Thread.Sleep(10);
                    }
                    // Shows a full bar and halts the animation once waiting is over, whether by
                    // completion or by stop.
                    progressBar.Value = 100;
                    progressTimer.Enabled = false;
                    if (isDownloading) {
                        // Reached only when the user has not stopped. The body is read as text and
                        // handed to FileDownloader, which writes it out later with SaveAs.
                        System.Net.WebResponse response = request.EndGetResponse(pending);
                        try {
                            System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream());
                            string content = reader.ReadToEnd();
                            FileDownloader downloader = new FileDownloader();
                            downloader.Load(content);
                            // The file name is looked for first in a response header, then taken
                            // from the current page's path.
                            string disposition = response.Headers[StringDecoder.DecodeText("ᒬᓘᓗᓝᓎᓗᓝᒖᒭᓒᓜᓙᓘᓜᓒᓝᓒᓘᓗ")];
                            string fileName = null;
                            if (disposition != null && disposition.Length > 0) {
                                // After a 9-character marker is found, start moves past it. For
                                // example, a marker at index 12 gives start 21; if index 21 holds
                                // a quote, start becomes 22 and the name runs to the next quote,
                                // otherwise it runs to the next semicolon. With no closing
                                // delimiter it runs to the end of the header.
                                int start = disposition.IndexOf(StringDecoder.DecodeText("ᓏᓒᓕᓎᓗᓊᓖᓎᒦ"));
                                int end = -1;
                                if (start > -1) {
                                    start += 9;
                                    if (disposition[start] == '"') {
                                        start++;
                                        end = disposition.IndexOf('"', start);
                                    } else {
                                        end = disposition.IndexOf(';', start);
                                    }
                                    if (end == -1) {
                                        end = disposition.Length;
                                    }
                                    fileName = disposition.Substring(start, end - start);
                                }
                            }
                            if (fileName != null) {
                                // Only the bare name is kept; any directory part in the header
                                // value is dropped.
                                fileName = System.IO.Path.GetFileName(fileName);
                            }
                            if (fileName == null || fileName.Length == 0) {
                                // Used when the header is missing, empty or yields no name: the
                                // last segment of the current page's path.
                                fileName = System.IO.Path.GetFileName(browser.Url.AbsolutePath);
                            }
                            // The file goes into the directory of the license storage's save path,
                            // and every occurrence of one fixed text is then removed from the
                            // combined path.
                            fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(license.GetLicenseStorage().GetSavePath()), fileName);
                            fileName = fileName.Replace(StringDecoder.DecodeText("ᓒᓜᓘᓕᓊᓝᓎᓍᒣ"), StringDecoder.DecodeText(""));
                            if (System.IO.File.Exists(fileName)) {
                                string existsMessage = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒶᓈᒵᓒᓌᓎᓗᓜᓎᒮᓡᓒᓜᓝᓜᒸᓟᓎᓛᓠᓛᓒᓝᓎ"), new object[] { fileName });
                                string existsTitle = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᓈᒵᓒᓌᓎᓗᓜᓎᒮᓡᓒᓜᓝᓜᒸᓟᓎᓛᓠᓛᓒᓝᓎᒽᓒᓝᓕᓎ"));
                                // Yes falls through and overwrites the file; No asks for a
                                // different path; Cancel, or closing that dialog, returns true
                                // with nothing saved. The navigation stays cancelled, and the
                                // finally blocks still release the response and reset the download
                                // state.
                                switch (System.Windows.Forms.MessageBox.Show(this, existsMessage, existsTitle, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question)) {
                                case System.Windows.Forms.DialogResult.Cancel:
                                    return result;
                                case System.Windows.Forms.DialogResult.No:
                                    if (saveFileDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
                                        return result;
                                    }
                                    fileName = saveFileDialog.FileName;
                                    break;
                                }
                            }
                            // The license is pointed at the newly written file before the user is
                            // offered a backup copy.
                            downloader.SaveAs(fileName, true);
                            license.SetLicensePath(fileName);
                            string backupMessage = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒶᒫᓈᒼᓊᓟᓎᒫᓊᓌᓔᓞᓙ"), new object[] { fileName });
                            string backupTitle = LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒫᓈᒼᓊᓟᓎᒫᓊᓌᓔᓞᓙᒽᓒᓝᓕᓎ"));
                            // The backup copy is optional. Choosing the same path skips the copy,
                            // and a copy failure is only reported, without undoing the save that
                            // already happened.
                            if (System.Windows.Forms.MessageBox.Show(this, backupMessage, backupTitle, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes) {
                                try {
                                    string source = fileName;
                                    if (saveFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK && saveFileDialog.FileName != source) {
                                        System.IO.File.Copy(source, saveFileDialog.FileName, true);
                                    }
                                } catch (System.Exception copyError) {
                                    string copyMessage = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᒫᓈᒬᓘᓞᓕᓍᒷᓘᓝᒫᓊᓌᓔᓞᓙ"), new object[] { copyError.Message });
                                    System.Windows.Forms.MessageBox.Show(this, copyMessage, StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                                }
                            }
                            // Marks the purchase as complete; when this form was shown modally,
                            // setting DialogResult also closes it.
                            base.DialogResult = System.Windows.Forms.DialogResult.OK;
                        } finally {
                            if (response != null) {
                                ((System.IDisposable)response).Dispose();
                            }
                        }
                    }
                } catch (System.Exception error) {
                    // Any failure, whether timeout, network, reading or saving, ends in this
                    // message. result stays true, so the browser still does not follow the link.
                    progressTimer.Enabled = false;
                    string errorMessage = LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᒫᓈᒬᓘᓞᓕᓍᒷᓘᓝᒭᓘᓠᓗᓕᓘᓊᓍ"), new object[] { error.Message });
                    System.Windows.Forms.MessageBox.Show(this, errorMessage, StringDecoder.DecodeText("ᒮᓛᓛᓘᓛ"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            } finally {
                // Resets the download state on every path (success, cancel, stop or error) so a
                // later link can start a new download.
                statusTextPanel.Text = StringDecoder.DecodeText("");
                isDownloading = false;
                progressBar.Visible = false;
                progressTimer.Enabled = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Advances the bar by 1 on each tick and wraps it: at 99 of 100 one tick reaches 100, equal to
    /// Maximum, so it drops back to 0 and the bar cycles while waiting.
    /// </summary>
    internal void ProgressTimerTick(object sender, System.EventArgs e) {
        progressBar.Increment(1);
        if (progressBar.Value == progressBar.Maximum) {
            progressBar.Value = 0;
        }
    }
    /// <summary>
    /// Separators and any unmatched button fall through without action.
    /// </summary>
    internal void ToolBarButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e) {
        if (e.Button == homeButton) {
            HomeButtonClick(sender, e);
            return;
        }
        if (e.Button == stopButton) {
            StopButtonClick(sender, e);
            return;
        }
        if (e.Button == saveButton) {
            SaveButtonClick(sender, e);
            return;
        }
        if (e.Button == backButton) {
            BackButtonClick(sender, e);
            return;
        }
        if (e.Button == forwardButton) {
            ForwardButtonClick(sender, e);
        }
    }
    /// <summary>
    /// Opens the license entry form modally with the same license. If it returns OK, this form
    /// reports OK too; the using block disposes the dialog either way.
    /// </summary>
    internal void RegisterLinkClick(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
        using (LicenseForm licenseForm = new LicenseForm(license)) {
            licenseForm.Owner = this;
            if (licenseForm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                base.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }
    }
}
