using System;
using System.Collections;
using System.Data;

namespace BRALERIX
{
	/// <summary>
	/// The weather locations the user keeps (AvailableWeather.xml): one location row per city with its zip code.
	/// </summary>
	internal class AvailableWeather : DataSet
	{
		internal readonly locationDataTable location = new locationDataTable();

		internal AvailableWeather()
		{
			DataSetName = "AvailableWeather";
			Tables.Add(location);
		}

		internal class locationDataTable : DataTable, IEnumerable
		{
			internal locationDataTable() : base("location")
			{
				Columns.Add("city", typeof(string));
				Columns.Add("zipcode", typeof(string));
			}

			protected override Type GetRowType()
			{
				return typeof(locationRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new locationRow(builder);
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return Rows.GetEnumerator();
			}
		}

		internal class locationRow : DataRow
		{
			internal locationRow(DataRowBuilder builder) : base(builder) { }

			internal string city { get { return (string)this["city"]; } set { this["city"] = value; } }
			internal string zipcode { get { return (string)this["zipcode"]; } set { this["zipcode"] = value; } }
		}
	}
}
