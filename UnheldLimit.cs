using System;
using System.ComponentModel;
using System.Xml;

/// <summary>
/// Base of the limit types a licence can name but whose rule this program does not hold: each
/// reads and writes its element and refuses validation.
/// </summary>
internal abstract class UnheldLimit : LicenseLimit
{
	private string typeName;

	protected UnheldLimit(string typeName)
	{
		this.typeName = typeName;
	}

	public override string Description
	{
		get { return typeName; }
	}

	public override string Name
	{
		get { return typeName; }
	}

	public override bool Validate(LicenseContext context, Type type, object instance)
	{
		GetLicense().AppendValidationMessage(LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒵᓒᓖᓒᓝᒭᓘᓎᓜᒷᓘᓝᒮᓡᓒᓜᓝ"), typeName));
		return false;
	}

	public override bool LoadFromXml(XmlNode node)
	{
		return HasAttributeValue(node, typeName);
	}

	public override XmlNode SaveToXml(XmlNode parent)
	{
		return AppendElement(parent, typeName);
	}
}
