using System;
using System.Drawing;
using System.Windows.Forms;
using BRALERIX;

/// <summary>
/// Asks for a new preset: its name, its address and, for some kinds, one more field.
/// </summary>
internal class NewFeedDialog : Form
{
	internal TextBox NameBox;
	internal TextBox UrlBox;
	internal TextBox ExtraBox;
	internal Button OkButton;

	internal string FeedName
	{
		get { return NameBox.Text.Trim(); }
	}

	internal string FeedUrl
	{
		get { return UrlBox.Text.Trim(); }
	}

	internal NewFeedDialog(string kind) : this(kind, null)
	{
	}

	internal NewFeedDialog(string kind, string extraField)
	{
		Text = "New " + kind;
		FormBorderStyle = FormBorderStyle.FixedDialog;
		ClientSize = new Size(400, 140);
		NameBox = AddField("Name", 10);
		UrlBox = AddField("Address", 40);
		if (extraField != null)
		{
			ExtraBox = AddField(extraField, 70);
		}
		OkButton = new Button();
		OkButton.Text = "OK";
		OkButton.Location = new Point(230, 105);
		OkButton.DialogResult = DialogResult.OK;
		Button cancelButton = new Button();
		cancelButton.Text = "Cancel";
		cancelButton.Location = new Point(315, 105);
		cancelButton.DialogResult = DialogResult.Cancel;
		Controls.AddRange(new Control[] { OkButton, cancelButton });
		AcceptButton = OkButton;
		CancelButton = cancelButton;
	}

	/// <summary>
	/// Adds a preset to a table of the presets file and its name to the list it is picked from.
	/// </summary>
	internal void SavePreset(string table, ComboBox list, params object[] values)
	{
		string file = FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ");
		BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
		if (AppResources.DataFileExists(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ")))
		{
			presets.ReadXml(file);
		}
		presets.Tables[table].Rows.Add(values);
		if (AppResources.EnsureFolder(FormMainBRALERIX.SharedStringB))
		{
			presets.WriteXml(file);
		}
		list.Items.Add(FeedName);
	}

	internal TextBox AddField(string caption, int y)
	{
		Label label = new Label();
		label.Text = caption;
		label.Location = new Point(10, y + 3);
		TextBox box = new TextBox();
		box.Location = new Point(110, y);
		box.Width = 280;
		Controls.AddRange(new Control[] { label, box });
		return box;
	}
}
