using System;
using System.Windows.Forms;
using BRALERIX;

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
		string file = FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ");
		BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
		if (AppResources.a(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ")))
		{
			presets.ReadXml(file);
		}
		presets.webpage.Rows.Add(new object[] { FeedName, FeedUrl, ExtraBox.Text.Trim(), StringDecoder.DecodeText("ᒙᒕᒙ") });
		if (AppResources.eur(FormMainBRALERIX.SharedStringB))
		{
			presets.WriteXml(file);
		}
		WebPageList.Items.Add(FeedName);
		NameBox.Text = UrlBox.Text = ExtraBox.Text = "";
	}
}
