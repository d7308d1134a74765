using System;
using System.Windows.Forms;
using BRALERIX;

/// <summary>
/// Adds a weather preset: the place's name, the address of its forecast and its zip code, kept in
/// the presets file and added to the list it was opened for.
/// </summary>
internal class WeatherPickerForm : NewFeedDialog
{
	internal ComboBox WeatherList;

	internal WeatherPickerForm(ref ComboBox weatherPlaces) : base("weather place", "Zip code")
	{
		WeatherList = weatherPlaces;
		OkButton.Click += new EventHandler(OnAddClicked);
	}

	internal void OnAddClicked(object sender, EventArgs e)
	{
		if (FeedName == "" || FeedUrl == "")
		{
			return;
		}
		string file = FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ");
		BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
		if (AppResources.a(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ")))
		{
			presets.ReadXml(file);
		}
		presets.weather.Rows.Add(new object[] { FeedName, FeedUrl, ExtraBox.Text.Trim(), StringDecoder.DecodeText("ᒛᒞᒕᒠᒡᒛ") });
		if (AppResources.eur(FormMainBRALERIX.SharedStringB))
		{
			presets.WriteXml(file);
		}
		WeatherList.Items.Add(FeedName);
	}
}
