using System;
using System.Data;

/// <summary>
/// The user's spoken scripts and daily alarms (Scripts.xml in the data folder), as AlarmScheduler keeps them.
/// </summary>
internal class Scripts : DataSet
{
	internal readonly userScriptsDataTable userScripts = new userScriptsDataTable();
	internal readonly dailyAlarmsDataTable dailyAlarms = new dailyAlarmsDataTable();

	internal Scripts()
	{
		DataSetName = "Scripts";
		Tables.Add(userScripts);
		Tables.Add(dailyAlarms);
	}

	/// <summary>
	/// A table of text columns whose rows are TRow, read by index.
	/// </summary>
	internal class Table<TRow> : DataTable where TRow : DataRow
	{
		internal Table(string name, params string[] columns) : base(name)
		{
			foreach (string column in columns)
				Columns.Add(column, typeof(string));
		}

		internal int Count { get { return Rows.Count; } }

		internal TRow this[int index] { get { return (TRow)Rows[index]; } }

		protected override Type GetRowType()
		{
			return typeof(TRow);
		}

		protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
		{
			return (TRow)Activator.CreateInstance(typeof(TRow), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new object[] { builder }, null);
		}
	}

	internal class userScriptsDataTable : Table<userScriptsRow>
	{
		internal userScriptsDataTable() : base("userScripts", "command", "response", "pattern") { }

		internal DataColumn patternColumn { get { return Columns["pattern"]; } }
	}

	internal class dailyAlarmsDataTable : Table<dailyAlarmsRow>
	{
		internal dailyAlarmsDataTable() : base("dailyAlarms", "setting", "time", "pattern", "method", "message") { }

		internal DataColumn methodColumn { get { return Columns["method"]; } }
	}

	internal class userScriptsRow : DataRow
	{
		internal userScriptsRow(DataRowBuilder builder) : base(builder) { }

		internal string command { get { return (string)this["command"]; } set { this["command"] = value; } }
		internal string response { get { return (string)this["response"]; } set { this["response"] = value; } }
	}

	internal class dailyAlarmsRow : DataRow
	{
		internal dailyAlarmsRow(DataRowBuilder builder) : base(builder) { }

		internal string setting { get { return (string)this["setting"]; } set { this["setting"] = value; } }
		internal string time { get { return (string)this["time"]; } set { this["time"] = value; } }
		internal string pattern { get { return (string)this["pattern"]; } set { this["pattern"] = value; } }
		internal string method { get { return (string)this["method"]; } set { this["method"] = value; } }
		internal string message { get { return (string)this["message"]; } set { this["message"] = value; } }
	}
}
