using System;
using System.Windows.Forms;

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
		SavePreset("weather", WeatherList, FeedName, FeedUrl, ExtraBox.Text.Trim(), StringDecoder.DecodeText("ᒛᒞᒕᒠᒡᒛ"));
	}
}
