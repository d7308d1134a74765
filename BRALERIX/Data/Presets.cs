using System.Data;

namespace BRALERIX.Data
{
	/// <summary>
	/// The spoken presets the user keeps (Presets.xml): podcasts, playlists, radio stations, RSS
	/// feeds, web pages, documents, traffic, weather and stocks, each a name, an address and a
	/// window position (navxy), some with a field of their own.
	/// </summary>
	internal class Presets : DataSet
	{
		internal readonly TypedTable<PresetRow> podcast = new TypedTable<PresetRow>("podcast", "name", "url", "navxy");
		internal readonly TypedTable<PresetRow> playlist = new TypedTable<PresetRow>("playlist", "name", "url", "navxy");
		internal readonly TypedTable<radioRow> radio = new TypedTable<radioRow>("radio", "name", "call", "url", "volume", "navxy");
		internal readonly TypedTable<PresetRow> rssfeed = new TypedTable<PresetRow>("rssfeed", "name", "url", "navxy");
		internal readonly TypedTable<PresetRow> webpage = new TypedTable<PresetRow>("webpage", "name", "url", "ranges", "navxy");
		internal readonly TypedTable<PresetRow> document = new TypedTable<PresetRow>("document", "name", "url", "navxy");
		internal readonly TypedTable<trafficRow> traffic = new TypedTable<trafficRow>("traffic", "name", "url", "navxy");
		internal readonly TypedTable<PresetRow> weather = new TypedTable<PresetRow>("weather", "name", "url", "zipcode", "navxy");
		internal readonly TypedTable<PresetRow> stocks = new TypedTable<PresetRow>("stocks", "name", "symbol", "url", "navxy");

		internal Presets()
		{
			DataSetName = "Presets";
			Tables.AddRange(new DataTable[] { podcast, playlist, radio, rssfeed, webpage, document, traffic, weather, stocks });
		}

		/// <summary>A preset; the fields a table lacks can't be read from its rows.</summary>
		internal class PresetRow : DataRow
		{
			internal PresetRow(DataRowBuilder builder) : base(builder) { }

			internal string name { get { return (string)this["name"]; } set { this["name"] = value; } }
			internal string url { get { return (string)this["url"]; } set { this["url"] = value; } }
			internal string navxy { get { return (string)this["navxy"]; } set { this["navxy"] = value; } }
			internal string call { get { return (string)this["call"]; } set { this["call"] = value; } }
			internal string volume { get { return (string)this["volume"]; } set { this["volume"] = value; } }
			internal string ranges { get { return (string)this["ranges"]; } set { this["ranges"] = value; } }
			internal string zipcode { get { return (string)this["zipcode"]; } set { this["zipcode"] = value; } }
			internal string symbol { get { return (string)this["symbol"]; } set { this["symbol"] = value; } }
		}

		internal class radioRow : PresetRow
		{
			internal radioRow(DataRowBuilder builder) : base(builder) { }
		}

		internal class trafficRow : PresetRow
		{
			internal trafficRow(DataRowBuilder builder) : base(builder) { }
		}
	}
}
