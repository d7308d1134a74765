using System;
using System.Windows.Forms;

/// <summary>
/// Adds web pages to the presets while it is open: a name, the page's address and the table
/// ranges to read from it. Each page added goes to the presets file and to the list it was opened
/// for.
/// </summary>
internal class ViewerWindow : NewFeedDialog
{
	internal ComboBox WebPageList;

	internal ViewerWindow(ref ComboBox webPages) : base("web page", "Table ranges")
	{
		WebPageList = webPages;
		OkButton.DialogResult = DialogResult.None;
		OkButton.Click += new EventHandler(OnAddClicked);
	}

	internal void OnAddClicked(object sender, EventArgs e)
	{
		if (FeedName == "" || FeedUrl == "")
		{
			return;
		}
		SavePreset("webpage", WebPageList, FeedName, FeedUrl, ExtraBox.Text.Trim(), StringDecoder.DecodeText("ᒙᒕᒙ"));
		NameBox.Text = UrlBox.Text = ExtraBox.Text = "";
	}
}
