// Stands in for Microsoft.Office.Interop.Word (Word automation): a document opened from a file gives its
// text, paragraphs ending in "\r" as Word gives them (.docx read from its XML, any other file as plain
// text). Nothing is shown or saved.
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace Microsoft.Office.Interop.Word
{
	public enum WdSaveOptions { wdDoNotSaveChanges = 0 }

	public class ApplicationClass
	{
		public readonly Documents Documents = new Documents();

		public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
		{
		}
	}

	public class Documents
	{
		public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles, ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument, ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible, ref object openAndRepair, ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform)
		{
			string path = fileName.ToString();
			if (!path.EndsWith(".docx", System.StringComparison.OrdinalIgnoreCase))
				return new Document(File.ReadAllText(path));
			StringBuilder text = new StringBuilder();
			using (ZipArchive archive = ZipFile.OpenRead(path))
			using (Stream stream = archive.GetEntry("word/document.xml").Open())
			using (XmlReader reader = XmlReader.Create(stream))
				while (reader.Read())
					if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "t")
						text.Append(reader.ReadElementContentAsString());
					else if (reader.NodeType == XmlNodeType.EndElement && reader.LocalName == "p")
						text.Append('\r');
			return new Document(text.ToString());
		}
	}

	public interface _Document
	{
		void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument);
	}

	public class Document : _Document
	{
		public readonly Range Content;

		internal Document(string text)
		{
			Content = new Range { Text = text };
		}

		public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
		{
		}
	}

	public class Range
	{
		public string Text;
	}
}
