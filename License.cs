/*
 * Keeps a license as an editable XML document and converts it to and from a ProtectedLicense.
 * LicenseDocument holds the scalar fields, the unlocked features, a LicenseItemCollection of
 * LicenseLimit components and a settings sink. Load and Save resolve file names against
 * ProtectedLicense.GetSecondaryDirectory() and record the combined path in FilePath. ToLicenseData
 * stores that path, protected, in the license's shared settings, and FromLicenseData later reads
 * it back to reopen the document. WebContextLicense and MachineLicense are two LicenseLimit kinds,
 * each writing and checking its own component element.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Xml;

internal class LicenseDocument
{
    /// <summary>
    /// Backing fields for the public properties; null means the value is absent, and Save writes no
    /// element for a null or empty string.
    /// </summary>
    internal string Customer2 = null;
    internal string Signature2 = null;
    internal string Contact2 = null;
    internal string Product2 = null;
    internal string Version2 = null;
    internal string Publisher2 = null;
    internal string FilePath2 = null;
    internal string Key2 = null;

    /// <summary>
    /// Zero means no expiry: Save omits the element and ToLicenseData sets no expiry date.
    /// </summary>
    internal TimeSpan Duration2 = TimeSpan.Zero;

    internal StringCollection Features =
        new StringCollection();

    /// <summary>
    /// Made with the parameterless constructor, so its Document context stays null unless it is
    /// assigned later.
    /// </summary>
    internal LicenseItemCollection LicenseItems =
        new LicenseItemCollection();
    /// <summary>
    /// Holds the settings that Load reads, Save writes and ToLicenseData adds to the license's
    /// private settings.
    /// </summary>
    internal IValueSink Rules =
        new IValueSink();

    public LicenseDocument()
    {
    }

    /// <summary>
    /// Runs Load, so a missing or malformed file throws from the constructor and leaves no
    /// half-built instance with the caller.
    /// </summary>
    public LicenseDocument(string file)
    {
        Load(file);
    }

    public LicenseDocument(ProtectedLicense license)
    {
        CopyFrom(license);
    }

    public string Key
    {
        get { return Key2; }
        set
        {
            Key2 = value;
        }
    }

    public string FilePath
    {
        get { return FilePath2; }
        set
        {
            FilePath2 = value;
        }
    }

    public string Customer
    {
        get { return Customer2; }
        set
        {
            Customer2 = value;
        }
    }

    public string Signature
    {
        get { return Signature2; }
        set
        {
            Signature2 = value;
        }
    }

    public string Contact
    {
        get { return Contact2; }
        set
        {
            Contact2 = value;
        }
    }

    public StringCollection UnlockedFeatures
    {
        get { return Features; }
    }

    public LicenseItemCollection InstalledComponents
    {
        get { return LicenseItems; }
    }

    public string Product
    {
        get { return Product2; }
        set
        {
            Product2 = value;
        }
    }

    public string Version
    {
        get { return Version2; }
        set
        {
            Version2 = value;
        }
    }

    public string Publisher
    {
        get { return Publisher2; }
        set
        {
            Publisher2 = value;
        }
    }

    public TimeSpan Duration
    {
        get { return Duration2; }
        set
        {
            Duration2 = value;
        }
    }

    public IValueSink InstalledSettings
    {
        get { return Rules; }
    }

    /// <summary>
    /// Replaces this document's contents with the data of an existing license, the inverse of
    /// ToLicenseData.
    /// </summary>
    public void CopyFrom(ProtectedLicense license)
    {
        this.UnlockedFeatures.Clear();
        this.InstalledComponents.Clear();

        // The getters pair with the setters in ToLicenseData (Version through SetContactInfo,
        // Publisher through SetRegistrationCode, Contact through SetAssemblyFullName), so a round
        // trip keeps each value in the same slot.
        this.Product = license.GetProductTitle();
        this.Version = license.GetContactInfo();
        this.Publisher = license.GetRegistrationCode();
        // Stores the time left rather than the end date; an expiry 30 days after now gives a
        // Duration of about 30 days, and an expiry in the past gives a negative one.
        this.Duration = license.ExceptionMessages() - DateTime.UtcNow;

        this.Contact = license.GetAssemblyFullName();

        // A serial number that is null or exactly 36 characters long is not copied, and Key keeps
        // its previous value.
        if (license.GetSerialNumber() != null && license.GetSerialNumber().Length != 36)
        {
            this.Key = license.GetSerialNumber();
        }
        this.UnlockedFeatures.Clear();
        foreach (string feature in license.GetAssemblyNames())
        {
            this.UnlockedFeatures.Add(feature);
        }
        this.InstalledComponents.Clear();
        foreach (LicenseLimit component in license.GetLicenseList())
        {
            this.InstalledComponents.AddItem(component);
        }
        this.InstalledSettings.Clear();
        // Adds the license's private settings into the sink that was just cleared.
        this.InstalledSettings.Add(license.GetPrivateSettings());
    }

    /// <summary>
    /// Reads the file from the secondary directory into the properties; an absent element leaves
    /// its property as it was, while features, components and settings are always cleared first.
    /// </summary>
    public void Load(string file)
    {
        XmlDocument document = new XmlDocument();
        // With no resolver, the XmlDocument does not fetch external resources referenced by the
        // file.
        document.XmlResolver = null;
        XmlNode root = null;

        string relative_file = file;
        // Path.Combine returns the file unchanged when it is already rooted, so absolute paths
        // bypass the secondary directory.
        relative_file = Path.Combine(ProtectedLicense.GetSecondaryDirectory(), file);
        document.Load(relative_file);

        root = document.DocumentElement;

        if (root[StringDecoder.DecodeText("ᒷᓊᓖᓎ")] != null)
        {
            this.Customer = root[StringDecoder.DecodeText("ᒷᓊᓖᓎ")].InnerText;
        }

        if (root[StringDecoder.DecodeText("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ")] != null)
        {
            // Reads InnerXml, not InnerText, so any markup inside this element comes through as
            // text.
            this.Signature = root[StringDecoder.DecodeText("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ")].InnerXml;
        }

        if (root[StringDecoder.DecodeText("ᒪᓜᓜᓎᓖᓋᓕᓢ")] != null)
        {
            this.Contact = root[StringDecoder.DecodeText("ᒪᓜᓜᓎᓖᓋᓕᓢ")].InnerText;
        }

        if (root[StringDecoder.DecodeText("ᒲᓜᓜᓞᓎᓛᒾᓛᓕ")] != null)
        {
            this.Product = root[StringDecoder.DecodeText("ᒲᓜᓜᓞᓎᓛᒾᓛᓕ")].InnerText;
        }

        if (root[StringDecoder.DecodeText("ᒽᓊᓐ")] != null)
        {
            this.Version = root[StringDecoder.DecodeText("ᒽᓊᓐ")].InnerText;
        }

        if (root[StringDecoder.DecodeText("ᒽᓢᓙᓎ")] != null)
        {
            this.Publisher = root[StringDecoder.DecodeText("ᒽᓢᓙᓎ")].InnerText;
        }

        if (root[StringDecoder.DecodeText("ᒮᓡᓙᓒᓛᓊᓝᓒᓘᓗ")] != null)
        {
            // Expects the XML duration form that Save writes, for example "P30D" for thirty days;
            // other text makes XmlConvert throw.
            this.Duration = XmlConvert.ToTimeSpan(root[StringDecoder.DecodeText("ᒮᓡᓙᓒᓛᓊᓝᓒᓘᓗ")].InnerText);
        }

        if (root[StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")] != null)
        {
            this.Key = root[StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ")].InnerText;
        }

        this.UnlockedFeatures.Clear();

        // Each matching child element of the root adds one feature, so repeated elements load as a
        // list.
        foreach (XmlNode feature in root.SelectNodes(StringDecoder.DecodeText("ᒬᓘᓖᓙᓘᓗᓎᓗᓝ")))
        {
            this.UnlockedFeatures.Add(feature.InnerText);
        }

        this.InstalledComponents.Clear();
        // The indexer gives the first child with that name, or null, and LoadItems treats null as
        // an empty set.
        this.InstalledComponents.LoadItems(root[StringDecoder.DecodeText("ᒵᓒᓖᓒᓝᓜ")]);

        this.InstalledSettings.Clear();
        this.InstalledSettings.LoadFromXml(root[StringDecoder.DecodeText("ᒿᓊᓕᓞᓎᓜ")]);

        // Set last, so a load that throws earlier leaves FilePath pointing at the previous file.
        FilePath2 = relative_file;
    }

    /// <summary>
    /// Writes the properties as child elements of a new root and saves them under the secondary
    /// directory, overwriting any existing file.
    /// </summary>
    public void Save(string file)
    {
        XmlDocument document = new XmlDocument();
        XmlNode root = document.CreateElement(StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒽᓎᓖᓙᓕᓊᓝᓎ"));
        XmlNode node = null;

        document.AppendChild(root);

        if (this.Customer != null && this.Customer.Length > 0)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒷᓊᓖᓎ"));
            node.InnerText = this.Customer;
            root.AppendChild(node);
        }

        if (this.Signature != null && this.Signature.Length > 0)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
            node.InnerText = this.Signature;
            root.AppendChild(node);
        }

        if (this.Contact != null && this.Contact.Length > 0)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒪᓜᓜᓎᓖᓋᓕᓢ"));
            node.InnerText = this.Contact;
            root.AppendChild(node);
        }

        if (this.Key != null && this.Key.Length > 0)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒼᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛ"));
            node.InnerText = this.Key;
            root.AppendChild(node);
        }

        if (this.Product != null && this.Product.Length > 0)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒲᓜᓜᓞᓎᓛᒾᓛᓕ"));
            node.InnerText = this.Product;
            root.AppendChild(node);
        }

        if (this.Version != null && this.Version.Length > 0)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒽᓊᓐ"));
            node.InnerText = this.Version;
            root.AppendChild(node);
        }

        if (this.Publisher != null && this.Publisher.Length > 0)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒽᓢᓙᓎ"));
            node.InnerText = this.Publisher;
            root.AppendChild(node);
        }

        // A negative Duration is still written; only exactly zero is left out.
        if (this.Duration != TimeSpan.Zero)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒮᓡᓙᓒᓛᓊᓝᓒᓘᓗ"));
            node.InnerText =
                XmlConvert.ToString(this.Duration);
            root.AppendChild(node);
        }

        foreach (string feature in this.UnlockedFeatures)
        {
            node = document.CreateElement(StringDecoder.DecodeText("ᒬᓘᓖᓙᓘᓗᓎᓗᓝ"));
            node.InnerText = feature;
            root.AppendChild(node);
        }

        // Components and settings go after the scalar elements and features; Load finds each
        // element by name, so this order matters only to the file's layout.
        this.InstalledComponents.SaveItems(root);
        this.InstalledSettings.WriteXml(root);

        string relative_file =
            Path.Combine(ProtectedLicense.GetSecondaryDirectory(), file);
        document.Save(relative_file);
        // Records the combined path, the same form that Load stores.
        FilePath2 = relative_file;
    }

    // Create a license instance from the features, components and
    //  settings loaded into this document
    public ProtectedLicense ToLicenseData()
    {
        // Expiry is counted from the moment of the call: a Duration of 30 days yields an expiry 30
        // days after DateTime.UtcNow, however long ago the document was saved.
        ProtectedLicense license = new ProtectedLicense();

        foreach (string feature in this.UnlockedFeatures)
        {
            license.GetAssemblyNames().Add(feature);
        }
        foreach (LicenseLimit component in this.InstalledComponents)
        {
            license.GetLicenseList().AddItem(component);
        }

        if (this.Duration != TimeSpan.Zero)
        {
            license.SetExpiryDate(DateTime.UtcNow.Add(this.Duration));
        }

        if ((this.Key != null) &&
            (this.Key.Length > 0))
        {
            license.SetSerialNumber(this.Key);
        }

        license.SetProductTitle(this.Product);
        license.SetContactInfo(this.Version);
        license.SetRegistrationCode(this.Publisher);
        license.SetAssemblyFullName(this.Contact);

        license.GetPrivateSettings().Add(this.InstalledSettings);

        // Only a document that was loaded or saved has a path, and only then can FromLicenseData
        // find it again.
        if (this.FilePath != null && this.FilePath.Length > 0)
        {
            license.GetSharedSettings()[StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒽᓎᓖᓙᓕᓊᓝᓎ")] =
                LicenseLimit.ProtectValue(this.FilePath);
        }

        return license;
    }

    // Load the document that a license refers to in its shared settings
    public static LicenseDocument FromLicenseData(ProtectedLicense license)
    {
        // Reads the entry that ToLicenseData writes, under the same key.
        string file = license.GetSharedSettings()[StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎᒽᓎᓖᓙᓕᓊᓝᓎ")];
        if ((file == null) ||
            (file.Length == 0)) return null;
        // Reverses LicenseLimit.ProtectValue; a null result or a file missing from the secondary
        // directory gives null rather than an exception.
        string relative_file = LicenseLimit.UnprotectValue(file);
        if (relative_file == null ||
            File.Exists(Path.Combine(ProtectedLicense.GetSecondaryDirectory(), relative_file)) == false)
        {
            return null;
        }
        return new LicenseDocument(relative_file);
    }
}

/// <summary>
/// Holds LicenseLimit components, hands each one the owning license when it has none, and reads or
/// writes them as a group of XML elements.
/// </summary>
[Serializable]
internal class LicenseItemCollection : ICollectionValidation
{
    /// <summary>
    /// The owning license given to components that have none; being non-serialized, it is null
    /// after deserialization until Document is set.
    /// </summary>
    [NonSerialized] private ProtectedLicense _Context = null;
    [NonSerialized] internal int Revision = 0;

    public LicenseItemCollection(ProtectedLicense license)
    {
        _Context = license;
    }

    public LicenseItemCollection()
    {
    }

    public ProtectedLicense Document
    {
        get { return _Context; }
        set { _Context = value; }
    }

    public LicenseLimit this[int index]
    {
        get { return List[index] as LicenseLimit; }
        set { List[index] = value; }
    }

    /// <summary>
    /// Existing licenses on a component are kept; only a null one is replaced with Document.
    /// </summary>
    public void AddItem(LicenseLimit component)
    {
        this.List.Add(component);

        // Pass the Components License to the Installed Component
        if (component.GetLicense() == null)
        {
            component.SetLicense(Document);
        }
    }

    public void InsertItem(int index, LicenseLimit component)
    {
        this.List.Insert(index, component);

        // Pass the Components License to the Installed Component
        if (component.GetLicense() == null)
        {
            component.SetLicense(Document);
        }
    }

    public void RemoveItem(LicenseLimit component)
    {
        this.List.Remove(component);
    }

    public void CopyItemsTo(LicenseLimit[] components, int index)
    {
        ((ICollection)List).CopyTo(components, index);
    }

    public int IndexOfItem(LicenseLimit component)
    {
        return this.List.IndexOf(component);
    }

    public bool ContainsItem(LicenseLimit component)
    {
        return this.List.Contains(component);
    }

    /// <summary>
    /// Checks components in the order CopyForSaving gives and returns false at the first failure;
    /// later components are not checked.
    /// </summary>
    public virtual bool Validate(LicenseContext context, Type type, object instance,
        bool includeRemote)
    {
        foreach (LicenseLimit component in this.CopyForSaving(includeRemote))
        {
            // A component that is both GUI and remote is kept by CopyForSaving even without
            // includeRemote, and this test is what skips it then.
            if (includeRemote || (!component.IsRemote))
            {
                if (component.Validate(context, type, instance) == false)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Returns a new collection of the same component objects, ordered local first, then remote,
    /// then GUI; with items [A GUI, B remote, C local] it gives [C, B, A], or [C, A] when
    /// includeRemote is false.
    /// </summary>
    public LicenseItemCollection CopyForSaving(bool includeRemote)
    {
        LicenseItemCollection components = new LicenseItemCollection(_Context);
        ArrayList serverComponents = new ArrayList();
        ArrayList clientComponents = new ArrayList();

        foreach (LicenseLimit component in this)
        {
            if (component.GetLicense() == null)
            {
                // Changes the original component as well, since the copy shares the same
                // instances.
                component.SetLicense(_Context);
            }
            // IsGui is tested before IsRemote, so a component that is both goes to the last group.
            if (component.IsGui)
            {
                serverComponents.Add(component);
            }
            else if (component.IsRemote)
            {
                if (includeRemote)
                {
                    clientComponents.Add(component);
                }
            }
            else
            {
                components.AddItem(component);
            }
        }

        foreach (LicenseLimit component in clientComponents)
        {
            components.AddItem(component);
        }

        foreach (LicenseLimit component in serverComponents)
        {
            components.AddItem(component);
        }

        return components;
    }

    /// <summary>
    /// Builds one element holding every component and appends it to parentNode; each SaveToXml adds
    /// its own element to that holder.
    /// </summary>
    public XmlNode SaveItems(XmlNode parentNode)
    {
        XmlNode components = parentNode.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝᓜ"));

        foreach (LicenseLimit component in this)
        {
            XmlNode newNode = component.SaveToXml(components);
            // Components from another assembly get an extra attribute with their qualified type
            // name, which LoadItems prefers over the type attribute when creating them.
            if (component.GetType().Assembly.FullName !=
                typeof(LicenseLimit).Assembly.FullName)
            {
                XmlAttribute typeAttribute =
                    parentNode.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓗᓎᓝᒽᓢᓙᓎ"));
                typeAttribute.Value = component.QualifiedTypeName;
                newNode.Attributes.Append(typeAttribute);
            }
        }
        parentNode.AppendChild(components);
        return components;
    }

    /// <summary>
    /// Rebuilds components from the child elements of componentsNode; a null node counts as success
    /// with nothing added.
    /// </summary>
    public bool LoadItems(XmlNode componentsNode)
    {
        if (componentsNode == null)
        {
            return true;
        }

        foreach (XmlNode node in componentsNode.SelectNodes(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ")))
        {
            string typeName = null;
            LicenseLimit component = null;
            if (node.Attributes[StringDecoder.DecodeText("ᓗᓎᓝᒽᓢᓙᓎ")] == null)
            {
                typeName = node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value;
            }
            else
            {
                typeName = node.Attributes[StringDecoder.DecodeText("ᓗᓎᓝᒽᓢᓙᓎ")].Value;
            }

            component = LicenseLimit.CreateLimit(typeName);
            if (component != null)
            {
                component.SetLicense(this.Document);
            }

            // Stops at the first type that cannot be created or read and returns false; components
            // added before it stay in the collection.
            if (component == null ||
                component.LoadFromXml(node) == false)
            {
                return false;
            }
            this.AddItem(component);
        }
        return true;
    }

    /// <summary>
    /// Wraps the holder element in a temporary root and returns that root's inner markup, which is
    /// the holder element alone, the form LoadFromString expects.
    /// </summary>
    public string SaveToString()
    {
        XmlDocument document = new XmlDocument();

        document.AppendChild(document.CreateElement(StringDecoder.DecodeText("ᒭᓞᓖᓖᓢ")));

        this.SaveItems(document.DocumentElement);

        return document.DocumentElement.InnerXml;
    }

    public void LoadFromString(string value)
    {
        XmlDocument document = new XmlDocument();
        document.XmlResolver = null;
        document.LoadXml(value);

        // The parsed document element is the holder itself, so LoadItems reads its component
        // children directly.
        if (this.LoadItems(document.DocumentElement) == false)
        {
            throw new LicenseException(
                StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᓁᓖᓕᒯᓘᓛᒵᓒᓖᓒᓝᓜ"));
        }
    }

    /// <summary>
    /// Calls Granted on each component in turn; a component that throws, as WebContextLicense does
    /// on failure, stops the loop.
    /// </summary>
    public void GrantAll(LicenseContext context, Type type, object instance)
    {
        LicenseLimit component;
        IEnumerator enumerator = this.GetEnumerator();

        while (enumerator.MoveNext())
        {
            component = (LicenseLimit)enumerator.Current;
            component.Granted(context, type, instance);
        }
    }
}

/// <summary>
/// A limit that holds only inside a web request whose server variable equals a fixed value; outside
/// a request it always passes.
/// </summary>
internal class WebContextLicense : LicenseLimit
{
    public override string Description
    {
        get
        {
            return LocalizationManager.Instance.TranslateText(
                StringDecoder.DecodeText("ᒶᒵᒬᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
        }
    }

    public override string Name
    {
        get
        {
            return StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒉᒬᓘᓖᓙᓞᓝᓎᓛ");
        }
    }

    public override bool Validate(LicenseContext context, Type type, object instance)
    {
        // With no HTTP context available, for example in a desktop process, the limit is not
        // enforced.
        if (ProtectedLicense.IsHttpContextAvailable() == false)
        {
            return true;
        }

        if (System.Web.HttpContext.Current.Request.ServerVariables[
            StringDecoder.DecodeText("ᒵᒸᒬᒪᒵᓈᒪᒭᒭᒻ")] == StringDecoder.DecodeText("ᒚᒛᒠᒗᒙᒗᒙᒗᒚ"))
        {
            return true;
        }

        // Records the reason on the owning license before reporting failure, so callers can show
        // why it was refused.
        this.GetLicense().AppendValidationMessage(
            LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒷᓘᓝᒵᓘᓌᓊᓕ")));
        return false;
    }

    public override void Granted(LicenseContext context, Type type, object instance)
    {
        if (Validate(context, type, instance))
        {
            return;
        }

        // If Validation Failed, Throw a License Exception:
        throw new System.ComponentModel.LicenseException(type, instance,
            LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒷᓘᓝᒵᓘᓌᓊᓕ")));
    }

    public override bool LoadFromXml(XmlNode node)
    {
        // The type attribute must match exactly, case included; this limit reads no other
        // attributes.
        if (String.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value,
            StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒬᓘᓖᓙᓞᓝᓎᓛ"),
            false, System.Globalization.CultureInfo.InvariantCulture) != 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Writes a component element with only its type attribute, since this limit keeps no other
    /// state.
    /// </summary>
    public override XmlNode SaveToXml(XmlNode parent)
    {
        XmlNode component = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
        XmlAttribute typeAttribute =
            parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
        typeAttribute.Value = StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒬᓘᓖᓙᓞᓝᓎᓛ");
        component.Attributes.Append(typeAttribute); parent.AppendChild(component);
        return component;
    }
}

/// <summary>
/// A limit that ties a license to one computer by comparing a stored machine name with
/// Environment.MachineName.
/// </summary>
internal class MachineLicense : LicenseLimit
{
    internal string MachineName2 = null;

    public MachineLicense()
    {
    }

    public MachineLicense(string machineName)
    {
        this.ComputeHash(machineName);
    }

    /// <summary>
    /// Hides the base GetLicense with new: through a MachineLicense reference it returns the stored
    /// machine name, while code that holds the item as LicenseLimit, such as the collection, still
    /// gets the owning license.
    /// </summary>
    public new string GetLicense()
    {
        return MachineName2;
    }

    /// <summary>
    /// Also hides the base member: it calls ReleaseLicense and then stores the given machine name.
    /// </summary>
    public new void ComputeHash(string value)
    {
        this.ReleaseLicense();

        MachineName2 = value;
    }

    public override string Description
    {
        get
        {
            return LocalizationManager.Instance.TranslateText(
                StringDecoder.DecodeText("ᒶᒶᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));
        }
    }

    public override string Name
    {
        get
        {
            return StringDecoder.DecodeText("ᒶᓊᓌᓑᓒᓗᓎ");
        }
    }

    public override bool Validate(LicenseContext context, Type type, object instance)
    {
        // Case-insensitive: a stored "build01" matches a computer named "BUILD01"; a null stored
        // name never matches.
        if (String.Compare(
            MachineName2, System.Environment.MachineName, true,
                System.Globalization.CultureInfo.InvariantCulture) == 0)
        {
            return true;
        }
        // Uses base.GetLicense() because the hidden GetLicense in this class returns the machine
        // name string, not the license.
        base.GetLicense().AppendValidationMessage(
            LocalizationManager.Instance.FormatString(
                StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒶᓊᓌᓑᓒᓗᓎ"), new object[] { MachineName2 }));
        return false;
    }

    public override bool LoadFromXml(XmlNode node)
    {
        if (String.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value,
            StringDecoder.DecodeText("ᒶᓊᓌᓑᓒᓗᓎ"),
            false, System.Globalization.CultureInfo.InvariantCulture) != 0)
        {
            return false;
        }

        if (node.Attributes[StringDecoder.DecodeText("ᓖᓊᓌᓑᓒᓗᓎ")] == null)
        {
            return false;
        }
        else
        {
            // Spaces are trimmed, so " HOST " is stored as "HOST", and a value that is empty after
            // trimming rejects the element.
            MachineName2 = node.Attributes[StringDecoder.DecodeText("ᓖᓊᓌᓑᓒᓗᓎ")].Value.Trim();

            if ((MachineName2 == null) ||
                (MachineName2.Length == 0))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Writes the type attribute and the machine name attribute, the two values LoadFromXml
    /// requires.
    /// </summary>
    public override XmlNode SaveToXml(XmlNode parent)
    {
        XmlNode component = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
        XmlAttribute typeAttribute =
            parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
        typeAttribute.Value = StringDecoder.DecodeText("ᒶᓊᓌᓑᓒᓗᓎ"); component.Attributes.Append(typeAttribute);
        typeAttribute = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓖᓊᓌᓑᓒᓗᓎ")); typeAttribute.Value = MachineName2;
        component.Attributes.Append(typeAttribute);
        parent.AppendChild(component);
        return component;
    }
}
