/*
 * A "licensed-app" license constraint with no settings always validates; LoadFromXml only checks
 * the type attribute and SaveToXml writes only that attribute.
 */
using System;
using System.ComponentModel;


internal class UnlimitedLicense : LicenseLimit {
	public override string Description {
		get {
			return LocalizationManager.Instance.TranslateText("sdt.constraint.licensedapp.desc");
		}
	}
	public override string Name {
		get {
			return "licensed-app";
		}
	}
	/// <summary>
	/// Ignores context, type and instance and never appends a message to the parent license.
	/// </summary>
	public override bool Validate(LicenseContext context, Type type, object instance) {

		return true;
	}
	public override bool LoadFromXml(System.Xml.XmlNode node) {
		// Any other type returns false; the instance holds no state to change.
		if (String.Compare(node.Attributes["type"].Value, "licensed-app", false, System.Globalization.CultureInfo.InvariantCulture) != 0) {
			return false;
		}

		return true;
	}

	public override System.Xml.XmlNode SaveToXml(System.Xml.XmlNode parent) {
		System.Xml.XmlNode e = parent.OwnerDocument.CreateElement("constraint");

		System.Xml.XmlAttribute a = parent.OwnerDocument.CreateAttribute("type");
		a.Value = "licensed-app";
		e.Attributes.Append(a);

		parent.AppendChild(e);
		return e;
	}
}
