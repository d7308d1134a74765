using System.Data;

namespace BRALERIX.Data
{
	/// <summary>The roads to pick traffic presets from (AvailableRoads.xml), with the user's ticks and names.</summary>
	internal class AvailableRoads : DataSet
	{
		internal readonly roadDataTable road = new roadDataTable();

		internal AvailableRoads()
		{
			DataSetName = "AvailableRoads";
			Tables.Add(road);
		}

		internal class roadDataTable : TypedTable<roadRow>
		{
			internal roadDataTable() : base("road", "selected", "name", "synonyms", "directions", "url") { }
		}

		internal class roadRow : DataRow
		{
			internal roadRow(DataRowBuilder builder) : base(builder) { }

			internal bool selected { get { return (bool)this["selected"]; } set { this["selected"] = value; } }
			internal string synonyms { get { return (string)this["synonyms"]; } set { this["synonyms"] = value; } }
			internal string directions { get { return (string)this["directions"]; } set { this["directions"] = value; } }
			internal string url { get { return (string)this["url"]; } set { this["url"] = value; } }
		}
	}
}
