/*
 * Implements a license limit that passes once the user accepts its terms. When an HTTP context is
 * available, Validate marks the limit accepted after sleeping for DelaySeconds. Otherwise it shows
 * a modal PurchaseDialog titled with the product name and carrying the logo, and accepts only on
 * OK. Settings come from the constructors, the property setters or the attributes of an XML node,
 * and SaveToXml writes them back. Some attributes are read or written only depending on the owning
 * license's version compared with ProtectedLicense.Version11.
 */
using System.Xml;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System;
using System.Globalization;

internal class NagLicense:LicenseLimit
{


   /// <summary>
   /// Passed with PurchaseUrl as the first format argument in GetDetailsDescription.
   /// </summary>
   internal string terms = null;


   /// <summary>
   /// Holds either null or the text produced by Uri.ToString, so a URL stored here has already been
   /// parsed.
   /// </summary>
   internal string purchaseUrl = null;


   /// <summary>
   /// Validate multiplies this by 1000 to get the milliseconds for Thread.Sleep, so 5 gives a 5000
   /// ms pause.
   /// </summary>
   internal int delaySeconds = 0;


   internal string logoSource = null;


   internal bool useGui = false;


   /// <summary>
   /// Once true, Validate returns true at once, and nothing in this class sets it back to false.
   /// </summary>
   internal bool accepted = false;


   public NagLicense ()
   {
   }


   public NagLicense (string terms)
   {
      this.terms = terms;
   }


   /// <summary>
   /// Unlike the PurchaseUrl setter, this passes the string straight to new Uri, so null or
   /// unparsable text throws instead of clearing the URL.
   /// </summary>
   public NagLicense (string terms,string purchaseUrl)
   {
      this.terms = terms;
      this.purchaseUrl = new Uri ( purchaseUrl ).ToString ();
   }


   public NagLicense (string terms,string purchaseUrl,bool usePurchaseGui)
   {
      this.terms = terms;
      this.purchaseUrl = new Uri ( purchaseUrl ).ToString ();
      this.useGui = usePurchaseGui;
   }


   /// <summary>
   /// The Uri is only turned into text here, and a null Uri throws NullReferenceException.
   /// </summary>
   public NagLicense (string terms,Uri purchaseUrl)
   {
      this.terms = terms;
      this.purchaseUrl = purchaseUrl.ToString ();
   }


   public NagLicense (string terms,Uri purchaseUrl,bool usePurchaseGui)
   {
      this.terms = terms;
      this.purchaseUrl = purchaseUrl.ToString ();
      this.useGui = usePurchaseGui;
   }


   public string Terms
   {
      get => this.terms;
      set
      {
         this.ReleaseLicense();
         this.terms = value;
      }
   }


   public string PurchaseUrl
   {
      get => this.purchaseUrl;
      set
      {
         this.ReleaseLicense();
         // Null or empty text clears the URL; any other text must parse as a Uri or the
         // constructor throws.
         if (value == null || value.Length == 0)
         {
            this.purchaseUrl = null;
         }
         else
         {
            this.purchaseUrl = new Uri ( value ).ToString ();
         }
      }
   }


   public int DelaySeconds
   {
      get => this.delaySeconds;
      set
      {
         this.ReleaseLicense();
         this.delaySeconds = value;
      }
   }


