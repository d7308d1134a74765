using System;
using System.Collections.Specialized;			// for NVC
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Elrora.Licensing;

/// <summary>
/// Trial/registration rule. Every setter calls base.ReleaseLicense before storing its new value,
/// and every XML load goes through those setters, so changing a setting always runs that release
/// first.
/// </summary>
class TrialLicense : LicenseLimit
{
	internal	string							InfoUrlValue		= null;
	internal	string							BuyUrlValue			= null;
	internal	string							RegisterUrlValue	= null;
	internal	System.Collections.Specialized.StringCollection	FeatureList		= new StringCollection();
	internal	string							ImageUrlValue		= null;

	/// <summary>
	/// Default trial length. SaveToXml leaves this attribute out when the value is 7, and a load
	/// without the attribute keeps 7, so both places must use the same default.
	/// </summary>
	internal	int								TrialDaysValue		= 7;
	internal	string							ProductCodeValue	= StringDecoder.DecodeText("ᓏᓒᓛᓜᓝᓗᓊᓖᓎᒕᓕᓊᓜᓝᓗᓊᓖᓎ");

	internal	bool							ForceRegistrationValue	= false;

	internal	string							ActivationCodeValue	= null;
	internal	string							ProtectionModeValue	= null;

	internal	bool							AllowTrialRestartValue	= false;
	internal	bool							ShowExpiryValue		= false;

	internal	CustomFieldCollection			CustomFieldList		= new CustomFieldCollection();


