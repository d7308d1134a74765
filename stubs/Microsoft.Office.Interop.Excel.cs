// Stands in for Microsoft.Office.Interop.Excel (Excel automation): workbooks opened from .xls/.xlsx files
// are read into their sheets' cells, a new workbook starts with one empty sheet, and a web query fills
// its sheet with the rows and cells of the tables of the page it downloads. Nothing is shown or saved.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlCalculationState { xlDone = 0 }
	public enum XlDirection { xlToLeft = -4159, xlUp = -4162 }
	public enum XlReferenceStyle { xlA1 = 1 }
	public enum XlWebSelectionType { xlEntirePage = 1 }
	public enum XlWebFormatting { xlWebFormattingNone = 3 }

	public interface _Application
	{
		string Name { get; }
	}

	public class ApplicationClass : _Application
	{
		public bool Visible;
		public readonly Workbooks Workbooks;

		public ApplicationClass()
		{
			Workbooks = new Workbooks(this);
		}

		public string Name { get { return "Microsoft Excel"; } }
		public object Parent { get { return this; } }
		public XlCalculationState CalculationState { get { return XlCalculationState.xlDone; } }

		public void Quit()
		{
			Workbooks.Close();
		}
	}

	public class Workbooks
	{
		readonly ApplicationClass application;
		readonly List<Workbook> open = new List<Workbook>();

		internal Workbooks(ApplicationClass application)
		{
			this.application = application;
		}

		public Workbook Add(object template)
		{
			Workbook workbook = new Workbook(application, "Book" + (open.Count + 1));
			workbook.Sheets.Add(new Worksheet(application, "Sheet1"));
			open.Add(workbook);
			return workbook;
		}

		/// <summary>Reads every sheet of the file; the other arguments (read-only and so on) change nothing here.</summary>
		public Workbook Open(string filename, params object[] options)
		{
			Workbook workbook = new Workbook(application, Path.GetFileName(filename));
			using (Stream stream = File.OpenRead(filename))
			using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
			{
				do
				{
					Worksheet sheet = new Worksheet(application, reader.Name);
					for (int row = 1; reader.Read(); row++)
						for (int column = 0; column < reader.FieldCount; column++)
							sheet.SetValue(row, column + 1, reader.GetValue(column));
					workbook.Sheets.Add(sheet);
				} while (reader.NextResult());
			}
			open.Add(workbook);
			return workbook;
		}

		public void Close()
		{
			open.Clear();
		}
	}

	public class Workbook
	{
		public readonly Sheets Sheets = new Sheets();
		public readonly string Name;
		public readonly ApplicationClass Application;

		internal Workbook(ApplicationClass application, string name)
		{
			Application = application;
			Name = name;
		}

		public void RefreshAll()
		{
			foreach (Worksheet sheet in Sheets.List)
				for (int i = 1; i <= sheet.QueryTables.Count; i++)
					sheet.QueryTables.Item(i).Refresh(null);
		}

		public void Close(object saveChanges, object filename, object routeWorkbook)
		{
		}
	}

	public class Sheets
	{
		internal readonly List<Worksheet> List = new List<Worksheet>();

		public int Count { get { return List.Count; } }

		/// <summary>Sheets are numbered from 1.</summary>
		public object this[object index] { get { return List[Convert.ToInt32(index) - 1]; } }

		internal void Add(Worksheet sheet)
		{
			List.Add(sheet);
		}
	}

	public interface _Worksheet
	{
		ApplicationClass Application { get; }
	}

	/// <summary>A sheet's cells, rows and columns numbered from 1.</summary>
	public class Worksheet : _Worksheet
	{
		readonly Dictionary<long, object> cells = new Dictionary<long, object>();
		internal int LastRow, LastColumn;
		public readonly string Name;
		public readonly QueryTables QueryTables;

		internal Worksheet(ApplicationClass application, string name)
		{
			Application = application;
			Name = name;
			QueryTables = new QueryTables(this);
		}

		public ApplicationClass Application { get; private set; }

		internal object GetValue(int row, int column)
		{
			object value;
			return cells.TryGetValue(((long)row << 20) + column, out value) ? value : null;
		}

		internal void SetValue(int row, int column, object value)
		{
			long key = ((long)row << 20) + column;
			if (value == null || value is DBNull || value as string == "")
			{
				cells.Remove(key);
				return;
			}
			cells[key] = value;
			LastRow = Math.Max(LastRow, row);
			LastColumn = Math.Max(LastColumn, column);
		}

		public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384); } }

		/// <summary>From A1 to the last row and column that hold a value.</summary>
		public Range UsedRange { get { return new Range(this, 1, 1, Math.Max(LastRow, 1), Math.Max(LastColumn, 1)); } }

		/// <summary>A cell ("B3", "$B$3") or the block between two cells.</summary>
		public Range get_Range(object cell1, object cell2)
		{
			int[] first = ParseCell(cell1.ToString());
			int[] last = cell2 is string ? ParseCell((string)cell2) : first;
			return new Range(this, Math.Min(first[0], last[0]), Math.Min(first[1], last[1]), Math.Max(first[0], last[0]), Math.Max(first[1], last[1]));
		}

		internal static int[] ParseCell(string address)
		{
			Match match = Regex.Match(address.Replace("$", ""), "^([A-Za-z]+)([0-9]+)$");
			if (!match.Success)
				throw new ArgumentException("Not a cell address: " + address);
			int column = 0;
			foreach (char letter in match.Groups[1].Value.ToUpperInvariant())
				column = column * 26 + letter - 'A' + 1;
			return new int[] { int.Parse(match.Groups[2].Value), column };
		}

		internal static string ColumnName(int column)
		{
			string name = "";
			for (; column > 0; column = (column - 1) / 26)
				name = (char)('A' + (column - 1) % 26) + name;
			return name;
		}
	}

	/// <summary>A block of cells of one sheet.</summary>
	public class Range
	{
		readonly Worksheet sheet;
		internal readonly int top, left, bottom, right;
		int count;

		internal Range(Worksheet sheet, int top, int left, int bottom, int right)
		{
			this.sheet = sheet;
			this.top = top;
			this.left = left;
			this.bottom = bottom;
			this.right = right;
			count = (bottom - top + 1) * (right - left + 1);
		}

		public Range Cells { get { return this; } }
		public Range Rows { get { return new Range(sheet, top, left, bottom, right) { count = bottom - top + 1 }; } }
		public Range Columns { get { return new Range(sheet, top, left, bottom, right) { count = right - left + 1 }; } }
		public int Count { get { return count; } }

		/// <summary>The cell at row and column, counted from this block's first cell.</summary>
		public object this[object row, object column]
		{
			get
			{
				int r = top + Convert.ToInt32(row) - 1, c = left + Convert.ToInt32(column) - 1;
				return new Range(sheet, r, c, r, c);
			}
		}

		/// <summary>One cell's value, or for a block its values in an array numbered from 1 (null where empty).</summary>
		public object get_Value(object valueType)
		{
			if (top == bottom && left == right)
				return sheet.GetValue(top, left);
			object[,] values = (object[,])Array.CreateInstance(typeof(object), new int[] { bottom - top + 1, right - left + 1 }, new int[] { 1, 1 });
			for (int r = top; r <= bottom; r++)
				for (int c = left; c <= right; c++)
					values[r - top + 1, c - left + 1] = sheet.GetValue(r, c);
			return values;
		}

		/// <summary>The first cell as shown: its value as text, "" when empty.</summary>
		public object Text { get { return Convert.ToString(sheet.GetValue(top, left)); } }

		/// <summary>
		/// Like Ctrl+arrow: from the first cell to the edge of the filled block it is in, or to the next
		/// filled cell past empty ones, or to the sheet's edge.
		/// </summary>
		public Range get_End(XlDirection direction)
		{
			int dr = direction == XlDirection.xlUp ? -1 : 0, dc = direction == XlDirection.xlToLeft ? -1 : 0;
			int r = top, c = left;
			bool filled = sheet.GetValue(r, c) != null && sheet.GetValue(r + dr, c + dc) != null;
			while (r + dr >= 1 && c + dc >= 1)
			{
				bool next = sheet.GetValue(r + dr, c + dc) != null;
				if (filled && !next)
					break;
				r += dr;
				c += dc;
				if (!filled && next)
					break;
			}
			return new Range(sheet, r, c, r, c);
		}

		public string get_Address(object rowAbsolute, object columnAbsolute, XlReferenceStyle style, object external, object relativeTo)
		{
			string first = "$" + Worksheet.ColumnName(left) + "$" + top;
			return top == bottom && left == right ? first : first + ":$" + Worksheet.ColumnName(right) + "$" + bottom;
		}
	}

	public class QueryTables
	{
		readonly Worksheet sheet;
		readonly List<QueryTable> tables = new List<QueryTable>();

		internal QueryTables(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		public int Count { get { return tables.Count; } }

		public QueryTable Item(int index)
		{
			return tables[index - 1];
		}

		/// <summary>A web query: the connection is "URL;" and the page's address.</summary>
		public QueryTable Add(string connection, Range destination, object sql)
		{
			QueryTable table = new QueryTable(sheet, connection.Substring(connection.IndexOf(';') + 1), destination);
			tables.Add(table);
			return table;
		}
	}

	public class QueryTable
	{
		readonly Worksheet sheet;
		readonly string url;
		readonly Range destination;
		public bool Refreshing;
		public XlWebSelectionType WebSelectionType;
		public XlWebFormatting WebFormatting;

		internal QueryTable(Worksheet sheet, string url, Range destination)
		{
			this.sheet = sheet;
			this.url = url;
			this.destination = destination;
		}

		/// <summary>Downloads the page; each table row becomes a sheet row, each cell's text a cell, from the destination cell down.</summary>
		public void Refresh(object background)
		{
			string page;
			using (WebClient client = new WebClient())
				page = client.DownloadString(url);
			int row = destination.top;
			foreach (Match tableRow in Regex.Matches(page, "<tr[^>]*>(.*?)</tr>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
			{
				int column = destination.left;
				foreach (Match cell in Regex.Matches(tableRow.Groups[1].Value, "<t[dh][^>]*>(.*?)</t[dh]>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
					sheet.SetValue(row, column++, Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(cell.Groups[1].Value, "<[^>]*>", " ")), "\\s+", " ").Trim());
				row++;
			}
		}
	}
}
