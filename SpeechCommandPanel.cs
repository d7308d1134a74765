using System.Collections;
using System.Windows.Forms;

/// <summary>
/// The data tab: lists the commands read from the data sheets (BuildGrammarStatus gives their
/// rules the ids from 900000 on).
/// </summary>
internal class SpeechCommandPanel : UserControl
{
	internal BRALERIX.FormMainBRALERIX MainForm;

	internal ListBox CommandList;

	internal SpeechCommandPanel(BRALERIX.FormMainBRALERIX parent)
	{
		MainForm = parent;
		CommandList = new ListBox();
		CommandList.Dock = DockStyle.Fill;
		Controls.Add(CommandList);
	}

	internal void UpdateCommandItems(ArrayList items)
	{
		CommandList.Items.Clear();
		if (items != null)
			CommandList.Items.AddRange(items.ToArray());
	}

	internal void SetEnabled(bool enabled)
	{
		CommandList.Enabled = enabled;
	}
}
