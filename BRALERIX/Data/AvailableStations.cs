using System.Data;

namespace BRALERIX.Data
{
	/// <summary>The radio stations to pick presets from (AvailableStations.xml), with the user's ticks and names.</summary>
	internal class AvailableStations : DataSet
	{
		internal readonly stationDataTable station = new stationDataTable();

		internal AvailableStations()
		{
			DataSetName = "AvailableStations";
			Tables.Add(station);
		}

		internal class stationDataTable : TypedTable<stationRow>
		{
			internal stationDataTable() : base("station", "selected", "city", "stationID", "genre", "synonyms", "url") { }

			internal stationRow AddstationRow(bool selected, string city, string stationID, string genre, string synonyms, string url)
			{
				return (stationRow)Rows.Add(selected, city, stationID, genre, synonyms, url);
			}
		}

		internal class stationRow : DataRow
		{
			internal stationRow(DataRowBuilder builder) : base(builder) { }

			internal bool selected { get { return (bool)this["selected"]; } set { this["selected"] = value; } }
			internal string stationID { get { return (string)this["stationID"]; } set { this["stationID"] = value; } }
			internal string synonyms { get { return (string)this["synonyms"]; } set { this["synonyms"] = value; } }
			internal string url { get { return (string)this["url"]; } set { this["url"] = value; } }
		}
	}
}