   public string LogoSource
   {
      get => this.logoSource;
      set
      {
         this.ReleaseLicense();
         // Lowering with the invariant culture keeps the prefix test from depending on the current
         // culture's casing rules.
         string lowered = ( ( value == null ) ? null : value.ToLower ( CultureInfo.InvariantCulture ) );
         if (value != null && ( lowered.StartsWith ( StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘ") ) || lowered.StartsWith ( StringDecoder.DecodeText("ᓑᓝᓝᓙᓜᒣᒘᒘ") ) || lowered.StartsWith ( StringDecoder.DecodeText("ᓏᓒᓕᓎᒣᒘᒘ") ) ))
         {
            // A value with one of the three prefixes is stored in Uri's normalized form; any other
            // value, including null, is stored unchanged.
            this.logoSource = new Uri ( value ).ToString ();
         }
         else
         {
            this.logoSource = value;
         }
      }
   }


   public bool UsePurchaseGui
   {
      get => this.useGui;
      set
      {
         this.ReleaseLicense();
         this.useGui = value;
      }
   }


   public override string Description => LocalizationManager.Instance.TranslateText ( StringDecoder.DecodeText("ᒶᒰᒫᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ") );


   public override string Name => StringDecoder.DecodeText("ᒰᒾᒲᒉᒫᓛᓊᓗᓍᓎᓍ");


   public override bool IsGui => true;


   public bool Accepted => this.accepted;


   public override bool Validate (LicenseContext context,System.Type type,object instance)
   {
      ProductInfo info = null;
      if (this.accepted)
      {
         return true;
      }
      // The sleep runs only on the first call on this path, because accepted is set before it and
      // later calls return at the top.
      if (ProtectedLicense.IsHttpContextAvailable())
      {
         if (!this.accepted)
         {
            this.accepted = true;
            Thread.Sleep ( this.DelaySeconds * 1000 );
            return true;
         }
      }
      else
      {
         PurchaseDialog dialog = new PurchaseDialog ( this );
         info = AssemblyProductReader.GetProductInfo ( type );
         // The title is the product name read from the licensed type, followed by a fixed suffix.
         dialog.Text = info.ProductName + StringDecoder.DecodeText("ᒉᒖᒉᒵᓒᓌᓎᓗᓜᓒᓗᓐ");
         dialog.SetLogo ( (Image)LicenseLimit.LoadImage ( this.LogoSource , this , new string[0] ) );
         // Any result other than OK falls through to the failure message and returns false.
         if (dialog.ShowDialog () == DialogResult.OK)
         {
            this.accepted = true;
            return true;
         }
      }
      // Failure adds a translated message to the owning license's validation messages rather than
      // throwing.
      this.GetLicense().AppendValidationMessage ( LocalizationManager.Instance.TranslateText ( StringDecoder.DecodeText("ᒮᓈᒭᓒᓍᒷᓘᓝᒬᓘᓗᓝᓒᓗᓞᓎ") ) );
      return false;
   }


   public override bool LoadFromXml (XmlNode node)
   {
      // A case-sensitive mismatch returns false before any setting changes; a node without this
      // attribute throws NullReferenceException on .Value.
      if (string.Compare ( node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value , StringDecoder.DecodeText("ᒰᒾᒲᒫᓛᓊᓗᓍᓎᓍ") , false , CultureInfo.InvariantCulture ) != 0)
      {
         return false;
      }
      if (node.Attributes[StringDecoder.DecodeText("ᓝᓎᓛᓖᓜ")] == null)
      {
         // All values go through the property setters, so ReleaseLicense runs and URL and logo
         // text are normalized as in those setters.
         this.Terms = StringDecoder.DecodeText("ᒷᒘᒪ");
      }
      else
      {
         this.Terms = node.Attributes[StringDecoder.DecodeText("ᓝᓎᓛᓖᓜ")].Value;
      }
      if (node.Attributes[StringDecoder.DecodeText("ᓙᓞᓛᓌᓑᓊᓜᓎᒾᓛᓕ")] != null)
      {
         this.PurchaseUrl = node.Attributes[StringDecoder.DecodeText("ᓙᓞᓛᓌᓑᓊᓜᓎᒾᓛᓕ")].Value;
      }
      if (node.Attributes[StringDecoder.DecodeText("ᓌᓘᓗᓝᓒᓗᓞᓎᒭᓎᓕᓊᓢ")] != null)
      {
         // XmlConvert.ToInt32 throws FormatException if the text is not an integer.
         this.DelaySeconds = XmlConvert.ToInt32 ( node.Attributes[StringDecoder.DecodeText("ᓌᓘᓗᓝᓒᓗᓞᓎᒭᓎᓕᓊᓢ")].Value );
      }
      if (node.Attributes[StringDecoder.DecodeText("ᓋᓒᓝᓖᓊᓙᒻᓎᓜᓘᓞᓛᓌᓎ")] != null)
      {
         this.LogoSource = node.Attributes[StringDecoder.DecodeText("ᓋᓒᓝᓖᓊᓙᒻᓎᓜᓘᓞᓛᓌᓎ")].Value;
      }
      // For a license older than Version11 this attribute is ignored and UsePurchaseGui keeps its
      // current value.
      if ((this.GetLicense() == null || this.GetLicense().GetLicenseVersion() >= ProtectedLicense.Version11) && node.Attributes[StringDecoder.DecodeText("ᓞᓜᓎᒹᓞᓛᓌᓑᓊᓜᓎᒰᓞᓒ")] != null)
      {
         this.UsePurchaseGui = XmlConvert.ToBoolean ( node.Attributes[StringDecoder.DecodeText("ᓞᓜᓎᒹᓞᓛᓌᓑᓊᓜᓎᒰᓞᓒ")].Value );
      }
      return true;
   }


   public override XmlNode SaveToXml (XmlNode parent)
   {
      System.Version version11 = ProtectedLicense.Version11;
      XmlNode element = parent.OwnerDocument.CreateElement ( StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ") );
      XmlAttribute attribute = parent.OwnerDocument.CreateAttribute ( StringDecoder.DecodeText("ᓝᓢᓙᓎ") );
      attribute.Value = StringDecoder.DecodeText("ᒰᒾᒲᒫᓛᓊᓗᓍᓎᓍ");
      element.Attributes.Append ( attribute );
      attribute = parent.OwnerDocument.CreateAttribute ( StringDecoder.DecodeText("ᓝᓎᓛᓖᓜ") );
      attribute.Value = this.Terms;
      element.Attributes.Append ( attribute );
      attribute = parent.OwnerDocument.CreateAttribute ( StringDecoder.DecodeText("ᓌᓘᓗᓝᓒᓗᓞᓎᒭᓎᓕᓊᓢ") );
      attribute.Value = XmlConvert.ToString ( this.DelaySeconds );
      element.Attributes.Append ( attribute );
      // A license older than Version11 always gets this attribute, even when LogoSource is null or
      // empty; newer or unowned limits write it only when non-empty.
      if ((this.GetLicense() != null && this.GetLicense().GetLicenseVersion() < version11) || (this.LogoSource != null && this.LogoSource.Length > 0))
      {
         attribute = parent.OwnerDocument.CreateAttribute ( StringDecoder.DecodeText("ᓋᓒᓝᓖᓊᓙᒻᓎᓜᓘᓞᓛᓌᓎ") );
         attribute.Value = this.LogoSource;
         element.Attributes.Append ( attribute );
      }
      if ((this.GetLicense() != null && this.GetLicense().GetLicenseVersion() < version11) || (this.PurchaseUrl != null && this.PurchaseUrl.Length > 0))
      {
         attribute = parent.OwnerDocument.CreateAttribute ( StringDecoder.DecodeText("ᓙᓞᓛᓌᓑᓊᓜᓎᒾᓛᓕ") );
         attribute.Value = this.PurchaseUrl;
         element.Attributes.Append ( attribute );
      }
      // A false flag is omitted; reading the element back then leaves the flag at its default
      // false.
      if ((this.GetLicense() == null || this.GetLicense().GetLicenseVersion() >= ProtectedLicense.Version11) && this.UsePurchaseGui)
      {
         attribute = parent.OwnerDocument.CreateAttribute ( StringDecoder.DecodeText("ᓞᓜᓎᒹᓞᓛᓌᓑᓊᓜᓎᒰᓞᓒ") );
         attribute.Value = XmlConvert.ToString ( this.UsePurchaseGui );
         element.Attributes.Append ( attribute );
      }
      parent.AppendChild ( element );
      return element;
   }


   public override string GetDetailsDescription()
   {
      LocalizationManager manager = LocalizationManager.Instance;
      string format = StringDecoder.DecodeText("ᒶᒰᒫᒵᓈᒭᓎᓝᓊᓒᓕᓎᓍᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ");
      // The two arguments fill the translated format in order: Terms first, then PurchaseUrl.
      object[] args = new object[2]
      {
         this.Terms,
         this.PurchaseUrl
      };
      return manager.FormatString ( format , args );
   }
}
