using System;
using System.IO;
using System.Xml;

/// <summary>
/// A licence file: the licences it holds and the file's own values, read from and saved to its
/// path.
/// </summary>
internal class FileDownloader : ICollectionValidation
{
	internal string FileName = null;
	internal IValueSink Values = new IValueSink();
	internal LicenseEncoder serialRecord = null;

	public FileDownloader()
	{
	}

	/// <summary>
	/// A file that does not exist yet gives an empty container that saves to the path.
	/// </summary>
	public FileDownloader(string path)
	{
		FileName = path;
		if (File.Exists(path))
		{
			Load(File.ReadAllText(path));
		}
	}

	/// <summary>
	/// The file's text.
	/// </summary>
	public string Key
	{
		get { return SaveToString(); }
	}

	public LicenseEncoder SerialRecord
	{
		get
		{
			if (serialRecord == null)
			{
				serialRecord = LicenseEncoder.Create(null, null);
			}
			return serialRecord;
		}
	}

	public IValueSink b()
	{
		return Values;
	}

	public bool CanParent(ProtectedLicense license)
	{
		return List.Contains(license);
	}

	public ProtectedLicense GetLicenseAt(int index)
	{
		return List[index] as ProtectedLicense;
	}

	/// <summary>
	/// Replaces the licence in a slot; the slot just past the last one adds it.
	/// </summary>
	public void g(int index, ProtectedLicense license)
	{
		license.SetLicenseStorage(this);
		if (index == Count)
		{
			List.Add(license);
		}
		else
		{
			List[index] = license;
		}
	}

	public int IndexOfSerial(string serial)
	{
		for (int index = 0; index < Count; index++)
		{
			if (GetLicenseAt(index).GetSerialNumber() == serial)
			{
				return index;
			}
		}
		return -1;
	}

	public string GetSavePath()
	{
		return FileName;
	}

	public void SetLicenseLocation(string path)
	{
		FileName = path;
	}

	/// <summary>
	/// A file that can't be saved in place: its copy goes to the shared folder.
	/// </summary>
	public bool IsShared()
	{
		return FileName == null || (File.Exists(FileName) && (File.GetAttributes(FileName) & FileAttributes.ReadOnly) != 0);
	}

	public object Clone()
	{
		FileDownloader copy = new FileDownloader();
		copy.FileName = FileName;
		copy.Load(SaveToString());
		return copy;
	}

	public void Load(string xml)
	{
		XmlDocument document = new XmlDocument();
		document.XmlResolver = null;
		document.LoadXml(xml);
		Clear();
		Values.Clear();
		Values.LoadFromXml(document.DocumentElement[StringDecoder.DecodeText("ᒿᓊᓕᓞᓎᓜ")]);
		foreach (XmlNode node in document.DocumentElement.SelectNodes(StringDecoder.DecodeText("ᒵᓒᓌᓎᓗᓜᓎ")))
		{
			ProtectedLicense license = new ProtectedLicense();
			license.SetLicenseStorage(this);
			if (!license.ReadXml(node))
			{
				throw new LicenseException(StringDecoder.DecodeText("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒵᓒᓌᓎᓗᓜᓎ"));
			}
			List.Add(license);
		}
	}

	public void Save(bool overwrite)
	{
		SaveAs(FileName, overwrite);
	}

	public void SaveAs(string path, bool overwrite)
	{
		using (StreamWriter writer = new StreamWriter(new FileStream(path, overwrite ? FileMode.Create : FileMode.CreateNew)))
		{
			writer.Write(SaveToString());
		}
		FileName = path;
	}

	internal string SaveToString()
	{
		XmlDocument document = new XmlDocument();
		document.AppendChild(document.CreateElement("Licenses"));
		Values.WriteXml(document.DocumentElement);
		foreach (ProtectedLicense license in this)
		{
			license.WriteXml(document.DocumentElement);
		}
		return document.OuterXml;
	}
}
