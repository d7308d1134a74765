using System;
using System.Collections.Specialized;			// for NVC
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

using Elrora.Licensing;

/// <summary>
/// Rule that passes only at run time, so components under it cannot be licensed at design time.
/// </summary>
class RuntimeLicense
	: LicenseLimit
{
	public override string Description 
	{
		get { return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒻᒽᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"));	}
	}


	public override string Name 
	{	// can not localize
		get { return StringDecoder.DecodeText("ᒻᓞᓗᒖᒽᓒᓖᓎ");						}
	}


	public override bool Validate(LicenseContext context, Type type, object instance)
	{
		// Any other usage mode, such as the designer, fails and adds a message.
		if (context.UsageMode == LicenseUsageMode.Runtime)
		{	// this is okay
			return true;
		}

		this.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒻᓞᓗᓝᓒᓖᓎᒸᓗᓕᓢ")));
		return false;
	}


	public override bool LoadFromXml(XmlNode node)
	{
		// Only the type attribute is checked because the rule has no other settings. A node
		// without it throws.
		if (string.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, StringDecoder.DecodeText("ᒻᓞᓗᓝᓒᓖᓎ"), false, CultureInfo.InvariantCulture) != 0)
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// Writes only the type attribute, the minimum LoadFromXml needs to accept the node.
	/// </summary>
	public override XmlNode SaveToXml(XmlNode parent)
	{
		XmlNode			mainNode	= parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
		XmlAttribute	attrib		= parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));

		attrib.Value = StringDecoder.DecodeText("ᒻᓞᓗᓝᓒᓖᓎ");
		mainNode.Attributes.Append(attrib);

		parent.AppendChild(mainNode);

		return mainNode;
	}


	public RuntimeLicense()
	{
	}

}
