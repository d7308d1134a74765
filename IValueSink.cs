using System;
using System.Collections.Specialized;
using System.Xml;

/// <summary>
/// Named values kept with a licence, read from and written to its XML as one element of add
/// entries.
/// </summary>
[Serializable]
internal class IValueSink : NameValueCollection
{
	public IValueSink()
	{
	}

	/// <summary>
	/// A missing element reads as no values.
	/// </summary>
	public bool LoadFromXml(XmlNode node)
	{
		if (node == null)
		{
			return false;
		}
		foreach (XmlNode entry in node.SelectNodes(StringDecoder.DecodeText("ᓊᓍᓍ")))
		{
			XmlAttribute value = entry.Attributes[StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ")];
			Add(entry.Attributes[StringDecoder.DecodeText("ᓔᓎᓢ")].Value, value == null ? null : value.Value);
		}
		return true;
	}

	public XmlNode WriteXml(XmlNode parent)
	{
		XmlNode values = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᒿᓊᓕᓞᓎᓜ"));
		foreach (string name in AllKeys)
		{
			string[] entries = GetValues(name);
			foreach (string value in entries == null ? new string[1] : entries)
			{
				XmlElement entry = parent.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᓊᓍᓍ"));
				entry.SetAttribute(StringDecoder.DecodeText("ᓔᓎᓢ"), name);
				if (value != null)
				{
					entry.SetAttribute(StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ"), value);
				}
				values.AppendChild(entry);
			}
		}
		parent.AppendChild(values);
		return values;
	}

	public void MakeReadOnly()
	{
		IsReadOnly = true;
	}

	/// <summary>
	/// The values as XML text, the form in which they are sent with a registration.
	/// </summary>
	public string c()
	{
		XmlDocument document = new XmlDocument();
		document.AppendChild(document.CreateElement(StringDecoder.DecodeText("ᒭᓞᓖᓖᓢ")));
		WriteXml(document.DocumentElement);
		return document.DocumentElement.InnerXml;
	}
}
