/*
 * A "restrict" license constraint with two switches. IsAllowed is checked when ProtectedLicense
 * reports an HTTP context, and IsRequired when it does not. Validate fails, appending a localized
 * message to the parent license, when the context is present and IsAllowed is false, or absent and
 * IsRequired is true. Both switches load from XML attributes and SaveToXml writes them back.
 */
using System;
using System.ComponentModel;


internal class FlagLicense : LicenseLimit {
	/// <summary>
	/// Defaults true and false let a fresh instance pass in both cases.
	/// </summary>
	internal bool IsAllowed = true;

	internal bool IsRequired = false;

	public FlagLicense() {

	}

	public FlagLicense(bool allowed, bool required) {
		IsAllowed = allowed;
		IsRequired = required;
	}

	[System.Runtime.CompilerServices.SpecialName()]
	public new bool GetLicense() {
		return IsAllowed;
	}
	[System.Runtime.CompilerServices.SpecialName()]
	public void Allowed(bool value) {
		ReleaseLicense();

		IsAllowed = value;
	}

	[System.Runtime.CompilerServices.SpecialName()]
	public bool Required() {
		return IsRequired;
	}

	[System.Runtime.CompilerServices.SpecialName()]
	public void Required(bool value) {
		ReleaseLicense();
		IsRequired = value;
	}
	public override string Description {
		get {
			return LocalizationManager.Instance.TranslateText("sdt.constraint.restrict.desc");
		}
	}
	public override string Name {
		get {
			return "restrict";
		}
	}
	public override bool Validate(LicenseContext context, Type type, object instance) {
		// Example: allowed false, required true fails with the nodesigntime message when a context
		// exists and with nobuildtime otherwise.
		if (ProtectedLicense.IsHttpContextAvailable()) {
			if (!IsAllowed) {
				base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString("sdt.error.restrict.nodesigntime"));
				return false;
			}
		} else {
			if (IsRequired) {
				base.GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString("sdt.error.restrict.nobuildtime"));
				return false;
			}
		}

		// everything checks out
		return true;
	}
	public override bool LoadFromXml(System.Xml.XmlNode node) {
		if (String.Compare(node.Attributes["type"].Value, "restrict", false, System.Globalization.CultureInfo.InvariantCulture) != 0) {
			return false;
		}

		if (node.Attributes["allow-designtime"] != null) {
			// XmlConvert.ToBoolean takes "true", "false", "1" or "0" and throws FormatException on
			// anything else.
			IsAllowed = System.Xml.XmlConvert.ToBoolean(node.Attributes["allow-designtime"].Value);
		}

		if (node.Attributes["require-buildtime"] != null) {
			IsRequired = System.Xml.XmlConvert.ToBoolean(node.Attributes["require-buildtime"].Value);
		}

		return true;
	}

	public override System.Xml.XmlNode SaveToXml(System.Xml.XmlNode parent) {
		System.Xml.XmlNode e = parent.OwnerDocument.CreateElement("constraint");

		System.Xml.XmlAttribute a = parent.OwnerDocument.CreateAttribute("type");
		a.Value = "restrict";
		e.Attributes.Append(a);

		// At most one switch is written: allow-designtime when IsAllowed is false, else
		// require-buildtime when IsRequired is true. With defaults neither appears, and
		// LoadFromXml then keeps the defaults.
		if (!IsAllowed) {
			a = parent.OwnerDocument.CreateAttribute("allow-designtime");
			a.Value = System.Xml.XmlConvert.ToString(GetLicense());
			e.Attributes.Append(a);
		} else if (IsRequired) {
			a = parent.OwnerDocument.CreateAttribute("require-buildtime");
			a.Value = System.Xml.XmlConvert.ToString(Required());
			e.Attributes.Append(a);
		}

		parent.AppendChild(e);
		return e;
	}
	public override string GetDetailsDescription() {
		// Both flags are passed as format arguments, in that order.
		return LocalizationManager.Instance.FormatString("DetailsSDTConstraintRestrict", new object[] { IsAllowed, IsRequired });
	}
}