	public TrialLicense()
	{	// blank constructor
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  ForceRegistration
	//  <summary>
	//  Gets whether registration is forced
	//  </summary>
	//
	public bool ForceRegistration
	{	// getter
		get
		{
			return ForceRegistrationValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();
			ForceRegistrationValue = value;
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  TrialDays
	//  <summary>
	//  Gets the number of days the trial is valid for
	//  </summary>
	//
	public int TrialDays
	{	// getter
		get
		{
			return TrialDaysValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();
			TrialDaysValue = value;
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  CustomFields
	//  <summary>
	//  Gets the custom field's desc's
	//  </summary>
	//
	public CustomFieldCollection CustomFields
	{	// getter
		get
		{
			// When the license is read-only the shared list is locked before it is handed out.
			if ((base.GetLicense() != null) && (base.GetLicense().IsReadOnly() == true))
			{
				CustomFieldList.MakeReadOnly();
			}

			return CustomFieldList;
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  BuyUrl
	//  <summary>
	//  Gets the BuyUrl property
	//  </summary>
	//
	public string BuyUrl
	{	// getter
		get
		{
			return BuyUrlValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();

			// Null and empty both store null, so the dialog and SaveToXml treat them the same way.
			if ((value == null) || (value.Length == 0))
			{
				BuyUrlValue = null;
			}
			else
			{
				// Non-empty values pass through Uri, so a malformed address throws here, and the
				// stored text is the normalized Uri form.
				BuyUrlValue = new Uri(value).ToString();
			}
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  RegisterUrl
	//  <summary>
	//  Gets the RegisterUrl property
	//  </summary>
	//
	public string RegisterUrl
	{	// getter
		get
		{
			return RegisterUrlValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();

			if ((value == null) || (value.Length == 0))
			{
				RegisterUrlValue = null;
			}
			else
			{
				RegisterUrlValue = new Uri(value).ToString();
			}
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  InfoUrl
	//  <summary>
	//  Gets the InfoUrl property
	//  </summary>
	//
	public string InfoUrl
	{	// getter
		get
		{
			return InfoUrlValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();

			if ((value == null) || (value.Length == 0))
			{
				InfoUrlValue = null;
			}
			else
			{
				InfoUrlValue = new Uri(value).ToString();
			}
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  Features
	//  <summary>
	//  Gets the Features property
	//  </summary>
	//
	public StringCollection Features
	{	// getter
		get
		{
			// On a read-only license callers get a copy, so adding or clearing items does not
			// change the stored list.
			if ((base.GetLicense() != null) && (base.GetLicense().IsReadOnly() == true))
			{
				StringCollection	scReturn = new StringCollection();

				foreach (string szCur in FeatureList)
				{
					scReturn.Add(szCur);
				}

				return scReturn;
			}
			else
			{
				return FeatureList;
			}
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  ImageUrl
	//  <summary>
	//  Gets the ImageUrl property
	//  </summary>
	//
	public string ImageUrl
	{	// getter
		get
		{
			return ImageUrlValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();

			// Prefix tests use the invariant lower-case form, so the match ignores case and
			// culture. The stored value keeps its original casing.
			string	szLower = (value == null) ? null : value.ToLower(CultureInfo.InvariantCulture);

			if ((value != null) &&
				(szLower.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘ")) ||
				 szLower.StartsWith(StringDecoder.DecodeText("ᓑᓝᓝᓙᓜᒣᒘᒘ")) ||
				 szLower.StartsWith(StringDecoder.DecodeText("ᓏᓒᓕᓎᒣᒘᒘ"))))
			{	// only real urls get normalized
				// Only values with a matching prefix are normalized through Uri. Anything else is
				// stored exactly as given and passed on to LoadImage.
				ImageUrlValue = new Uri(value).ToString();
			}
			else
			{
				ImageUrlValue = value;
			}
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  ProductCode
	//  <summary>
	//  Gets the ProductCode property
	//  </summary>
	//
	public string ProductCode
	{	// getter
		get
		{
			return ProductCodeValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();
			ProductCodeValue = value;
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  ShowExpiry
	//  <summary>
	//  Gets the ShowExpiry property
	//  </summary>
	//
	public bool ShowExpiry
	{	// getter
		get
		{
			return ShowExpiryValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();
			ShowExpiryValue = value;
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  ActivationCode
	//  <summary>
	//  Gets the ActivationCode property
	//  </summary>
	//
	public string ActivationCode
	{	// getter
		get
		{
			return ActivationCodeValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();
			ActivationCodeValue = value;
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  ProtectionMode
	//  <summary>
	//  Gets the ProtectionMode property
	//  </summary>
	//
	public string ProtectionMode
	{	// getter
		get
		{
			return ProtectionModeValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();
			ProtectionModeValue = value;
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  AllowTrialRestart
	//  <summary>
	//  Gets the AllowTrialRestart property
	//  </summary>
	//
	public bool AllowTrialRestart
	{	// getter
		get
		{
			return AllowTrialRestartValue;
		}

		// setter
		set
		{	
			base.ReleaseLicense();
			AllowTrialRestartValue = value;
		}
	}
	#region LicenseLimit Members

	public override string Description 
	{
		// Text is localized at call time, so it follows the current UI culture.
		get { return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒻᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));	}
	}


	public override string Name 
	{	// can not localize
		// The name is never translated because it must equal the type attribute checked in
		// LoadFromXml and written in SaveToXml.
		get { return StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗ");		}
	}


	public override bool IsGui 
	{	// implements this interface
		get { return true;					}
	}

	public override bool IsRemote 
	{
		get { return true;					}
	}

	#endregion

	//-----------------------------------------------
	//-----------------------------------------------
	//
	// *********************************************
	//  CreateDialog
	//  <summary>
	//  Creates a new instance of the activation form
	//  and sets some of its properties so that we
	//  don't have to manually do in every method.
	//  </summary>
	//
	internal LicenseActivationForm CreateDialog()
	{
		// Builds the dialog from the current settings. The caller owns it and must dispose it, as
		// Validate does with using.
		LicenseActivationForm	frmLocalCopy = new LicenseActivationForm();
		Image					imgProduct;


		// A missing or unloadable image leaves the form's own logo in place.
		if ((ImageUrlValue != null) && (ImageUrlValue.Length > 0))
		{
			imgProduct	= LicenseLimit.LoadImage(ImageUrlValue, this, new string[0]);

			if (imgProduct != null)
			{
				frmLocalCopy.Logo = imgProduct;
			}
		}

		// set us up
		NameValueCollection nvcAppVersion = new NameValueCollection();

		BralerixLicenseClient.FillLicenseParameters(ref nvcAppVersion);
		frmLocalCopy.LoadFromCollection(nvcAppVersion);
		frmLocalCopy.License = base.GetLicense();
		frmLocalCopy.RequiredFields = ProductCodeValue;

		if ((InfoUrlValue != null) && (InfoUrlValue.Length > 0))
		{
			frmLocalCopy.ServerUrls.Add(InfoUrlValue);
		}

		// Empty or null feature entries are skipped so no blank entry reaches ServerUrls. The info
		// URL, when present, is always added first.
		foreach (string szCur in FeatureList)
		{
			if ((szCur != null) && (szCur.Length > 0))
			{
				frmLocalCopy.ServerUrls.Add(szCur);
			}
		}

		frmLocalCopy.PurchaseUrl = RegisterUrlValue;
		frmLocalCopy.BrowserUrl = BuyUrlValue;
		// A serial is required only while the license has no serial number, null or empty.
		frmLocalCopy.SerialRequired = ((base.GetLicense().GetSerialNumber() == null) || (base.GetLicense().GetSerialNumber().Length == 0));
		// Registration is applied when the form is already locked or when this rule forces it.
		frmLocalCopy.ApplyRegistrationMode(frmLocalCopy.IsRegisterLocked | ForceRegistrationValue);
		// end set us up

		foreach (CustomField fldCur in CustomFieldList)
		{
			frmLocalCopy.AddCustomField(fldCur.Name, fldCur.DisplayName, fldCur.FieldType);
		}

		// These settings reach the form only for Version20 or newer licenses. Older licenses keep
		// the form defaults.
		if (base.GetLicense().GetLicenseVersion() >= ProtectedLicense.Version20)
		{	// newer license format extras
			frmLocalCopy.IsDetailsVisible = ShowExpiryValue;
			frmLocalCopy.UpperCaseSerial = AllowTrialRestartValue;

			if (ProtectionModeValue != null)
			{
				frmLocalCopy.SerialPattern = ProtectionModeValue;
			}

			frmLocalCopy.ValidationPattern = ActivationCodeValue;
		}

		return frmLocalCopy;
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  Validate
	//  <summary>
	//  Called when the license has determined there
	//  is no valid, cached copy.
	//  </summary>
	//	<remarks>
	//	Without a desktop the serial number decides;
	//	otherwise the activation form is shown.
	//	</remarks>
	//
	public override bool Validate(LicenseContext context, Type type, object instance)
	{
		// With an HTTP context no dialog can be shown. The result then rests only on a serial
		// being present and registration not being forced.
		if (ProtectedLicense.IsHttpContextAvailable() == true)
		{	// no dialog possible here
			if ((base.GetLicense().GetSerialNumber() == null) ||
				(base.GetLicense().GetSerialNumber().Length <= 0) ||
				(ForceRegistrationValue == true))
			{
				base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒶᓞᓜᓝᒻᓎᓐᓒᓜᓝᓎᓛ")));
				return false;
			}
			else
			{
				return true;
			}
		}

		using (LicenseActivationForm frmLocalCopy = CreateDialog())
		{
			// A stored reminder date still in the future lets the product run without the dialog.
			// This applies only when registration is not locked and a serial is already present.
			if ((frmLocalCopy.IsRegisterLocked == false) && (frmLocalCopy.SerialRequired == false))
			{	// still inside a remembered reminder period?
				string	szReminder = base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒻᓎᓖᓒᓗᓍᓎᓛ")];

				try
				{
					// The date is parsed with the invariant culture to match how the Cancel branch
					// writes it. An unparsable value is swallowed and the dialog is shown instead.
					if ((szReminder != null) && (DateTime.Parse(szReminder, CultureInfo.InvariantCulture) > DateTime.UtcNow))
					{
						return true;
					}
				}
				catch
				{
				}
			}

			// A serial that is already present, together with the stored registered flag, skips
			// the dialog entirely.
			if ((frmLocalCopy.SerialRequired == false) && (base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᓎᓍ")] == StringDecoder.DecodeText("ᒽᓛᓞᓎ")))
			{	// already registered
				return true;
			}

			DialogResult	drShowResult = frmLocalCopy.ShowDialog();

			switch (drShowResult)
			{
				case DialogResult.OK:
				{
					// Marks the shared settings as registered when a serial was entered, the store
					// was skipped, or the license is not registry-backed.
					if ((frmLocalCopy.SerialRequired == true) || 
						(frmLocalCopy.SkipLicenseStore == true) || 
						(frmLocalCopy.License.IsRegistryBacked() == false))
					{
						base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᓎᓍ")] = StringDecoder.DecodeText("ᒽᓛᓞᓎ");
					}

					// The shared settings changed, so they must be persisted on every successful
					// OK.
					base.GetLicense().needsPersist = true;

					// A new license file was produced. Its path is recorded and false is returned,
					// so validation fails and the new file is reported in the message.
					if ((frmLocalCopy.SerialRequired == true) || (frmLocalCopy.SkipLicenseStore == true))
					{
						base.GetLicense().SetLicensePath(frmLocalCopy.LicenseFilePath);
						base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒻᓎᓙᓕᓊᓌᓎᓍᒫᓢ"), new object[] { frmLocalCopy.LicenseFilePath }));

						return false;
					}

					// The registry-backed license from the form becomes the parent, and this
					// validation still returns false.
					if (frmLocalCopy.License.IsRegistryBacked() == true)
					{
						base.GetLicense().SetParentLicense(frmLocalCopy.License);
						base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒾᓗᓕᓘᓌᓔᓎᓍ")));

						return false;
					}

					return true;
				}

				case DialogResult.Abort:
				{
					// Abort counts as registered and lets the product run only when registration
					// is not locked. A locked form stores nothing and fails.
					if (frmLocalCopy.IsRegisterLocked == false)
					{
						base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᓎᓍ")] = StringDecoder.DecodeText("ᒽᓛᓞᓎ");
						base.GetLicense().needsPersist = true;
					}

					return (frmLocalCopy.IsRegisterLocked == false);
				}

				case DialogResult.Cancel:
				{	// remind again once the trial days are over
					// The reminder is pushed TrialDays ahead of today: with 7 days, cancelling on
					// the 1st reminds again on the 8th. It is written with the invariant culture,
					// the same as the parse above.
					base.GetLicense().GetSharedSettings()[StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒻᓎᓖᓒᓗᓍᓎᓛ")] = DateTime.Today.AddDays(this.TrialDays).ToString(CultureInfo.InvariantCulture);
					base.GetLicense().needsPersist = true;

					if (frmLocalCopy.IsRegisterLocked == true)
					{
						base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒭᓒᓍᒷᓘᓝᒻᓎᓐᓒᓜᓝᓎᓛ")));
					}

					return (frmLocalCopy.IsRegisterLocked == false);
				}

				// Any other dialog result, such as closing the form another way, fails validation.
				default:
				{
					return false;
				}
			}
		}
	}
	//-----------------------------------------------
	//
	// *********************************************
	//  LoadFromXml
	//  <summary>
	//  Pull the license settings back out again.
	//  </summary>
	//
	public override bool LoadFromXml(XmlNode node)
	{
		// Returns false for a node whose type attribute does not match this rule's name exactly,
		// case-sensitively. A node with no type attribute throws here.
		if (string.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗ"), false, CultureInfo.InvariantCulture) != 0)
		{	// somehow this XmlNode doesn't match
			return false;
		}

		if (node.Attributes[StringDecoder.DecodeText("ᓕᓒᓌᓎᓗᓜᓎᒼᓎᓛᓟᓎᓛᒾᓛᓕ")] != null)
		{
			InfoUrl		= node.Attributes[StringDecoder.DecodeText("ᓕᓒᓌᓎᓗᓜᓎᒼᓎᓛᓟᓎᓛᒾᓛᓕ")].Value;
		}

		// Existing features and fields are cleared first, so loading replaces the lists rather
		// than merging into them.
		Features.Clear();
		
		foreach (XmlNode nodCur in node.SelectNodes(StringDecoder.DecodeText("ᒪᓕᓝᓎᓛᓗᓊᓝᓎ")))
		{
			Features.Add(nodCur.InnerText);
		}
		
		CustomFields.Clear();
		
		foreach (XmlNode nodField in node.SelectNodes(StringDecoder.DecodeText("ᒯᓒᓎᓕᓍ")))
		{
			// Every field needs both a name and a type. The first incomplete field stops the load
			// with false, after earlier fields were already added.
			if (nodField.Attributes[StringDecoder.DecodeText("ᓗᓊᓖᓎ")] == null)
			{
				return false;	// a field without a name!?!?
			}

			if (nodField.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")] == null)
			{
				return false;	// a field without a TYPE
			}

			// The type text is parsed ignoring case. An unknown value throws from Enum.Parse
			// rather than returning false.
			CustomField	ffData = new CustomField(nodField.Attributes[StringDecoder.DecodeText("ᓗᓊᓖᓎ")].Value, null, (CustomFieldType)Enum.Parse(typeof(CustomFieldType), nodField.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, true));

			if (nodField.Attributes[StringDecoder.DecodeText("ᓍᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")] != null)
			{
				ffData.DisplayName = nodField.Attributes[StringDecoder.DecodeText("ᓍᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ")].Value;
			}

			CustomFieldList.AddField(ffData);
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓛᓎᓚᓞᓒᓛᓎᓍᒯᓒᓎᓕᓍᓜ")] != null)
		{
			// Each setting below is assigned through its property, so it goes through the same
			// release and URL normalization as a direct set. Absent attributes keep their current
			// values.
			ProductCode		= node.Attributes[StringDecoder.DecodeText("ᓛᓎᓚᓞᓒᓛᓎᓍᒯᓒᓎᓕᓍᓜ")].Value;
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓏᓘᓕᓕᓘᓠᒾᓙᒾᓛᓕ")] != null)
		{
			BuyUrl			= node.Attributes[StringDecoder.DecodeText("ᓏᓘᓕᓕᓘᓠᒾᓙᒾᓛᓕ")].Value;
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓙᓛᓒᓟᓊᓌᓢᒹᓘᓕᓒᓌᓢᒾᓛᓕ")] != null)
		{
			RegisterUrl		= node.Attributes[StringDecoder.DecodeText("ᓙᓛᓒᓟᓊᓌᓢᒹᓘᓕᓒᓌᓢᒾᓛᓕ")].Value;
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓕᓘᓐᓘᒫᓒᓝᓖᓊᓙᒻᓎᓜᓘᓞᓛᓌᓎ")] != null)
		{
			ImageUrl		= node.Attributes[StringDecoder.DecodeText("ᓕᓘᓐᓘᒫᓒᓝᓖᓊᓙᒻᓎᓜᓘᓞᓛᓌᓎ")].Value;
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓒᓜᒶᓊᓗᓍᓊᓝᓘᓛᓢ")] != null)
		{
			ForceRegistration	= XmlConvert.ToBoolean(node.Attributes[StringDecoder.DecodeText("ᓒᓜᒶᓊᓗᓍᓊᓝᓘᓛᓢ")].Value);
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓜᓑᓘᓠᒭᓎᓝᓊᓒᓕᓜ")] != null)
		{
			ShowExpiry		= XmlConvert.ToBoolean(node.Attributes[StringDecoder.DecodeText("ᓜᓑᓘᓠᒭᓎᓝᓊᓒᓕᓜ")].Value);
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒲᓜᒪᓕᓕᒬᓊᓙᓜ")] != null)
		{
			AllowTrialRestart	= XmlConvert.ToBoolean(node.Attributes[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒲᓜᒪᓕᓕᒬᓊᓙᓜ")].Value);
		}
		
		if (node.Attributes[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒶᓊᓜᓔ")] != null)
		{
			ProtectionMode	= node.Attributes[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒶᓊᓜᓔ")].Value;
		}

		if (node.Attributes[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒻᓎᓐᓎᓡ")] != null)
		{
			ActivationCode	= node.Attributes[StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒻᓎᓐᓎᓡ")].Value;
		}

		if (node.Attributes[StringDecoder.DecodeText("ᓛᓎᓖᓒᓗᓍᓎᓛᒹᓎᓛᓒᓘᓍ")] != null)
		{
			// XmlConvert throws on text that is not a valid integer.
			TrialDays	= XmlConvert.ToInt32(node.Attributes[StringDecoder.DecodeText("ᓛᓎᓖᓒᓗᓍᓎᓛᒹᓎᓛᓒᓘᓍ")].Value);
		}

		return true;
	}

	//
	// *************************************************************
	//	<summary>
	//  Save back out, used to edit XML data at design time
	//  </summary>
	// *************************************************************
	//
	override public XmlNode SaveToXml(XmlNode parent)
	{
		// Writes one element with a type attribute, so LoadFromXml can recognise it later. Empty
		// or default values are left out to keep the XML short.
		XmlNode			mainNode	= parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
		XmlAttribute	attrib		= parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));

		attrib.Value = StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓛᓊᓝᓒᓘᓗ");
		mainNode.Attributes.Append(attrib);

		attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓛᓎᓚᓞᓒᓛᓎᓍᒯᓒᓎᓕᓍᓜ"));
		attrib.Value = ProductCode;
		mainNode.Attributes.Append(attrib);

		if ((InfoUrlValue != null) && (InfoUrlValue.Length > 0))
		{
			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓕᓒᓌᓎᓗᓜᓎᒼᓎᓛᓟᓎᓛᒾᓛᓕ"));
			attrib.Value = InfoUrl;
			mainNode.Attributes.Append(attrib);
		}

		if ((BuyUrlValue != null) && (BuyUrlValue.Length > 0))
		{
			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓏᓘᓕᓕᓘᓠᒾᓙᒾᓛᓕ"));
			attrib.Value = BuyUrlValue;
			mainNode.Attributes.Append(attrib);
		}

		if ((RegisterUrlValue != null) && (RegisterUrlValue.Length > 0))
		{
			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓙᓛᓒᓟᓊᓌᓢᒹᓘᓕᓒᓌᓢᒾᓛᓕ"));
			attrib.Value = RegisterUrlValue;
			mainNode.Attributes.Append(attrib);
		}
		
		if ((ImageUrlValue != null) && (ImageUrlValue.Length > 0))
		{
			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓕᓘᓐᓘᒫᓒᓝᓖᓊᓙᒻᓎᓜᓘᓞᓛᓌᓎ"));
			attrib.Value = ImageUrlValue;
			mainNode.Attributes.Append(attrib);
		}

		XmlNode		nodTmp;

		
		foreach (string fltCur in FeatureList)
		{
			nodTmp = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒪᓕᓝᓎᓛᓗᓊᓝᓎ"));
			nodTmp.InnerText = fltCur;
			mainNode.AppendChild(nodTmp);
		}


		foreach (CustomField fnfCur in CustomFieldList)
		{
			if ((fnfCur.Name == null) || (fnfCur.Name.Length == 0))
			{	// a field must have a name
				// A nameless field could not be read back, since LoadFromXml rejects it, so saving
				// stops with an exception.
				throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒬᓞᓜᓝᓘᓖᒯᓒᓎᓕᓍᒿᓊᓕᓒᓍᒷᓊᓖᓎ"));
			}

			nodTmp = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒯᓒᓎᓕᓍ"));

			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓗᓊᓖᓎ"));
			attrib.Value = fnfCur.Name;
			nodTmp.Attributes.Append(attrib);

			if ((fnfCur.DisplayName != null) && (fnfCur.DisplayName.Length > 0))
			{
				attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓍᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"));
				attrib.Value = fnfCur.DisplayName;
				nodTmp.Attributes.Append(attrib);
			}

			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
			attrib.Value = fnfCur.FieldType.ToString(CultureInfo.InvariantCulture);
			nodTmp.Attributes.Append(attrib);

			mainNode.AppendChild(nodTmp);
		}

		// False is the default on load, so it is written only when true.
		if (ForceRegistrationValue == true)
		{
			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓒᓜᒶᓊᓗᓍᓊᓝᓘᓛᓢ"));
			attrib.Value = XmlConvert.ToString(this.ForceRegistration);
			mainNode.Attributes.Append(attrib);
		}

		if (TrialDaysValue != 7)
		{	// to conserve space, this value has a default
			attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓛᓎᓖᓒᓗᓍᓎᓛᒹᓎᓛᓒᓘᓍ"));
			attrib.Value = XmlConvert.ToString(this.TrialDays);
			mainNode.Attributes.Append(attrib);
		}

		
		// Version20 extras are written when no license is attached, which is the design-time
		// editing case, or when the license is new enough to read them.
		if ((base.GetLicense() == null) || (base.GetLicense().GetLicenseVersion() >= ProtectedLicense.Version20))
		{	// newer license format extras
			if (ShowExpiryValue == true)
			{
				attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓜᓑᓘᓠᒭᓎᓝᓊᓒᓕᓜ"));
				attrib.Value = XmlConvert.ToString(this.ShowExpiry);
				mainNode.Attributes.Append(attrib);
			}

			if (AllowTrialRestartValue == true)
			{
				attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒲᓜᒪᓕᓕᒬᓊᓙᓜ"));
				attrib.Value = XmlConvert.ToString(this.AllowTrialRestart);
				mainNode.Attributes.Append(attrib);
			}
			
			if ((ActivationCodeValue != null) && (ActivationCodeValue.Length > 0))
			{
				attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒻᓎᓐᓎᓡ"));
				attrib.Value = this.ActivationCode;
				mainNode.Attributes.Append(attrib);
			}

			// The mode is omitted when it is null, empty or equal to one specific value.
			if ((ProtectionModeValue != StringDecoder.DecodeText("ᒓ")) && (ProtectionModeValue != null) && (ProtectionModeValue.Length > 0))
			{
				attrib = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓜᓎᓛᓒᓊᓕᒷᓞᓖᓋᓎᓛᒶᓊᓜᓔ"));
				attrib.Value = this.ProtectionMode;
				mainNode.Attributes.Append(attrib);
			}
		}

		parent.AppendChild(mainNode);
		
		return mainNode;
	}

	//
	// *************************************************************
	//	<summary>
	//  Show some details
	//  </summary>
	// *************************************************************
	//
	public override string GetDetailsDescription()
	{
		// Formatted with the invariant culture. InfoUrl may be null, which formats as empty.
		return string.Format(CultureInfo.InvariantCulture, StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒉᓕᓒᓌᓎᓗᓜᓎᒉᓠᓒᓝᓑᒉᓤᒙᓦᒗ"), InfoUrl);
	}
	//-----------------------------------------------

}
