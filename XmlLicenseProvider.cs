/*
 * A license limit that passes only at design time and fails in every other usage mode, adding a
 * translated message to the license when it fails. It accepts an XML node only when the node's
 * type attribute matches a fixed encoded value, and it saves a child element carrying that same
 * value.
 */
using System; 
using System.Globalization;

internal class XmlLicenseProvider : LicenseLimit 
{
        public override string Description 
        {
                get
                {
                        return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒶᒭᒽᒵᓈᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ")); 
                }
        } 
 
        public override string Name
        { 
                get
                {
                        return StringDecoder.DecodeText("ᒭᓎᓜᓒᓐᓗᒖᒽᓒᓖᓎ");
                } 
        }
 
        public override bool Validate(System.ComponentModel.LicenseContext context, Type type, object instance) 
        {
                // Design-time use passes without adding a message.
                if (context.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime) return true; 

                // Any other usage mode records a message on the license returned by GetLicense,
                // then reports failure.
                this.GetLicense().AppendValidationMessage(LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText("ᒮᓈᒭᓎᓜᓒᓐᓗᓝᓒᓖᓎᒸᓗᓕᓢ")));

                return false;
        } 
 
        public override bool LoadFromXml(System.Xml.XmlNode node)
        { 
                // The match is case-sensitive and culture-invariant.
                if (string.Compare(node.Attributes[StringDecoder.DecodeText("ᓝᓢᓙᓎ")].Value, StringDecoder.DecodeText("ᒭᓎᓜᓒᓐᓗᓝᓒᓖᓎ"), false, CultureInfo.InvariantCulture) != 0) 
                {
                        return false;
                }
                return true;
        } 

        public override System.Xml.XmlNode SaveToXml(System.Xml.XmlNode parent) 
        { 
                System.Xml.XmlNode node = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒵᓒᓖᓒᓝ"));
                System.Xml.XmlAttribute name = parent.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ")); 
                // This is the same value LoadFromXml checks, so a saved node loads back as this
                // limit.
                name.Value = StringDecoder.DecodeText("ᒭᓎᓜᓒᓐᓗᓝᓒᓖᓎ");
                node.Attributes.Append(name);
                parent.AppendChild(node);
                return node; 
        }
}
