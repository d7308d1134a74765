using System;
using System.Collections;
using System.Data;
using System.Reflection;

namespace BRALERIX.Data
{
	/// <summary>
	/// A table of the program's typed data sets: text columns (a "selected" column is a tick box),
	/// rows of the row class TRow, walked with foreach and read by index.
	/// </summary>
	internal class TypedTable<TRow> : DataTable, IEnumerable where TRow : DataRow
	{
		internal TypedTable() { }

		internal TypedTable(string name, params string[] columns) : base(name)
		{
			foreach (string column in columns)
				Columns.Add(column, column == "selected" ? typeof(bool) : typeof(string));
		}

		internal int Count
		{
			get { return Rows.Count; }
		}

		internal TRow this[int index]
		{
			get { return (TRow)Rows[index]; }
		}

		protected override Type GetRowType()
		{
			return typeof(TRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return (TRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new object[] { builder }, null);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return Rows.GetEnumerator();
		}
	}
}
