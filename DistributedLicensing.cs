/*
 * Gates a licensed type on activation against a remote SOAP server, and also provides the
 * server-side web service that performs that activation. On the client, Validate accepts a stored
 * hardware hash or a license key that passes the clock-tolerance check; otherwise it calls
 * PromptActivation. PromptActivation shows a desktop dialog, or in a web request reads a
 * query-string value and either checks a hash, calls ActivateOnline, or falls back to a grace
 * period. ActivateOnline sends the serialized license to the server, polls until it completes or
 * Cancel is called, and saves the returned XML through a cloned storage. On the server,
 * LicenseActivationService.Activate verifies the submitted license, writes the profile hash into
 * every WebLicense that has no key, and returns the re-serialized license.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Windows.Forms;
using System.Xml;

/// <summary>
/// License limit whose state lives partly in its own fields and partly in the owning license's
/// shared settings, reached through base.GetLicense().
/// </summary>
internal class WebLicense : LicenseLimit
{
    internal string licenseKey = null;
    /// <summary>
    /// Number of days the ClockSource day difference may reach before Validate treats the key as
    /// out of tolerance; with the default of 3, a difference of 4 fails.
    /// </summary>
    internal int toleranceDays = 3;
    /// <summary>
    /// Evaluated once, at construction, from the local date; LoadFromXml or GetTrialDates may
    /// replace it later.
    /// </summary>
    internal DateTime gracePeriodEnd = DateTime.Today.AddDays(30);
    /// <summary>
    /// A nonzero value makes Validate compute the grace dates through GetTrialDates, and stops
    /// SaveToXml from writing the grace attribute for newer license versions.
    /// </summary>
    internal int attemptCount = 0;
    internal string serverUrl = null;
    /// <summary>
    /// Set only by the web grace-period branch of PromptActivation and read by Granted to decide
    /// whether to show the status script.
    /// </summary>
    internal bool graceActive = false;
    /// <summary>
    /// Only true while ActivateOnline is inside an attempt; the finally block resets it on every
    /// exit path.
    /// </summary>
    internal bool activating = false;                                                        // if currently activating
    /// <summary>
    /// Polled by ActivateOnline every 100 ms, so a Cancel call takes effect within about one
    /// polling interval.
    /// </summary>
    internal bool cancelled = false;                                                         // setting this to true stops the activation
    internal bool useHardwareBinding = false;
    /// <summary>
    /// Once GetTrialDates returns true, it is not called again for this instance.
    /// </summary>
    internal bool graceChecked = false;
    internal string activationPage = null;
    internal string redirectUrl = null;

    public WebLicense()
    {
    }
    public WebLicense(string url, int tolerance, DateTime gracePeriod)
    {
        this.ServerUrl = url;
        this.ToleranceDays = tolerance;
        this.GracePeriodEnd = gracePeriod;
    }
    public WebLicense(string url)
    {
        this.ServerUrl = url;
    }

    /// <summary>
    /// Stored in the owning license's shared settings under an encoded key, so it survives
    /// alongside that license; the getter returns null when no license is attached, but the setter
    /// requires one.
    /// </summary>
    public string ProfileHash
    {
        get
        {
            if (base.GetLicense() != null)
            {
                return base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒪᒬᒽᒲᒿᒪᒽᒲᒸᒷᒾᒷᒵᒸᒬᒴᒮᓂ")];
            }
            return null;
        }
        set
        {
            base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒪᒬᒽᒲᒿᒪᒽᒲᒸᒷᒾᒷᒵᒸᒬᒴᒮᓂ")] = value;
        }
    }
    /// <summary>
    /// Holds the machine id that the hash in ProfileHash was checked against; it is read back by
    /// Validate for both the hash check and the clock check.
    /// </summary>
    public string ProfileKey
    {
        get
        {
            if (base.GetLicense() != null)
            {
                return base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒪᒬᒽᒲᒿᒪᒽᒲᒸᒷᒾᒷᒵᒸᒬᒴᒱᒪᒼᒱ")];
            }
            return null;
        }
        set
        {
            base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᓁᒵᓈᒪᒬᒽᒲᒿᒪᒽᒲᒸᒷᒾᒷᒵᒸᒬᒴᒱᒪᒼᒱ")] = value;
        }
    }
    public string LicenseKey
    {
        get
        {
            return licenseKey;
        }
        set
        {
            // Each setter that affects validation calls base.ReleaseLicense() before changing the
            // value.
            base.ReleaseLicense();
            licenseKey = value;
        }
    }
    public int ToleranceDays
    {
        get
        {
            return toleranceDays;
        }
        set
        {
            base.ReleaseLicense();
            toleranceDays = value;
        }
    }
    public DateTime GracePeriodEnd
    {
        get
        {
            return gracePeriodEnd;
        }
        set
        {
            base.ReleaseLicense();
            gracePeriodEnd = value;
        }
    }
    public int AttemptCount
    {
        get
        {
            return attemptCount;
        }
        set
        {
            base.ReleaseLicense();
            attemptCount = value;
        }
    }
    public string ServerUrl
    {
        get
        {
            return serverUrl;
        }
        set
        {
            base.ReleaseLicense();
            // Null and empty are stored unchanged; any other value must be an absolute URI or the
            // Uri constructor throws, and the stored form is the Uri's canonical string (for
            // example, the host name is lowercased).
            if (value == null || value.Length == 0)
            {
                serverUrl = value;
            }
            else
            {
                serverUrl = (new Uri(value)).ToString();
            }
        }
    }
    public bool UseHardwareBinding
    {
        get
        {
            return useHardwareBinding;
        }
        set
        {
            base.ReleaseLicense();
            useHardwareBinding = value;
        }
    }
    public string ActivationPage
    {
        get
        {
            return activationPage;
        }
        set
        {
            base.ReleaseLicense();
            // The comparison uses an invariant-culture lowercase copy, but the original casing is
            // what gets stored.
            string s = value == null ? null : value.ToLower(CultureInfo.InvariantCulture);
            // Only values starting with one of the three encoded prefixes are normalized through
            // Uri; all other values, including null, are kept verbatim and never reach the Uri
            // constructor.
            if (value != null && (s.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘ")) || s.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᓜᒣᒘᒘ")) || s.StartsWith(StringDecoder.DecodeText("ᓏᓒᓕᓎᒣᒘᒘ"))))
            {
                activationPage = (new Uri(value)).ToString();
            }
            else
            {
                activationPage = value;
            }
        }
    }
    public string RedirectUrl
    {
        get
        {
            return redirectUrl;
        }
        set
        {
            // An empty string is stored as null; any other value must parse as an absolute URI.
            // This setter does not call base.ReleaseLicense().
            if (value == null || value.Length == 0)
            {
                redirectUrl = null;
            }
            else
            {
                redirectUrl = (new Uri(value)).ToString();
            }
        }
    }
    public override string Description
    {
        get
        {
            return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒪᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
        }
    }
    public override string Name
    {
        get
        {
            return StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗ");
        }
    }
    public override bool IsRemote
    {
        get
        {
            return true;
        }
    }
    public override bool IsGui
    {
        get
        {
            // An empty or missing key means activation still has to happen, which may need user
            // interaction.
            return (LicenseKey == null || LicenseKey.Length == 0);
        }
    }
    public bool Activating
    {
        get
        {
            return activating;
        }
    }
    public bool Cancelled
    {
        get
        {
            return cancelled;
        }
    }
    public bool IsActivated
    {
        get
        {
            // Because && binds tighter than ||, this is true either when hardware binding is on
            // and both profile values exist, or when a non-empty license key exists. The hash
            // itself is not verified here; Validate does that.
            if (UseHardwareBinding && ProfileHash != null && ProfileKey != null ||
                (LicenseKey != null && LicenseKey.Length > 0))
            {
                return true;
            }
            return false;
        }
    }
    protected internal override string UnprotectedAttributes
    {
        get
        {
            // Older license versions return an encoded attribute list; newer versions return null.
            if (base.GetLicense().GetLicenseVersion() <= ProtectedLicense.Version20)
            {
                return StringDecoder.DecodeText("ᓜᓙᓕᓊᓜᓑᒻᓎᓜᓘᓞᓛᓌᓎᒕᓜᓙᓕᓊᓜᓑᒾᓛᓕ");
            }
            return null;
        }
    }
    public override bool IsTimeSensitive
    {
        get
        {
            // An unactivated license depends on GracePeriodEnd, so it is reported as
            // time-sensitive.
            return !IsActivated;
        }
    }
    /// <summary>
    /// Launches the UI to activate.
    /// </summary>
    internal bool PromptActivation(Type type)
    {
        // Without an HTTP context, the modal dialog is the only path, and success requires both an
        // OK result and the dialog reporting activation.
        if (!ProtectedLicense.IsHttpContextAvailable())
        {
            using (LicenseDialog f = new LicenseDialog(base.GetLicense(), this, type))
            {
                if (f.ShowDialog() == DialogResult.OK && f.GetActivated())
                {
                    return true;
                }
            }
        }
        else
        {
            string act = HttpContext.Current.Request.QueryString[StringDecoder.DecodeText("ᓊᓌᓝᓒᓟᓊᓝᓎᒵᓒᓌᓎᓗᓜᓎ")];
            // The query value must begin with this license's serial number; otherwise the request
            // is treated as not activating and the grace-period check below applies.
            if (act != null && act.StartsWith(base.GetLicense().GetSerialNumber()))
            {
                // For example, "ABC-1,xyz" with serial "ABC-1" splits into two parts and takes the
                // hash branch with hash "xyz"; a bare "ABC-1" has one part and goes to
                // ActivateOnline.
                string[] a = act.Split(',');
                if (a.Length == 1)
                {
                    if (ActivateOnline(type))
                    {
                        return true;
                    }
                }
                else
                {
                    string hash = a[1];
                    // The hash is checked against the current machine id; on success both values
                    // are stored in shared settings, where Validate later rechecks them.
                    if (base.GetLicense().GetSerialRecord().CheckHash(ClockSource.GetCurrent().GetMachineId(), hash))
                    {
                        this.ProfileKey = ClockSource.GetCurrent().GetMachineId();
                        this.ProfileHash = hash;
                        try
                        {
                            // Unless the second query flag equals its encoded literal, the license
                            // is only marked needsPersist for a later save. When it does equal it,
                            // the storage location is pointed at the save file name and the
                            // response is ended immediately.
                            if (!ProtectedLicense.IsHttpContextAvailable() || HttpContext.Current.Request.QueryString[StringDecoder.DecodeText("ᓍᓘᓠᓗᓕᓘᓊᓍᒵᓒᓌᓎᓗᓜᓎ")] != StringDecoder.DecodeText("ᓝᓛᓞᓎ"))
                            {
                                base.GetLicense().needsPersist = true;
                            }
                            else
                            {
                                base.GetLicense().GetLicenseStorage().SetLicenseLocation(System.IO.Path.GetFileName(base.GetLicense().GetLicenseStorage().GetSavePath()));
                                HttpContext.Current.Response.End();
                            }
                            return true;
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                            // A save that is denied file access reports the request URL rather
                            // than failing the validation with an exception.
                            base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(
                                StringDecoder.DecodeText("ᒮᓈᒪᓌᓝᓒᓟᓊᓝᓎᒷᓘᓝᒼᓊᓟᓎᓍ"),
                                new object[] { HttpContext.Current.Request.Url }));
                        }
                    }
                    else
                    {
                        base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗᒴᓎᓢ")));
                    }
                }
            }
            else
            {
                // Compares against UTC now; while the grace period lasts, the request is allowed,
                // and graceActive makes Granted inject the status script.
                if (GracePeriodEnd > DateTime.UtcNow)
                {
                    graceActive = true;
                    return true;
                }
                else
                {
                    base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(
                        StringDecoder.DecodeText("ᒮᓈᒷᓘᓝᒪᓌᓝᓒᓟᓊᓝᓎᓍ"),
                        new object[] { base.GetLicense().GetSerialNumber() }));
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Runs one or more activation attempts; it loops only when ProxyDialog.PromptForProxy asks to
    /// retry after an exception. It returns false on cancellation, on a failure without retry, and
    /// after a desktop-style save; it returns true only on the web branch that ends the response.
    /// </summary>
    internal bool ActivateOnline(Type type)
    {
        Elrora.Licensing.ExternalActivationServer.ElroraLicensingActivationServer es = new Elrora.Licensing.ExternalActivationServer.ElroraLicensingActivationServer();
        bool retry;
        do
        {
            try
            {
                string s = null;
                // The endpoint, proxy and culture header are reassigned on every pass, so values
                // that change between retries are read again.
                es.Url = this.ServerUrl;
                es.Proxy = ProtectedLicense.GetWebProxy();
                es.LicenseCultureSoapHeaderValue = new Elrora.Licensing.ExternalActivationServer.LicenseCultureSoapHeader();
                es.LicenseCultureSoapHeaderValue.CultureName = CultureInfo.CurrentUICulture.Name;
                // MustUnderstand is false, so a server that does not process the culture header
                // can still accept the call.
                es.LicenseCultureSoapHeaderValue.MustUnderstand = false;
                s = base.GetLicense().SerializeToXml();

                activating = true;
                cancelled = false;

                object o = new object();
                // The arguments are the serialized license, the licensed assembly's simple name
                // plus an encoded suffix, and the current machine id; the state object is unused
                // afterwards.
                IAsyncResult ias = es.BeginActivate(s, type.Assembly.GetName().Name + StringDecoder.DecodeText("ᒗᓕᓜᓔ"), ClockSource.GetCurrent().GetMachineId(), null, o);
                // WaitOne(0) only tests completion without blocking, and the 100 ms sleep keeps
                // the loop from spinning while Cancel is still observable.
                while (!cancelled && !ias.AsyncWaitHandle.WaitOne(0, false))
                {
                    Thread.Sleep(100);
                }
                if (cancelled)
                {
                    return false;
                }

                // EndActivate rethrows any error raised by the call, so server-side failures reach
                // the catch blocks below.
                s = es.EndActivate(ias);

                // The returned XML is loaded into a clone of the storage, located by serial
                // number, so the live license object is not modified.
                FileDownloader l = base.GetLicense().GetLicenseStorage().Clone() as FileDownloader;
                ProtectedLicense dlp = l.GetLicenseAt(l.IndexOfSerial(base.GetLicense().GetSerialNumber()));
                dlp.LoadXml(s);

                if (!ProtectedLicense.IsHttpContextAvailable() || HttpContext.Current.Request.QueryString[StringDecoder.DecodeText("ᓍᓘᓠᓗᓕᓘᓊᓍᒵᓒᓌᓎᓗᓜᓎ")] != StringDecoder.DecodeText("ᓝᓛᓞᓎ"))
                {
                    if (l.IsShared())
                    {
                        // A shared storage is saved under the program-data directory, using the
                        // save file's base name, the licensed assembly's name, and its major and
                        // minor version joined with encoded separators. For example, assembly Foo
                        // at version 2.5 contributes "Foo", "2" and "5"; a different minor version
                        // therefore gets its own file.
                        string path = System.IO.Path.Combine(ProtectedLicense.GetProgramDataPath(), System.IO.Path.GetFileNameWithoutExtension(base.GetLicense().GetLicenseStorage().GetSavePath()));
                        System.Reflection.AssemblyName name = base.GetLicense().GetLicensedType().Assembly.GetName();
                        path = string.Concat(new string[]
                        {
                            path,
                            StringDecoder.DecodeText("ᒗ"),
                            name.Name,
                            StringDecoder.DecodeText("ᒗ"),
                            name.Version.Major.ToString(),
                            StringDecoder.DecodeText("ᒗ"),
                            name.Version.Minor.ToString(),
                            StringDecoder.DecodeText("ᒗᓕᓒᓌ")
                        });
                        l.SaveAs(path, true);
                    }
                    else
                    {
                        l.Save(true);
                    }
                    // Points the current license at the file just written.
                    base.GetLicense().SetLicensePath(l.GetSavePath());
                    return false;
                }
                else
                {
                    l.SetLicenseLocation(System.IO.Path.GetFileName(l.GetSavePath()));
                    HttpContext.Current.Response.End();
                    return true;
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // PromptForProxy decides whether the do-while repeats; retry is only assigned in
                // the catch blocks because every successful path returns from inside try.
                retry = ProxyDialog.PromptForProxy(null, e, es.Url);
                if (!retry)
                {
                    // Access errors outside a web request report the server URL and the formatted
                    // error; inside a web request they report the request URL instead.
                    if (!ProtectedLicense.IsHttpContextAvailable())
                    {
                        base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(
                            StringDecoder.DecodeText("ᒮᓈᒬᓘᓞᓕᓍᒷᓘᓝᒪᓌᓝᓒᓟᓊᓝᓎ"),
                            new object[] { this.ServerUrl, ErrorFormatter.Format(e) }));
                    }
                    else
                    {
                        base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(
                            StringDecoder.DecodeText("ᒮᓈᒪᓌᓝᓒᓟᓊᓝᓎᒷᓘᓝᒼᓊᓟᓎᓍ"),
                            new object[] { HttpContext.Current.Request.Url }));
                    }
                }
            }
            catch (Exception e)
            {
                // Any other failure is handled the same way, including errors from EndActivate,
                // LoadXml or the save.
                retry = ProxyDialog.PromptForProxy(null, e, es.Url);
                if (!retry)
                {
                    base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(
                        StringDecoder.DecodeText("ᒮᓈᒬᓘᓞᓕᓍᒷᓘᓝᒪᓌᓝᓒᓟᓊᓝᓎ"),
                        new object[] { this.ServerUrl, ErrorFormatter.Format(e) }));
                }
            }
            finally
            {
                activating = false;
            }
        }
        while (retry);
        return false;
    }
    /// <summary>
    /// Returns true when the license is activated and within clock tolerance, or when
    /// PromptActivation succeeds; on failure it appends a validation message and returns false.
    /// </summary>
    public override bool Validate(LicenseContext context, Type type, object instance)
    {
        bool validHash = false;
        // The hash only counts when hardware binding is enabled, both profile values are present,
        // and the serial record confirms the hash for the stored key.
        if (UseHardwareBinding && ProfileHash != null && ProfileKey != null && base.GetLicense().GetSerialRecord().CheckHash(ProfileKey, ProfileHash))
        {
            validHash = true;
        }
        DateTime trialStart;
        // With no key and no valid hash, activation is required right away. With a valid hash but
        // no key, control continues to the clock check below.
        if (LicenseKey == null || LicenseKey.Length == 0)
        {
            if (!validHash)
            {
                if (!graceChecked && this.AttemptCount != 0)
                {
                    // GetTrialDates writes directly to the gracePeriodEnd field, bypassing the
                    // setter and its ReleaseLicense call, before PromptActivation reads
                    // GracePeriodEnd.
                    graceChecked = this.GetTrialDates(type, this.AttemptCount, out trialStart, out gracePeriodEnd);
                }
                if (!PromptActivation(type))
                {
                    base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒭᓒᓍᒷᓘᓝᒪᓌᓝᓒᓟᓊᓝᓎᒸᓛᒬᓘᓗᓝᓒᓗᓞᓎ")));
                    return false;
                }
                return true;
            }
        }
        ClockSource clock = new ClockSource();
        // For example, with ToleranceDays 3, a reported difference of 5 for LicenseKey fails here,
        // and the same test is then applied to ProfileKey; if either is within tolerance,
        // validation succeeds.
        if (ClockSource.GetDayDifference(LicenseKey, clock.GetEarliestDate()) > this.ToleranceDays)
        {
            if (this.ProfileHash == null || this.ProfileKey == null || ClockSource.GetDayDifference(ProfileKey, clock.GetEarliestDate()) > ToleranceDays)
            {
                if (!graceChecked && this.AttemptCount != 0)
                {
                    graceChecked = this.GetTrialDates(type, this.AttemptCount, out trialStart, out gracePeriodEnd);
                }
                if (!PromptActivation(type))
                {
                    base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(
                        StringDecoder.DecodeText("ᒮᓈᒹᓛᓘᓏᓒᓕᓎᒶᓒᓜᓖᓊᓝᓌᓑ"),
                        new object[] { base.GetLicense().GetLicenseStorage().GetSavePath() }));
                    return false;
                }
                return true;
            }
        }
        return true;
    }
    /// <summary>
    /// PreRender handler registered by Granted; it must run during page rendering because it uses
    /// the sender's Page and HttpContext.Current.
    /// </summary>
    internal void RegisterStatusScript(object sender, EventArgs e)
    {
        System.Web.UI.Control c = sender as System.Web.UI.Control;
        ProductInfo pd = AssemblyProductReader.GetProductInfo(base.GetLicense().GetLicensedType());

        // Days left in the grace period; Convert.ToInt32 rounds to the nearest whole number with
        // ties going to even, so 2.5 shows as 2 and 3.5 as 4.
        TimeSpan d = (GracePeriodEnd - DateTime.UtcNow);
        string form = HttpContext.Current.Request.Url.ToString();
        // Adds the activation query parameter with the serial number, choosing between two encoded
        // prefixes by whether the URL already contains '?'. URLs that already carry the parameter
        // are left as they are.
        if (form.IndexOf(StringDecoder.DecodeText("ᓊᓌᓝᓒᓟᓊᓝᓎᒵᓒᓌᓎᓗᓜᓎ")) == -1)
        {
            if (form.IndexOf('?') == -1)
            {
                form += StringDecoder.DecodeText("ᒨᓊᓌᓝᓒᓟᓊᓝᓎᒵᓒᓌᓎᓗᓜᓎᒦ") + base.GetLicense().GetSerialNumber();
            }
            else
            {
                form += StringDecoder.DecodeText("ᒏᓊᓌᓝᓒᓟᓊᓝᓎᒵᓒᓌᓎᓗᓜᓎᒦ") + base.GetLicense().GetSerialNumber();
            }
        }
        // The header block uses serial plus a suffix as its key and the startup script uses the
        // bare serial, so the two keys are distinct and each registers once per page.
        c.Page.RegisterClientScriptBlock(base.GetLicense().GetSerialNumber() + StringDecoder.DecodeText("ᒛ"),
            LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒪᒵᓈᒱᓎᓊᓍᓎᓛᒱᓝᓖᓕ")));
        // The argument order must match the placeholders in the localized template; reordering
        // these values changes which value fills each slot.
        c.Page.RegisterStartupScript(base.GetLicense().GetSerialNumber(),
            LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒶᒪᒵᓈᒯᓘᓘᓝᓎᓛᒱᓝᓖᓕ"), new object[]
            {
                Convert.ToInt32(d.TotalDays, CultureInfo.CurrentUICulture),
                pd.StyleSheet,
                pd.DialogWidth,
                pd.DialogHeight,
                form,
                base.GetLicense().GetValidationMessage() == null ? "" : (StringDecoder.DecodeText("ᒥᓙᒧ") + base.GetLicense().GetValidationMessage() + StringDecoder.DecodeText("ᒥᒘᓙᒧ")),
                pd.HeaderStyle,
                base.GetLicense().IsDefaultInstance() ? StringDecoder.DecodeText("ᒥᓒᓖᓐᒉᓜᓛᓌᒦᒋᒋᒉᓠᓒᓍᓝᓑᒦᒚᒠᒟᒉᓑᓎᓒᓐᓑᓝᒦᒚᒉᒘᒧ") : StringDecoder.DecodeText("ᒥᓊᒉᓑᓛᓎᓏᒦᒋᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓡᓑᓎᓘᒗᓌᓘᓖᒘᓙᓛᓘᓍᓞᓌᓝᓜᒘᓕᓒᓌᓎᓗᓜᓒᓗᓐᒘᒋᒉᓝᓊᓛᓐᓎᓝᒦᒋᓈᓋᓕᓊᓗᓔᒋᒧᒥᒲᒶᒰᒉᓊᓕᓝᒦᒋᒹᓛᓘᓝᓎᓌᓝᓎᓍᒉᒫᓢᒉᓁᒱᒮᒸᓥᒵᓒᓌᓎᓗᓜᓒᓗᓐᒋᒉᓜᓛᓌᒦᒋᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓡᓑᓎᓘᒗᓌᓘᓖᒘᓒᓖᓊᓐᓎᓜᒘᓊᓌᓝᓒᓟᓊᓝᓒᓘᓗᓙᓋᒗᓐᓒᓏᒋᒉᓋᓘᓛᓍᓎᓛᒦᒋᒙᒋᒧᒥᒘᓊᒧ"),
                pd.PublisherName,
                LicenseEncoder.Encode(base.GetLicense()),
                base.GetLicense().GetSerialNumber(),
                this.RedirectUrl == null || this.RedirectUrl.Length == 0 ? StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓡᓑᓎᓘᒗᓌᓘᓖᒘᓒᓖᓊᓐᓎᓜᒘᓕᓒᓌᓎᓗᓜᓒᓗᓐᒘᓊᓌᓝᓒᓟᓊᓝᓒᓘᓗᓋᓊᓌᓔᒗᓓᓙᓐ") : this.RedirectUrl
            }));
    }
    /// <summary>
    /// Acts only for an unactivated license that is in its grace period. A per-request marker in
    /// HttpContext.Items, keyed by serial number, ensures the work runs once per request even if
    /// several controls are granted.
    /// </summary>
    public override void Granted(LicenseContext context, Type type, object instance)
    {
        if (graceActive && !IsActivated && HttpContext.Current.Items[base.GetLicense().GetSerialNumber() + StringDecoder.DecodeText("ᒗᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗ")] == null)
        {
            HttpContext.Current.Items[base.GetLicense().GetSerialNumber() + StringDecoder.DecodeText("ᒗᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗ")] = StringDecoder.DecodeText("ᒸᓗᓌᓎ");
            // When the activation parameter is present, the request itself is an activation
            // attempt; failure throws instead of rendering the page.
            if (HttpContext.Current.Request.QueryString[StringDecoder.DecodeText("ᓊᓌᓝᓒᓟᓊᓝᓎᒵᓒᓌᓎᓗᓜᓎ")] != null)
            {
                if (this.PromptActivation(type))
                {
                    return;
                }
                throw new ApplicationException(StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓊᓝᓒᓗᓐᒗ"));
            }
            if (ProtectedLicense.IsHttpContextAvailable())
            {
                // The page comes from the current handler, or failing that from the instance being
                // licensed, either as a page or through a control's Page. If none is found, no
                // script is added.
                System.Web.UI.Page page = HttpContext.Current.Handler as System.Web.UI.Page;
                if (page == null)
                {
                    if (instance is System.Web.UI.Page)
                    {
                        page = instance as System.Web.UI.Page;
                    }
                    else if (instance is System.Web.UI.Control)
                    {
                        page = ((System.Web.UI.Control)instance).Page;
                    }
                }
                if (page != null)
                {
                    page.PreRender += new EventHandler(this.RegisterStatusScript);
                }
            }
        }
    }
    /// <summary>
    /// Returns false when the type attribute does not match, leaving this instance unchanged.
    /// Otherwise each optional attribute is applied through its property setter, so URL
    /// normalization and ReleaseLicense apply, and XmlConvert throws on malformed numbers, dates or
    /// booleans.
    /// </summary>
    public override bool LoadFromXml(XmlNode node)
    {
        // The type comparison is case-sensitive under the invariant culture.
        if (String.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗ"),
            false, CultureInfo.InvariantCulture) != 0)
        {
            return false;
        }

        this.ServerUrl = node.Attributes[StringDecoder.DecodeText("ᓞᓛᓕ")].Value.Trim();
        // An empty server URL is only rejected for license versions below Version20.
        if (base.GetLicense() != null && base.GetLicense().GetLicenseVersion() < ProtectedLicense.Version20)
        {
            if (this.ServerUrl == null || this.ServerUrl.Length == 0)
            {
                return false;
            }
        }
        if (node.Attributes[StringDecoder.DecodeText("ᓙᓛᓘᓏᓒᓕᓎᒱᓊᓜᓑ")] != null)
        {
            this.LicenseKey = node.Attributes[StringDecoder.DecodeText("ᓙᓛᓘᓏᓒᓕᓎᒱᓊᓜᓑ")].Value.Trim();
        }
        if (node.Attributes[StringDecoder.DecodeText("ᓝᓘᓕᓎᓛᓊᓗᓌᓎ")] != null)
        {
            this.ToleranceDays = XmlConvert.ToInt32(node.Attributes[StringDecoder.DecodeText("ᓝᓘᓕᓎᓛᓊᓗᓌᓎ")].Value.Trim());
        }
        if (node.Attributes[StringDecoder.DecodeText("ᓐᓛᓊᓌᓎᒹᓎᓛᓒᓘᓍ")] != null)
        {
            this.GracePeriodEnd = XmlConvert.ToDateTime(node.Attributes[StringDecoder.DecodeText("ᓐᓛᓊᓌᓎᒹᓎᓛᓒᓘᓍ")].Value.Trim());
        }
        if (node.Attributes[StringDecoder.DecodeText("ᓌᓊᓗᒪᓌᓝᓒᓟᓊᓝᓎᒫᓢᒴᓎᓢ")] != null)
        {
            this.UseHardwareBinding = XmlConvert.ToBoolean(node.Attributes[StringDecoder.DecodeText("ᓌᓊᓗᒪᓌᓝᓒᓟᓊᓝᓎᒫᓢᒴᓎᓢ")].Value.Trim());
        }
        if (node.Attributes[StringDecoder.DecodeText("ᓐᓛᓊᓌᓎᒭᓞᓛᓊᓝᓒᓘᓗ")] != null)
        {
            this.AttemptCount = XmlConvert.ToInt32(node.Attributes[StringDecoder.DecodeText("ᓐᓛᓊᓌᓎᒭᓞᓛᓊᓝᓒᓘᓗ")].Value.Trim());
        }
        if (node.Attributes[StringDecoder.DecodeText("ᓜᓙᓕᓊᓜᓑᒻᓎᓜᓘᓞᓛᓌᓎ")] != null)
        {
            this.ActivationPage = node.Attributes[StringDecoder.DecodeText("ᓜᓙᓕᓊᓜᓑᒻᓎᓜᓘᓞᓛᓌᓎ")].Value.Trim();
        }
        if (node.Attributes[StringDecoder.DecodeText("ᓜᓙᓕᓊᓜᓑᒾᓛᓕ")] != null)
        {
            this.RedirectUrl = node.Attributes[StringDecoder.DecodeText("ᓜᓙᓕᓊᓜᓑᒾᓛᓕ")].Value.Trim();
        }
        return true;
    }
    /// <summary>
    /// Writes the type, URL, tolerance and license key for every version; attributes added in newer
    /// versions are written only at or above Version20, and only when they differ from their
    /// defaults.
    /// </summary>
    public override XmlNode SaveToXml(XmlNode parent)
    {
        XmlNode child = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
        XmlAttribute attr;

        attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
        attr.Value = StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗ");
        child.Attributes.Append(attr);

        attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓞᓛᓕ"));
        attr.Value = this.ServerUrl;
        child.Attributes.Append(attr);

        attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓘᓕᓎᓛᓊᓗᓌᓎ"));
        attr.Value = XmlConvert.ToString(this.ToleranceDays);
        child.Attributes.Append(attr);

        // This reduces to: write the grace date when the license version is below Version20, or
        // when AttemptCount is 0. With attempts configured, the date comes from GetTrialDates
        // instead of being stored.
        if ((base.GetLicense() != null && base.GetLicense().GetLicenseVersion() < ProtectedLicense.Version20) ||
            ((base.GetLicense() == null || base.GetLicense().GetLicenseVersion() >= ProtectedLicense.Version20) && this.AttemptCount == 0))
        {
            attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓐᓛᓊᓌᓎᒹᓎᓛᓒᓘᓍ"));
            // Formatted with an encoded format string under the invariant culture, so the text
            // does not depend on the machine's locale.
            attr.Value = this.GracePeriodEnd.ToString(StringDecoder.DecodeText("ᓜ"), CultureInfo.InvariantCulture);
            child.Attributes.Append(attr);
        }
        attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓙᓛᓘᓏᓒᓕᓎᒱᓊᓜᓑ"));
        attr.Value = this.LicenseKey;
        child.Attributes.Append(attr);

        if (base.GetLicense() == null || base.GetLicense().GetLicenseVersion() >= ProtectedLicense.Version20)
        {
            if (this.UseHardwareBinding)
            {
                attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓌᓊᓗᒪᓌᓝᓒᓟᓊᓝᓎᒫᓢᒴᓎᓢ"));
                attr.Value = XmlConvert.ToString(this.UseHardwareBinding);
                child.Attributes.Append(attr);
            }

            if (this.AttemptCount != 0)
            {
                attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓐᓛᓊᓌᓎᒭᓞᓛᓊᓝᓒᓘᓗ"));
                attr.Value = XmlConvert.ToString(this.AttemptCount);
                child.Attributes.Append(attr);
            }
            if (this.ActivationPage != null && this.ActivationPage.Length > 0)
            {
                attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓜᓙᓕᓊᓜᓑᒻᓎᓜᓘᓞᓛᓌᓎ"));
                attr.Value = this.ActivationPage;
                child.Attributes.Append(attr);
            }
            if (this.RedirectUrl != null && this.RedirectUrl.Length > 0)
            {
                attr = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓜᓙᓕᓊᓜᓑᒾᓛᓕ"));
                attr.Value = this.RedirectUrl;
                child.Attributes.Append(attr);
            }
        }
        parent.AppendChild(child);
        return child;
    }

    public override string GetDetailsDescription()
    {
        if (!IsActivated)
        {
            return StringDecoder.DecodeText("ᒾᓗᓊᓌᓝᓒᓟᓊᓝᓎᓍ");
        }
        return StringDecoder.DecodeText("ᒪᓌᓝᓒᓟᓊᓝᓎᓍ");
    }
    /// <summary>
    /// Only sets the flag polled by ActivateOnline, so it can be called from another thread, such
    /// as a dialog, while activation is in progress.
    /// </summary>
    public void Cancel()
    {
        cancelled = true;
    }
}
/// <summary>
/// Server-side SOAP endpoint that verifies a client's license, stamps the profile hash into it and
/// returns the updated XML.
/// </summary>
[WebService(Name = "ELRORA|Licensing Activation Server",
Description = "Licensing activation service for the ELRORA|Licensing package.",
Namespace = "http://licensing.example/activation")]
[ToolboxItem(false)]
internal class LicenseActivationService : System.Web.Services.WebService
{
    /// <summary>
    /// When null, ServiceNamespace falls back to ProtectedLicense.GetLicenseDirectory().
    /// </summary>
    internal string serviceNamespace = null;
    /// <summary>
    /// Filled by the SOAP layer from the request's culture header because of the SoapHeader
    /// attribute on Activate.
    /// </summary>
    public Elrora.Licensing.LicenseCultureSoapHeader CultureHeader = null;

    public LicenseActivationService()
    {
    }

    protected string ServiceNamespace
    {
        get
        {
            if (serviceNamespace == null)
            {
                return ProtectedLicense.GetLicenseDirectory();
            }
            return serviceNamespace;
        }
        set
        {
            serviceNamespace = value;
        }
    }

    public CultureInfo Culture
    {
        get
        {
            // An encoded default culture name is used when the header or its name is missing;
            // CreateSpecificCulture throws for an unknown name.
            string culture = StringDecoder.DecodeText("ᓎᓗᒖᒾᒼ");
            if (CultureHeader != null && CultureHeader.CultureName != null)
            {
                culture = CultureHeader.CultureName;
            }
            return CultureInfo.CreateSpecificCulture(culture);
        }
    }

    protected void ApplyCulture()
    {
        Thread.CurrentThread.CurrentUICulture = Culture;
    }

    [SoapHeader("CultureHeader", Direction = SoapHeaderDirection.InOut)]
    [WebMethod(Description = "Activates a previously issued license.")]
    public virtual string Activate(string licenseXml, string keys, string profileHash)
    {
        // The UI culture is applied first, so every message raised below is produced under the
        // caller's culture.
        ApplyCulture();
        // ParseKeys throws a LicenseException when the keys do not resolve, before the license is
        // even loaded.
        LicenseEncoder store = ParseKeys(keys);

        ProtectedLicense current = new ProtectedLicense();
        current.LoadXml(licenseXml);

        // The signature is verified before anything is modified, so a tampered license is rejected
        // without being activated.
        if (!store.VerifyLicense(current))
        {
            throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓒᓐᓗᓊᓝᓞᓛᓎ"));
        }

        if (profileHash == null || profileHash.Length == 0)
        {
            throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒹᓛᓘᓏᓒᓕᓎᒱᓊᓜᓑ"));
        }
        // Fails when the license contains no WebLicense at any depth.
        if (!ApplyProfileHash(current.GetLicenseList(), profileHash))
        {
            throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒶᓒᓜᓜᓒᓗᓐᒪᓌᓝᓒᓟᓊᓝᓒᓘᓗ"));
        }

        // The store activates the modified license before it is serialized back to the client.
        store.Activate(current);
        return current.SerializeToXml();
    }
    /// <summary>
    /// Walks the licenses recursively through nested groups. It gives each WebLicense without a key
    /// the profile hash, keeps any existing keys, and returns true if at least one WebLicense was
    /// found.
    /// </summary>
    internal bool ApplyProfileHash(LicenseItemCollection licenses, string profileHash)
    {
        bool needHashCheck = false;
        foreach (LicenseLimit l in licenses)
        {
            if (l is WebLicense)
            {
                needHashCheck = true;
                if (((WebLicense)l).LicenseKey == null || ((WebLicense)l).LicenseKey.Length == 0)
                {
                    ((WebLicense)l).LicenseKey = profileHash;
                }
            }
            else if (l is LicenseGroup)
            {
                // The |= keeps an earlier true even when a later group contains no WebLicense.
                needHashCheck |= ApplyProfileHash(((LicenseGroup)l).GetLicense(), profileHash);
            }
        }
        return needHashCheck;
    }
    public LicenseEncoder ParseKeys(string keys)
    {
        return ParseLicense(keys, ServiceNamespace);
    }
    public static LicenseEncoder ParseLicense(string keys, string ns)
    {
        // A null result from FromKeys is turned into a LicenseException that includes the keys
        // text as its format argument.
        LicenseEncoder s = LicenseEncoder.FromKeys(keys, ns);
        if (s == null)
        {
            throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓒᓐᓗᓒᓗᓐᒴᓎᓢᓜ"),
                new object[] { keys });
        }
        return s;
    }
}
