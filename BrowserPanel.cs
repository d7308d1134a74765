/*
 * Opens edit dialogs for the preset lists, adds new entries, and looks up stored presets by name
 * for a BrowserPanel. The edit methods each pass one combo box field by ref to a modal dialog,
 * then clear MainForm.Presets and reload it from the XML file under SharedStringB. The add methods
 * append a row to a Presets table and a name to a combo, then write the same file back.
 * GetSourceComboText maps a clicked button to a combo's text and sets SourceKind. The Select and
 * Load methods find a row by normalized name, fill the shared fields CurrentUrl, CurrentVolume and
 * the size fields, and return a status or content string.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;

partial class BrowserPanel : System.Windows.Forms.UserControl
{
	/// <summary>
	/// Opens the podcast station dialog modally and then reloads the presets from disk in every
	/// case.
	/// </summary>
	internal void EditPodcast()
	{
		// The combo field is passed by ref, so the dialog can change the field itself and not only
		// its items.
		StationSelectionForm dialog = new StationSelectionForm(ref PodcastComboBox);
		try
		{
			{
				// Only ShowDialog is guarded here, so a dialog failure is logged and control still
				// reaches the outer finally, which reloads the presets.
				try {
					dialog.ShowDialog();
				} catch (Exception ex) {
					Logger.Log(StringDecoder.DecodeText("ᒮᓍᓒᓝᒻᓊᓍᓒᓘᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
				}
			}
		}
		finally
		{
			// Runs whether or not the dialog threw, so the panel's presets match the file on disk
			// once the dialog has closed.
			this.MainForm.Presets.Clear();
			this.MainForm.Presets.ReadXml(BRALERIX.FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
		}
	}
	
	/// <summary>
	/// Asks for a new feed and, on OK, adds its name to LanguageCombo and a three-column row to the
	/// rssfeed table before saving.
	/// </summary>
	internal void AddRssFeed()
	{
		NewFeedDialog fm = new NewFeedDialog(StringDecoder.DecodeText("ᓛᓜᓜ"));
		try
		{
			if (fm.ShowDialog() == DialogResult.OK)
			{
				this.MainForm.BrowserPanelInstance.LanguageCombo.Items.Add(fm.FeedName);
				this.MainForm.Presets.rssfeed.Rows.Add(new string[]{fm.FeedName, fm.FeedUrl, StringDecoder.DecodeText("ᒙᒕᒙ")});
				// The file is written only when EnsureFolder returns true. Otherwise the new row
				// lives in memory until the next Clear and ReadXml discards it.
				if (this.MainForm.Presets != null && AppResources.EnsureFolder(BRALERIX.FormMainBRALERIX.SharedStringB))
				{
					this.MainForm.Presets.WriteXml(BRALERIX.FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
				}
			}
		}
		catch (Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒮᓍᓒᓝᒻᒼᒼᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		finally
		{
			// Disposed in finally, so the dialog is released on success, on cancel and after a
			// logged exception alike.
			fm.Dispose();
		}
	}
	
	/// <summary>
	/// Shows the viewer modelessly, so this returns at once. The preset reload waits for the
	/// window's Closed event.
	/// </summary>
	internal void ShowViewer()
	{
		ViewerWindow viewer = null;
		try
		{
			viewer = new ViewerWindow(ref this.SizeCombo);
			// The presets are read again when the window closes, after its changes are saved.
			viewer.Closed += new System.EventHandler(this.ReloadPresets);
			if (viewer != null && !viewer.Disposing)
			{
				try
				{
					// Any exception from Show is swallowed without logging. Only failures in
					// construction or event wiring reach the outer catch.
					viewer.Show();
				}
				catch
				{
				}
			}
		}
		catch (Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒮᓍᓒᓝᓀᓎᓋᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
	}
	
	/// <summary>
	/// Lets the user pick a file of the document kind and stores it as a new document preset, then
	/// saves the presets file.
	/// </summary>
	internal void AddDocument()
	{
		try {
			string url = StringDecoder.DecodeText("");
			string name = StringDecoder.DecodeText("");
			if (PromptForMediaFile(ref url,ref name, StringDecoder.DecodeText("ᒭᓘᓌᓞᓖᓎᓗᓝ"))) {
				this.MainForm.BrowserPanelInstance.DocumentComboBox.Items.Add(name);
				this.MainForm.Presets.document.Rows.Add(new string[]{name, url, StringDecoder.DecodeText("ᒙᒕᒙ")});	
				if (this.MainForm.Presets != null && AppResources.EnsureFolder(BRALERIX.FormMainBRALERIX.SharedStringB))
				{
					this.MainForm.Presets.WriteXml(BRALERIX.FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
				}
			}
		} catch (Exception ex) {
			Logger.Log(StringDecoder.DecodeText("ᒮᓍᓒᓝᒭᓘᓌᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		} finally {
			// Runs on every path, including cancel and failure, so the main form's recognition
			// state is reset and its window restored after the file dialog.
			RestoreMainForm(this, null);
		}
	}
	
	/// <summary>
	/// Same dialog-then-reload pattern as EditPodcast, bound to FontCombo.
	/// </summary>
	internal void EditItem()
	{
		RoadSelectionForm dialog = new RoadSelectionForm(ref this.FontCombo);
		try
		{
			dialog.ShowDialog();
		}
		catch (Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒮᓍᓒᓝᒻᓘᓊᓍᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		finally
		{
			this.MainForm.Presets.Clear();
			this.MainForm.Presets.ReadXml(BRALERIX.FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
		}
	}
	
	/// <summary>
	/// Same dialog-then-reload pattern, bound to ChannelComboBox.
	/// </summary>
	internal void EditChannel()
	{
		WeatherPickerForm dialog = new WeatherPickerForm(ref this.ChannelComboBox);
		try
		{
			dialog.ShowDialog();
		}
		catch (Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒮᓍᓒᓝᓀᓎᓊᓝᓑᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		finally
		{
			this.MainForm.Presets.Clear();
			this.MainForm.Presets.ReadXml(BRALERIX.FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
		}
	}
	
	/// <summary>
	/// Same dialog-then-reload pattern, bound to FilterCombo.
	/// </summary>
	internal void EditPlaylist()
	{
		StockImportForm importForm = new StockImportForm(ref this.FilterCombo);
		try
		{
			importForm.ShowDialog();
		}
		catch (Exception ex)
		{
			Logger.Log(StringDecoder.DecodeText("ᒮᓍᓒᓝᒻᓘᓊᓍᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		finally
		{
			// Cleared first, as in the other edit methods, so the file's rows replace the rows in
			// memory instead of adding to them.
			this.MainForm.Presets.Clear();
			this.MainForm.Presets.ReadXml(BRALERIX.FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
		}
	}
	
	/// <summary>
	/// Shows an open-file dialog and, on OK, returns true with path set to the full file name and
	/// name set to a cleaned display name. Otherwise it returns false and leaves both refs
	/// untouched.
	/// </summary>
	internal bool PromptForMediaFile(ref string path, ref string name, string kind)
	{
		try {
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᒉᒖᒉᒹᒪᒵᒉᓀᓎᓋᒉᒹᓛᓎᓜᓎᓝᓜᒉᒑᒉᒼᓎᓕᓎᓌᓝᒉᓊᒉᓗᓎᓠᒉ") + kind + StringDecoder.DecodeText("ᒗᒗᒗᒉᒒ");
			openFileDialog.InitialDirectory = StringDecoder.DecodeText("");
			string[] arrayFilters;
			// Compared with the same encoded kind that AddDocument passes, so documents get their
			// own four-entry filter set and every other kind gets the three-entry one.
			if (kind == StringDecoder.DecodeText("ᒭᓘᓌᓞᓖᓎᓗᓝ")) {
				arrayFilters = new string[]{StringDecoder.DecodeText("ᒽᓎᓡᓝᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓝᓡᓝᒤᒓᒗᓛᓝᓏᒒᓥᒓᒗᓝᓡᓝᒤᒓᒗᓛᓝᓏᓥ"), StringDecoder.DecodeText("ᓀᓘᓛᓍᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓍᓘᓌᒤᒓᒗᓍᓘᓌᓡᒒᓥᒓᒗᓍᓘᓌᒤᒓᒗᓍᓘᓌᓡᓥ"), StringDecoder.DecodeText("ᒮᓡᓌᓎᓕᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓡᓕᒓᒒᓥᒓᒗᓡᓕᒓᓥ"), StringDecoder.DecodeText("ᒪᓕᓕᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᒓᒒᓥᒓᒗᒓ")};
			} else {
				arrayFilters = new string[]{StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᓠᓊᓟᒤᒓᒗᓖᓙᒜᒤᒓᒗᓠᓖᓊᒒᓥᒓᒗᓠᓊᓟᒤᒓᒗᓖᓙᒜᒤᒓᒗᓠᓖᓊᓥ"), StringDecoder.DecodeText("ᒹᓕᓊᓢᒉᒵᓒᓜᓝᓜᒉᒑᒓᒗᓠᓙᓕᒤᒓᒗᓖᒜᓞᒒᓥᒓᒗᓠᓙᓕᒤᒓᒗᓖᒜᓞᓥ"), StringDecoder.DecodeText("ᒪᓕᓕᒉᒯᓒᓕᓎᓜᒉᒑᒓᒗᒓᒒᓥᒓᒗᒓ")};
			}
			string AllExtentions = StringDecoder.DecodeText("");
			// The filter entries are concatenated in array order into the single Filter string the
			// dialog expects.
			for (int f = 0; f < arrayFilters.Length; f++) {
				AllExtentions += arrayFilters[f];
			}
			openFileDialog.Filter = AllExtentions;
			openFileDialog.FilterIndex = 0;
			openFileDialog.RestoreDirectory = true;
			// OpenFile throws if the chosen file can't be opened, and that exception lands in the
			// catch, which returns false.
			if (openFileDialog.ShowDialog() == DialogResult.OK && (openFileDialog.OpenFile() != null))
			{
				string selectedFile = openFileDialog.FileName;
				// Scans backward from the last character to the nearest '\' or '/', noting the
				// rightmost dot along the way. For "C:\docs\my_file.v2.txt" the scan stops at the
				// '\' before "my", the dot before "txt" becomes endingIndex, and the Substring
				// yields "my_file.v2".
				int beginningIndex = selectedFile.Length - 1;
				int endingIndex = beginningIndex; 
				while( beginningIndex > 0 && selectedFile[beginningIndex] != '\\' && selectedFile[beginningIndex] != '/') {
					// endingIndex moves only while it still holds its start value, so earlier dots
					// such as the one in ".v2" are ignored.
					if (endingIndex == (selectedFile.Length - 1) && selectedFile[beginningIndex] == '.') {
						endingIndex = beginningIndex; // last dot is extention beginning
					}
					beginningIndex -= 1;
				}
				string rawName = selectedFile.Substring((beginningIndex+1), endingIndex - (beginningIndex+1));
				// The bare name is then cleaned by one character replacement and one regex removal
				// before it is returned as the display name.
				rawName = rawName.Replace(StringDecoder.DecodeText("ᓈ"), StringDecoder.DecodeText("ᒉ"));
				rawName = Regex.Replace(rawName, StringDecoder.DecodeText("ᒉᒓᓅᓍᓤᒚᒕᒜᓦᒉᒓ"), StringDecoder.DecodeText(""));
				name = rawName;
				path = selectedFile;
				return true;
			}
		} catch (Exception ex) {
			Logger.Log(StringDecoder.DecodeText("ᒹᒪᒵᓀᓎᓋᒸᓙᓎᓗᒯᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			return false;
		}
		return false;
	}

	/// <summary>
	/// Takes an event-handler signature so it can be wired to control events. It only resets the
	/// main form's recognition state.
	/// </summary>
	internal void RefreshMainForm(System.Object sender, System.EventArgs e)
	{
		this.MainForm.ResetRecognitionState();
	}
	
	/// <summary>
	/// Also usable as an event handler. It additionally returns the main window to its normal
	/// state.
	/// </summary>
	internal void RestoreMainForm(System.Object sender, System.EventArgs e)
	{
		// bring BRALERIX back
		this.MainForm.ResetRecognitionState();
		this.MainForm.WindowState = FormWindowState.Normal;
	}
	
	/// <summary>
	/// Swaps every control button to the busy image. Update repaints each button right away, so the
	/// new image shows before any long work that follows on the UI thread.
	/// </summary>
	internal void ShowBusyButtons()
	{
		lock(this) {
			Button[] array = this.ControlButtons;
			for (int i = 0; i < array.Length; i++) {
				Button b = array[i];
				b.Image = AppResources.BusyImage;
				b.Update();
			}
		}
	}
	
	/// <summary>
	/// A true value shows the busy image and enables the buttons. A false value shows the ready
	/// image and disables them. The Enabled loop runs after the image change in both cases.
	/// </summary>
	internal void SetButtonsState(bool enabled)
	{
		if (enabled) {
			this.ShowBusyButtons();
		} else {
			Button[] array = this.ControlButtons;
			for (int i = 0; i < array.Length; i++) {
				Button b = array[i];
				b.Image = AppResources.ReadyImage;
				b.Update();
			}
		}
		Button[] array2 = this.ControlButtons;
		for (int i = 0; i < array2.Length; i++) {
			Button c = array2[i];
			c.Enabled = enabled;
		}
	}
	
	/// <summary>
	/// Maps the sender button's Name to one of nine combo boxes, returns that combo's text and
	/// records the choice in SourceKind.
	/// </summary>
	internal string GetSourceComboText(System.Object source)
	{
		// The name-to-case table is built on the first call only and kept in the static
		// KeyTableCache.KeyTable17, so later calls do just a lookup.
		if (KeyTableCache.KeyTable17 == null)
		{
			Hashtable hashtable = new Hashtable(20, 0.5f);
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒹᓕᓊᓢᒹᓘᓍᓌᓊᓜᓝ"), Convert.ToInt32(0));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒹᓕᓊᓢᒵᓒᓜᓝ"), Convert.ToInt32(1));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒹᓕᓊᓢᒻᓊᓍᓒᓘ"), Convert.ToInt32(2));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒻᓎᓊᓍᒻᒼᒼ"), Convert.ToInt32(3));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒻᓎᓊᓍᓀᓎᓋ"), Convert.ToInt32(4));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒻᓎᓊᓍᒭᓘᓌ"), Convert.ToInt32(5));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒰᓎᓝᒽᓛᓊᓏᓏᓒᓌ"), Convert.ToInt32(6));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒰᓎᓝᓀᓎᓊᓝᓑᓎᓛ"), Convert.ToInt32(7));
			hashtable.Add(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒰᓎᓝᒼᓝᓘᓌᓔᒺᓞᓘᓝᓎ"), Convert.ToInt32(8));
			KeyTableCache.KeyTable17 = hashtable;
		}
		// The cast throws if the sender isn't a Button. Nothing here catches that, so it reaches
		// the caller.
		string text = ((Button)source).Name;
		object index = text;
		// index first holds the name and is then replaced by the table entry. The Hashtable
		// indexer gives null for an unknown name, which falls through to SourceKind -1.
		if (text != null && (index = KeyTableCache.KeyTable17[index]) != null)
		{
			switch ((int)index)
			{
				case 0:
					this.SourceKind = 0;
					return this.PlaylistComboBox.Text;
				case 1:
					this.SourceKind = 1;
					return this.ModeCombo.Text;
				case 2:
					this.SourceKind = 2;
					return this.PodcastComboBox.Text;
				case 3:
					this.SourceKind = 3;
					return this.LanguageCombo.Text;
				// SourceKind is not always the case number: case 4 sets 5 (SizeCombo) and case 5
				// sets 4 (DocumentComboBox). Code that reads SourceKind must follow these values,
				// not the table's.
				case 4:
					this.SourceKind = 5;
					return this.SizeCombo.Text;
				case 5:
					this.SourceKind = 4;
					return this.DocumentComboBox.Text;
				case 6:
					this.SourceKind = 6;
					return this.FontCombo.Text;
				case 7:
					this.SourceKind = 7;
					return this.ChannelComboBox.Text;
				case 8:
					this.SourceKind = 8;
					return this.FilterCombo.Text;
			}
		}
		this.SourceKind = -1;
		return StringDecoder.DecodeText("");
	}
	
	/// <summary>
	/// Finds the podcast row whose normalized name matches, downloads its page, and collects the
	/// links that the two regexes capture into a playlist file in ExportFolder. CurrentUrl then
	/// points to that file and count holds the number of entries.
	/// </summary>
	internal string LoadPodcastEpisodes(ref string name, ref int count)
	{
		string result = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᓙᓘᓍᓌᓊᓜᓝᒗ");
		try {
			for (int b2 = 0; b2 < this.MainForm.Presets.podcast.Rows.Count; b2++) {
				if (this.MainForm.NormalizeText(this.MainForm.Presets.podcast[b2].name) == this.MainForm.NormalizeText(name))
				{
					this.CurrentUrl = this.MainForm.Presets.podcast[b2].url;
					name = this.MainForm.Presets.podcast[b2].name;
					this.ParseSizeFields(this.MainForm.Presets.podcast[b2].navxy);
					int d = 0;
					bool flag = true;
					string text = StringDecoder.DecodeText("");
					// The < binds tighter than &, so this reads flag & (d < 5). The loop ends on
					// the first successful read, or after five attempts of at most 2 seconds each,
					// with each failure logged by message only.
					while (flag & d < 5)
					{
						try
						{
							d++;
							System.Net.WebRequest webRequest = System.Net.WebRequest.Create((string)this.CurrentUrl);
							webRequest.Timeout = 2000;
							using (System.Net.WebResponse response = webRequest.GetResponse())
							using (System.IO.StreamReader streamReader = new System.IO.StreamReader(response.GetResponseStream()))
								text = streamReader.ReadToEnd();
							flag = false;
						}
						catch (Exception ex)
						{
							Logger.Log(StringDecoder.DecodeText("ᒹᓘᓍᓌᓊᓜᓝᒉᓀᓎᓋᒻᓎᓚᓞᓎᓜᓝᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.Message);
						}
					}
					// flag is still true only when all five attempts failed. In that case the
					// user-named error text is returned and no playlist is written.
					if (flag)
					{
						string text2 = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + BRALERIX.FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒕᒉᓊᓏᓝᓎᓛᒉᓜᓎᓟᓎᓛᓊᓕᒉᓝᓛᓒᓎᓜᒕᒉᒲᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓛᓎᓝᓛᓒᓎᓟᓎᒉᓝᓑᓎᒉᓎᓙᓒᓜᓘᓍᓎᒉᓕᓒᓜᓝᒉᓏᓘᓛᒉ") + name + StringDecoder.DecodeText("ᒗ");
						return text2;
					}
					else
					{
						ArrayList arrayList = new ArrayList();
						// Group 1 of each match is kept after a substring replacement. The second
						// pattern's matches are appended after the first's, so list order follows
						// pattern order, then position in the page.
						MatchCollection matchCollection = Regex.Matches(text, StringDecoder.DecodeText("ᓞᓛᓕᒉᒨᒦᒉᒨᒋᒑᓑᓝᓝᓙᒣᒘᒘᓄᓇᒉᓅᓝᓆᓤᒜᒕᒜᒙᒙᓦᒑᓅᒗᓖᓙᒜᓥᓅᒗᓖᒝᓊᒒᒒ"), RegexOptions.IgnoreCase);
						foreach (Match item in matchCollection)
						{
							string text3 = item.Groups[1].ToString();
							if (!arrayList.Contains(text3))
							{
								arrayList.Add(text3.Replace(StringDecoder.DecodeText("ᒗᓖᒝᓊ"), StringDecoder.DecodeText("ᒗᓖᓙᒜ")));
							}
						}
						matchCollection = Regex.Matches(text, StringDecoder.DecodeText("ᓑᓛᓎᓏᒉᒨᒦᒉᒨᒋᒑᓑᓝᓝᓙᒣᒘᒘᓄᓇᒉᓅᓝᓆᓤᒜᒕᒜᒙᒙᓦᒑᓅᒗᓖᓙᒜᓥᓅᒗᓖᒝᓊᒒᒒ"), RegexOptions.IgnoreCase);
						foreach (Match item2 in matchCollection)
						{
							string text4 = item2.Groups[1].ToString();
							if (!arrayList.Contains(text4))
							{
								arrayList.Add(text4.Replace(StringDecoder.DecodeText("ᒗᓖᒝᓊ"), StringDecoder.DecodeText("ᒗᓖᓙᒜ")));
							}
						}
						count = arrayList.Count;
						this.CurrentUrl = BRALERIX.FormMainBRALERIX.ExportFolder + StringDecoder.DecodeText("ᓝᓎᓖᓙᒹᓕᓊᓢᓕᓒᓜᓝᒗᓠᓙᓕ");
						this.SavePlaylist(arrayList, (string)this.CurrentUrl);
						// Stops scanning rows after the first match, so a later row with the same
						// normalized name is never used.
						break;
					}
				}
			}
			// Reached whenever no exception escapes, whether or not a row matched.
			result = StringDecoder.DecodeText("ᒸᓔᓊᓢ");
		} catch (Exception ex) {
			Logger.Log(StringDecoder.DecodeText("ᒹᓕᓊᓢᒹᓘᓍᓌᓊᓜᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		return result;
	}
	
	/// <summary>
	/// Resets CurrentUrl first, so a URL left by an earlier lookup does not survive when no
	/// playlist row matches.
	/// </summary>
	internal string SelectPlaylist(ref string name)
	{
		this.CurrentUrl = StringDecoder.DecodeText("");
		string text = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᓜᓘᓗᓐᒉᓘᓛᒉᓙᓕᓊᓢᓕᓒᓜᓝᒗ");
		try {
			for (int b = 0; b < this.MainForm.Presets.playlist.Rows.Count; b++) {
				if (this.MainForm.NormalizeText(this.MainForm.Presets.playlist[b].name) == this.MainForm.NormalizeText(name))
				{
					this.CurrentUrl = this.MainForm.Presets.playlist[b].url;
					name = this.MainForm.Presets.playlist[b].name;
					break;
				}
			}
			text = StringDecoder.DecodeText("ᒸᓔᓊᓢ");
		} catch (Exception ex) {
			Logger.Log(StringDecoder.DecodeText("ᒹᓕᓊᓢᒵᓒᓜᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		return text;
	}
	
	/// <summary>
	/// Unlike SelectPlaylist, this leaves CurrentUrl as it was when no row matches. A match also
	/// sets CurrentVolume and the size fields.
	/// </summary>
	internal string SelectRadio(ref string name)
	{
		string text = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᓛᓊᓍᓒᓘᒉᓜᓝᓊᓝᓒᓘᓗᒗ");
		try {
			for (int b = 0; b < this.MainForm.Presets.radio.Rows.Count; b++) {
				if (this.MainForm.NormalizeText(this.MainForm.Presets.radio[b].name) == this.MainForm.NormalizeText(name))
				{
					this.CurrentUrl = this.MainForm.Presets.radio[b].url;
					name = this.MainForm.Presets.radio[b].name;
					this.CurrentVolume = this.MainForm.Presets.radio[b].volume;
					this.ParseSizeFields(this.MainForm.Presets.radio[b].navxy);
					break;
				}
			}
			text = StringDecoder.DecodeText("ᒸᓔᓊᓢ");
		} catch (Exception ex) {
			Logger.Log(StringDecoder.DecodeText("ᒹᓕᓊᓢᒻᓊᓍᓒᓘᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		return text;
	}
	
	/// <summary>
	/// On a match it builds report text from the feed URL. Text longer than 10 characters is
	/// returned as the result, with CurrentUrl pointing to a file in ExportFolder. Shorter text is
	/// replaced by a read-failure message.
	/// </summary>
	internal string SelectRssFeed(ref string name)
	{
		string text = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᒫᓕᓘᓐᒕᒉᓘᓛᒉᒻᒼᒼᒉᒯᓎᓎᓍᒗ");
		try {
			for (int b = 0; b < this.MainForm.Presets.rssfeed.Rows.Count; b++) {
				if (this.MainForm.NormalizeText(this.MainForm.Presets.rssfeed[b].name) == this.MainForm.NormalizeText(name))
				{
					this.CurrentUrl = this.MainForm.Presets.rssfeed[b].url;
					name = this.MainForm.Presets.rssfeed[b].name;
					this.ParseSizeFields(this.MainForm.Presets.rssfeed[b].navxy);
					// If the export folder is unavailable, the loop exits and the initial error
					// text is returned.
					if (!AppResources.EnsureFolder(BRALERIX.FormMainBRALERIX.ExportFolder)) {
						break;
					}
					text = this.BuildReportText((string)this.CurrentUrl);
					if (text.Length > 10)
					{
						this.CurrentUrl = BRALERIX.FormMainBRALERIX.ExportFolder + StringDecoder.DecodeText("ᓛᓜᓜᒗᓑᓝᓖᓕ");
						break;
					}
					text = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓛᓎᓊᓍᒉᓝᓑᓊᓝᒉᒫᓕᓘᓐᒕᒉᓘᓛᒉᒻᒼᒼᒉᒯᓎᓎᓍᒗ");
					break;
				}
			}
		} catch (Exception ex) {
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᒻᒼᒼᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		return text;
	}
	
	/// <summary>
	/// Outside kiosk mode the page is downloaded and stripped to text. In kiosk mode the scraper
	/// first extracts tables for the row's ranges.
	/// </summary>
	internal string SelectWebPage(ref string name)
	{
		string text = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᓀᓎᓋᒉᒹᓊᓐᓎᒗ");
		try {
			for (int b = 0; b < this.MainForm.Presets.webpage.Rows.Count; b++) {
				if (this.MainForm.NormalizeText(this.MainForm.Presets.webpage[b].name) == this.MainForm.NormalizeText(name))
				{
					string rng = this.MainForm.Presets.webpage[b].ranges;
					this.CurrentUrl = this.MainForm.Presets.webpage[b].url;
					name = this.MainForm.Presets.webpage[b].name;
					this.ParseSizeFields(this.MainForm.Presets.webpage[b].navxy);
					if (!BRALERIX.FormMainBRALERIX.IsKioskMode) {
						text = this.DownloadPageText((string)this.CurrentUrl);
						break;
					}
					WebTableScraper scraper = new WebTableScraper();
					text = scraper.ExtractTables((string)this.CurrentUrl, rng);
					// A short result (under 100 characters) that starts with the encoded marker
					// counts as a failed extraction. Then a window found by class and title, if
					// any, is sent a message, and the page is downloaded as plain text instead.
					if (text.Length < 100 && text.ToUpper().Trim().StartsWith(StringDecoder.DecodeText("ᒼᒸᒻᒻᓂ")))
					{
						int uINT = 274;
						int lPARAM = 61536;
						IntPtr intPtr = Win32Native.FindWindow(StringDecoder.DecodeText("ᒌᒜᒛᒠᒠᒙ"), StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒮᓡᓌᓎᓕ"));
						// FindWindow returns IntPtr.Zero when no such window exists, so the
						// message is sent only to a real handle.
						if (intPtr != IntPtr.Zero)
						{
							Win32Native.SendMessage(intPtr.ToInt32(), uINT, lPARAM, 0);
						}
						text = this.DownloadPageText((string)this.CurrentUrl);
					}
					scraper.CloseWorkbook();
					break;
				}
			}
		} catch (Exception ex) {
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᓀᓎᓋᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}
		return text;
	}
	
	/// <summary>
	/// Fetches the URL with a 10-second timeout and reduces the HTML through a fixed chain of regex
	/// replacements. It has no catch, so network errors go to the caller.
	/// </summary>
	internal string DownloadPageText(string url)
	{
		string result;
		System.Net.WebRequest webRequest = System.Net.WebRequest.Create(url);
		webRequest.Timeout = 10000;
		string text;
		using (System.Net.WebResponse response = webRequest.GetResponse())
		using (System.IO.StreamReader streamReader = new System.IO.StreamReader(response.GetResponseStream()))
			text = streamReader.ReadToEnd();
		// Each replacement works on the previous one's output. The last steps match characters
		// that earlier steps insert, so reordering the chain changes the result.
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒥᓑᓎᓊᓍᒑᒗᓥᓅᓗᒒᒓᒨᓑᓎᓊᓍᒧ"), StringDecoder.DecodeText(""), RegexOptions.IgnoreCase);
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒥᒑᓓᓊᓟᓊᒒᒨᓜᓌᓛᓒᓙᓝᒑᒗᓥᓅᓗᒒᒓᒨᓜᓌᓛᓒᓙᓝᒧ"), StringDecoder.DecodeText(""), RegexOptions.IgnoreCase);
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒥᓅᒘᒑᓕᓒᓥᓍᓒᓟᓥᓝᓍᓥᓝᓌᓥᓝᓊᓋᓕᓎᒒᒉᒓᒧ"), StringDecoder.DecodeText("ᔟ"), RegexOptions.IgnoreCase);
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒥᒑᒗᓥᓅᓗᒒᒓᒨᒧ"), StringDecoder.DecodeText("ᒉ"), RegexOptions.IgnoreCase);
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒏᓗᓋᓜᓙᒤᒨ"), StringDecoder.DecodeText("ᒉ"), RegexOptions.IgnoreCase);
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒑᒑᓅᓗᓥᓅᓝᓥᓅᓛᒒᒉᒓᒒᒔ"), StringDecoder.DecodeText("ᔟ"), RegexOptions.IgnoreCase);
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒉᒔ"), StringDecoder.DecodeText("ᒉ"), RegexOptions.IgnoreCase);
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒑᒉᒨᔟᒉᒨᒒᒔ"), StringDecoder.DecodeText("ᔔᔐᔤ"));
		text = Regex.Replace(text, StringDecoder.DecodeText("ᒑᔐᔤᒑᒗᓤᒙᒕᒛᒙᓦᒒᔔᒒᓤᒛᒕᓦ"), StringDecoder.DecodeText("ᔐᔤᔔ"));
		text = Regex.Replace(text, StringDecoder.DecodeText("ᔔᔐᔤᒑᔔᔐᔤᒒᒔ"), StringDecoder.DecodeText("ᔔᔐᔤᔔᔐᔤ"));
		result = text;
		return result;
	}
}
