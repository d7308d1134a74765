using System.Collections.Specialized;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// The address field of the registration form: one labelled box a line. Its values are named
/// after the field, a dot and the line.
/// </summary>
internal class EntryPanel : Panel, ILicenseFieldSet
{
	internal static readonly string[] Lines = new string[] { "Street", "City", "State", "Zip", "Country" };

	public EntryPanel()
	{
		for (int index = 0; index < Lines.Length; index++)
		{
			Label label = new Label();
			label.Text = Lines[index];
			label.SetBounds(4, 4 + index * 24, 96, 20);
			TextBox box = new TextBox();
			box.Name = Lines[index];
			box.SetBounds(104, 4 + index * 24, 392, 20);
			Controls.Add(label);
			Controls.Add(box);
		}
		Height = 8 + Lines.Length * 24;
	}

	internal string Prefix
	{
		get { return Parent == null ? "" : Parent.Name + "."; }
	}

	public bool ValidateField(string field)
	{
		foreach (string line in Lines)
		{
			if (field == (Prefix + line).ToLower(CultureInfo.InvariantCulture) && Controls[line].Text.Length == 0)
			{
				Controls[line].Focus();
				return false;
			}
		}
		return true;
	}

	public void AddValues(IValueSink values)
	{
		foreach (string line in Lines)
		{
			values.Add(Prefix + line, Controls[line].Text);
		}
	}

	public void InitializeFields(string prefix, NameValueCollection values)
	{
		foreach (string line in Lines)
		{
			if (values[prefix + line] != null)
			{
				Controls[line].Text = values[prefix + line];
			}
		}
	}
}
