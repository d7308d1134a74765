using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using Xunit;

// Texts are compared with Assert.True, so that a failure prints no decoded text.
#pragma warning disable xUnit2009

namespace BRALERIX.Tests
{
	public class DataSheetTests
	{
		/// <summary>
		/// Writes a workbook (.xlsx) whose second sheet holds the rows given, each a row's cells from column A
		/// ("" for an empty cell); the first sheet is empty.
		/// </summary>
		static void WriteWorkbook(string file, params string[][] rows)
		{
			const string main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main", relations = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
			StringBuilder data = new StringBuilder();
			for (int r = 0; r < rows.Length; r++)
				data.Append("<row r=\"" + (r + 1) + "\">" + string.Concat(rows[r].Select((text, c) => text == "" ? "" : "<c r=\"" + (char)('A' + c) + (r + 1)
					+ "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(text) + "</t></is></c>")) + "</row>");
			using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
			{
				string[,] parts =
				{
					{ "xl/workbook.xml", "<workbook xmlns=\"" + main + "\" xmlns:r=\"" + relations + "\"><sheets><sheet name=\"Guide\" sheetId=\"1\" r:id=\"rId1\"/>"
						+ "<sheet name=\"Data\" sheetId=\"2\" r:id=\"rId2\"/></sheets></workbook>" },
					{ "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">"
						+ "<Relationship Id=\"rId1\" Type=\"" + relations + "/worksheet\" Target=\"worksheets/sheet1.xml\"/>"
						+ "<Relationship Id=\"rId2\" Type=\"" + relations + "/worksheet\" Target=\"worksheets/sheet2.xml\"/></Relationships>" },
					{ "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"" + main + "\"><sheetData/></worksheet>" },
					{ "xl/worksheets/sheet2.xml", "<worksheet xmlns=\"" + main + "\"><sheetData>" + data + "</sheetData></worksheet>" },
				};
				for (int i = 0; i < parts.GetLength(0); i++)
					using (StreamWriter writer = new StreamWriter(zip.CreateEntry(parts[i, 0]).Open()))
						writer.Write(parts[i, 1]);
			}
		}

		[Fact]
		public void ASpokenSheetIsOpenedAndARowAndAColumnSayTheirCell()
		{
			string folder = new ExcelReportProcessor().folderPath, file = folder + "Zorbsheet.xls";
			string answer = StringDecoder.DecodeText("ᒥᒮᓕᓎᓖᓎᓗᓝᒧ") + " for " + StringDecoder.DecodeText("ᒥᒻᓎᓌᓘᓛᓍᒧ");
			Directory.CreateDirectory(folder);
			File.Delete(file);
			WriteWorkbook(file, new[] { "", "Zorbcolone", "Zorbcoltwo" }, new[] { "", answer, answer }, new string[0],
				new[] { "Zorbrowone", "17", "" }, new[] { "Zorbrowtwo", "23", "31" });
			FormMainBRALERIX.WriteOption("IsKioskMode", true);
			try
			{
				MainWindowTests.Run((form, spoken) =>
				{
					form.PrimaryRecoContext.EmulateRecognition("Zorby");
					form.PrimaryRecoContext.EmulateRecognition(StringDecoder.DecodeText("ᒵᓘᓊᓍ") + " Zorbsheet");
					form.PrimaryRecoContext.EmulateRecognition("Zorbrowtwo");
					form.PrimaryRecoContext.EmulateRecognition("Zorbcolone");
					Assert.True(form.LastCommandHeard == "23 for Zorbrowtwo");
					Assert.True(spoken.ToString().Contains(form.LastCommandHeard));

					form.PrimaryRecoContext.EmulateRecognition("Zorbrowone");
					form.PrimaryRecoContext.EmulateRecognition("Zorbcoltwo");
					Assert.True(form.LastCommandHeard == StringDecoder.DecodeText("ᒑᓗᓘᒉᓒᓗᓏᓘᓛᓖᓊᓝᓒᓘᓗᒉᓕᓒᓜᓝᓎᓍᒒ") + " for Zorbrowone");
					Assert.True(spoken.ToString().Contains(form.NormalizeText(form.LastCommandHeard)));
				});
			}
			finally
			{
				FormMainBRALERIX.WriteOption("IsKioskMode", false);
				FormMainBRALERIX.IsKioskMode = false;
				File.Delete(file);
			}
		}
	}
}
