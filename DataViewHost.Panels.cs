using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRALERIX;
using SpeechLib;

internal partial class DataViewHost : UserControl
{
	internal void OnLinkLabel01Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Each help link opens one topic, keyed by the decoded name. The links at 67 and 92 pass
		// the same key, so they open the same topic.
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒷᓊᓖᓎᓜ"));
	}

	internal void OnWebsiteLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		Process.Start(StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓝᓎᓌᓑᒖᓛᓎᓌᓒᓙᓎᓜᒗᓌᓘᓖᒘᓛᓡᒘᒢᒜᒢᒘᓜᓖᓜᓈᓎᓖᓊᓒᓕᓈᓌᓒᓗᓐᓞᓕᓊᓛᓈᓗᓎᓡᓝᓎᓕᓈᓜᓙᓛᓒᓗᓝᓈᓝᓖᓘᓋᓒᓕᓎᓈᓟᓎᓛᓒᓣᓘᓗᓈᓟᓒᓛᓐᓒᓗ"));
	}

	internal void OnLinkLabel03Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒬᓊᓕᓕᓈᒸᓞᓝ"));
	}

	internal void OnLinkLabel04Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒼᓎᓌᓞᓛᓒᓝᓢ"));
	}

	internal void OnLinkLabel05Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᓈᒪᓞᓍᓒᓘᓈᒭᓎᓟᓒᓌᓎᓜ"));
	}

	internal void OnLinkLabel06Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒶᓊᓒᓕᓈᒲᓗᓝᓎᓛᓎᓜᓝ"));
	}

	internal void OnLinkLabel07Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒼᓘᓛᓝᓈᒸᓛᓍᓎᓛ"));
	}

	internal void OnLinkLabel08Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒼᓊᓟᓒᓗᓐᓈᒶᓊᓒᓕ"));
	}

	internal void OnLinkLabel09Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒷᓎᓠᓈᒭᓛᓊᓏᓝᓜᓈᒲᓗᓌᓕᓞᓍᓎ"));
	}

	internal void OnLinkLabel10Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒹᓎᓗᓍᓒᓗᓐᓈᒪᓞᓍᓒᓘᓈᒮᓖᓊᓒᓕ"));
	}

	internal void OnLinkLabel11Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒹᒪᒵᓈᒼᓑᓎᓎᓝᓜ"));
	}

	internal void OnLinkLabel12Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒼᓌᓛᓒᓙᓝᓜ"));
	}

	internal void OnLinkLabel13Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒪᓕᓊᓛᓖᓜ"));
	}

	internal void OnLinkLabel14Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛ"));
	}

	internal void OnLinkLabel15Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒼᓙᓎᓎᓌᓑᓈᒹᓛᓘᓏᓒᓕᓎᓜ"));
	}

	internal void OnLinkLabel16Clicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		AppResources.ShowHelpTopic(StringDecoder.DecodeText("ᒹᒪᒵᓈᒼᓑᓎᓎᓝᓜ"));
	}

	internal void OnKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		// Character 0x1B is Escape. Marking it handled keeps the key from reaching the form, and
		// Undo reverts the box's last edit. The other Escape handlers below follow the same rule
		// for their own boxes.
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			NoteBox.Undo();
		}
	}

	internal void ShowPrimaryPanel(object sender, EventArgs e)
	{
		LogoPicture.Show();
	}

	/// <summary>
	/// Cancelling keeps focus in the box until it is non-empty. The error mark sits on the picture
	/// beside the box, and an empty message clears it.
	/// </summary>
	internal void ValidatePrimaryText(object sender, CancelEventArgs e)
	{
		if (NoteBox.Text == StringDecoder.DecodeText(""))
		{
			e.Cancel = true;
			Errors.SetError(LogoPicture, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒷᓊᓖᓎᒗ"));
		}
		else
		{
			Errors.SetError(LogoPicture, StringDecoder.DecodeText(""));
		}
	}

	internal void HidePrimaryPanel(object sender, EventArgs e)
	{
		// Settings are applied before the icon is hidden. The false flag is passed as is, and the
		// meaning of the flag is not shown here.
		MainForm.ApplyCommandSettings(false);
		LogoPicture.Hide();
	}

	internal void OnSecondaryKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			ResponseBox.Undo();
		}
	}

	internal void ShowSecondaryPanel(object sender, EventArgs e)
	{
		FooterPicture.Show();
	}

	internal void ValidateSecondaryText(object sender, CancelEventArgs e)
	{
		if (ResponseBox.Text == StringDecoder.DecodeText(""))
		{
			e.Cancel = true;
			Errors.SetError(FooterPicture, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒷᓊᓖᓎᒗ"));
		}
		else
		{
			Errors.SetError(FooterPicture, StringDecoder.DecodeText(""));
		}
	}

	internal void ApplySecondaryText(object sender, EventArgs e)
	{
		// The name is trimmed before it is stored, and it is saved to the registry at once.
		FormMainBRALERIX.UserName = ResponseBox.Text.Trim();
		MainForm.SaveSettingsToRegistry();
		FooterPicture.Hide();
	}

	internal void OnTertiaryKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			PhraseBox.Undo();
		}
	}

	internal void ShowTertiaryPanel(object sender, EventArgs e)
	{
		HeaderPicture.Show();
	}

	/// <summary>
	/// Empty text is accepted here. Any other text must match the decoded pattern in full or focus
	/// stays in the box.
	/// </summary>
	internal void ValidateTertiaryPattern(object sender, CancelEventArgs e)
	{
		if (PhraseBox.Text.Length > 0 && !Regex.IsMatch(PhraseBox.Text, StringDecoder.DecodeText("ᓇᓅᓍᓅᓍᓅᓍᓅᓍᓅᓍᒍ")))
		{
			e.Cancel = true;
			PhraseBox.Select(0, PhraseBox.Text.Length);
			Errors.SetError(HeaderPicture, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓞᓜᓎᒉᓊᒉᒞᒖᓍᓒᓐᓒᓝᒉᓣᓒᓙᒉᓌᓘᓍᓎᒗ"));
		}
		else
		{
			Errors.SetError(HeaderPicture, StringDecoder.DecodeText(""));
		}
	}

	internal void CommitTertiaryValue(object sender, EventArgs e)
	{
		HeaderPicture.Hide();
		// The prompt appears only when the text is non-empty and differs from the current prefix.
		// Yes runs command 2801 with the text. No stores the prefix and saves it without running
		// the command. Any other result, such as closing the box, changes nothing.
		if (PhraseBox.Text.Length > 0 && MainForm.GreetingPrefix != PhraseBox.Text)
		{
			DialogResult result = MessageBox.Show(StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒹᓛᓎᓜᓎᓝᓜᒉᓏᓘᓛᒉᓝᓑᓒᓜᒉᓣᓒᓙᒉᓌᓘᓍᓎᒨᒉᒉᒉᑳᑳᒉᒉᒉᒉᒉᒉᒉ㒋ᒉᒬᓑᓊᓗᓐᓎᒉᓝᓛᓊᓏᓏᓒᓌᒉᓛᓘᓊᓍᓜᑳᒉᒉᒉᒉᒉᒉᒉ㒋ᒉᒪᓍᓍᒉᓛᓊᓍᓒᓘᒉᓜᓝᓊᓝᓒᓘᓗᓜᑳᒉᒉᒉᒉᒉᒉᒉ㒋ᒉᒪᓍᓍᒉᓠᓎᓊᓝᓑᓎᓛᒉᓜᓒᓝᓎᓜᑳ"), StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᒹᒪᒵᒉᓀᓎᓋᒉᒹᓛᓎᓜᓎᓝᓜ"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			switch (result)
			{
			default:
				return;
			case DialogResult.No:
				MainForm.GreetingPrefix = PhraseBox.Text;
				MainForm.SaveSettingsToRegistry();
				return;
			case DialogResult.Yes:
				break;
			}
			MainForm.ExecuteCommand(2801, PhraseBox.Text, null, null);
		}
	}

	internal void OnQuaternaryKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			InputTextBox.Undo();
		}
	}

	internal void ShowQuaternaryPanel(object sender, EventArgs e)
	{
		ProgressIcon.Show();
	}

	internal void ValidateQuaternaryText(object sender, CancelEventArgs e)
	{
		string errorText = StringDecoder.DecodeText("");
		// In display-only mode the raw text becomes the status. Otherwise the formatted number is
		// used, and the formatter reports problems through errorText.
		if (FormMainBRALERIX.DisplayOnly)
		{
			MainForm.CurrentStatus = InputTextBox.Text;
		}
		else
		{
			MainForm.CurrentStatus = PhoneNumberFormatter.FormatPhoneNumber(InputTextBox.Text, false, ref errorText);
		}
		// A formatter error blocks leaving the box only when the text is 1 to 4 characters long.
		// Empty text, or text of 5 or more characters, passes even with an error set.
		if (errorText != StringDecoder.DecodeText("") && InputTextBox.Text.Length > 0 && InputTextBox.Text.Length < 5)
		{
			e.Cancel = true;
			InputTextBox.Select(0, InputTextBox.Text.Length);
			Errors.SetError(ProgressIcon, FormMainBRALERIX.DisplayOnly ? StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓒᓗᓌᓕᓞᓍᓎᒉᓝᓑᓎᒉᓌᓘᓞᓗᓝᓛᓢᒉᓌᓘᓍᓎᒗ") : StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒚᒙᒖᓍᓒᓐᓒᓝᒉᒼᒲᒹᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒗ"));
		}
		else
		{
			Errors.SetError(ProgressIcon, StringDecoder.DecodeText(""));
		}
	}

	internal void ApplyQuaternaryText(object sender, EventArgs e)
	{
		// The lists are refreshed from the new status before the item is added.
		RefreshVoiceLists();
		ProgressIcon.Hide();
		AddItem(InputTextBox.Text, false);
	}

	internal void OnQuinaryKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			CommentBox.Undo();
		}
	}

	internal void ShowQuinaryPanel(object sender, EventArgs e)
	{
		CloseIcon.Show();
	}

	internal void ValidateQuinaryPattern(object sender, CancelEventArgs e)
	{
		// The text is stored before it is checked, so the stored value changes even when
		// validation then cancels. The pattern match ignores case.
		MainForm.PhoneNumberText = CommentBox.Text;
		if (CommentBox.Text.Length > 0 && !Regex.IsMatch(CommentBox.Text, StringDecoder.DecodeText("ᓇᓄᒪᒖᓃᒙᒖᒢᒗᓈᒎᒖᓆᒔᒩᓄᒪᒖᓃᒙᒖᒢᒗᒖᓆᒔᓅᒗᓄᒪᒖᓃᓆᓤᒛᒕᒝᓦᒍ"), RegexOptions.IgnoreCase))
		{
			e.Cancel = true;
			CommentBox.Select(0, CommentBox.Text.Length);
			Errors.SetError(CloseIcon, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᓗᒉᒼᒶᒼᒉᓎᒖᓖᓊᓒᓕᑳᓊᓍᓍᓛᓎᓜᓜᒉᓏᓘᓛᒉᓢᓘᓞᓛᒉᓌᓎᓕᓕᒉᓙᓑᓘᓗᓎᒕᑳᒑᓎᒗᓐᒗᒕᒉᒢᒡᒠᒟᒟᒟᒚᒛᒜᒝᒩᓟᓝᓎᓡᓝᒗᓌᓘᓖᒒ"));
		}
		else
		{
			Errors.SetError(CloseIcon, StringDecoder.DecodeText(""));
		}
	}

	internal void HideQuinaryPanel(object sender, EventArgs e)
	{
		RefreshVoiceLists();
		CloseIcon.Hide();
	}

	internal void OnFirstComboSelected(object sender, EventArgs e)
	{
		if (ModeBox.SelectedItem != null)
		{
			ModeBox.Text = ModeBox.SelectedItem.ToString();
			RefreshVoiceLists();
		}
	}

	internal void OnSecondComboSelected(object sender, EventArgs e)
	{
		if (VoiceBox.SelectedItem != null)
		{
			VoiceBox.Text = VoiceBox.SelectedItem.ToString();
			RefreshVoiceLists();
		}
	}

	internal void OnThirdComboSelected(object sender, EventArgs e)
	{
		if (CultureBox.SelectedItem != null)
		{
			CultureBox.Text = CultureBox.SelectedItem.ToString();
			RefreshVoiceLists();
		}
	}

	internal void RefreshVoiceLists()
	{
		// The first pass works from the stored status and number. The second works from the two
		// text boxes. Both write into the same combo boxes and fields by reference.
		ReminderParserInstance.Apply(MainForm.CurrentStatus, MainForm.PhoneNumberText, ref ModeBox, ref IsRecognizing, ref IsPaused, ref VoiceBox, ref CultureBox, ref DefaultWidth, ref Spacing);
		ReminderParserInstance.Apply(ref InputTextBox, ref CommentBox, ref ModeBox, ref IsRecognizing, ref IsPaused, ref VoiceBox, ref CultureBox, ref DefaultWidth, ref Spacing);
	}

	internal void OnFirstBrowseClicked(object sender, EventArgs e)
	{
		// Refilling the list can replace the box text, so the user's text is put back afterwards.
		// The same holds for the other two browse buttons.
		string previousText = ActionBox.Text;
		MainForm.SpeechDeviceManagerInstance.PopulateSreInputs(MainForm.PrimaryRecognizer, ref ActionBox);
		ActionBox.Text = previousText;
	}

	internal void OnSecondBrowseClicked(object sender, EventArgs e)
	{
		string previousText = TargetBox.Text;
		MainForm.SpeechDeviceManagerInstance.PopulateTtsOutputs(MainForm.PrimaryVoice, ref TargetBox);
		TargetBox.Text = previousText;
	}

	internal void OnThirdBrowseClicked(object sender, EventArgs e)
	{
		string previousText = DeviceBox.Text;
		VoiceRegistryStoreInstance.LoadVoiceList(ref DeviceBox);
		DeviceBox.Text = previousText;
	}

	internal void OnFirstComboDropdownClosed(object sender, EventArgs e)
	{
		if (ActionBox.SelectedItem != null)
		{
			ActionBox.Text = ActionBox.SelectedItem.ToString();
			// The dropdown is closed and the tab repainted before the recognizer is applied, so
			// the new choice shows while applying blocks.
			ActionBox.DroppedDown = false;
			GeneralTab.Update();
			MainForm.ApplyRecognizerSelection();
			StartButton.Focus();
		}
	}

	internal void OnSecondComboDropdownClosed(object sender, EventArgs e)
	{
		if (TargetBox.SelectedItem != null)
		{
			// The new voice is tested by speaking a short greeting. If that throws, the old
			// selection is restored and applied again. An apology is then tried in the old voice,
			// with its own failure ignored, and a message box follows.
			string previousText = TargetBox.Text;
			TargetBox.Text = TargetBox.SelectedItem.ToString();
			TargetBox.DroppedDown = false;
			GeneralTab.Update();
			MainForm.ApplyVoiceSelection();
			try
			{
				MainForm.PrimaryVoice.Speak(StringDecoder.DecodeText("ᒱᓒᒉ") + FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒗ"), MainForm.SpeakFlagsAlternate);
			}
			catch
			{
				TargetBox.Text = previousText;
				GeneralTab.Update();
				MainForm.ApplyVoiceSelection();
				try
				{
					MainForm.PrimaryVoice.Speak(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓜᓙᓎᓊᓔᒉᓘᓞᓝᒉᓘᓏᒉᓝᓑᓊᓝᒉᓍᓎᓟᓒᓌᓎᒗ"), MainForm.SpeakFlagsAlternate);
				}
				catch
				{
				}
				MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓠᓑᓎᓗᒉᓊᓝᓝᓎᓖᓙᓝᓒᓗᓐᒉᓝᓘᒉᓜᓙᓎᓊᓔᒉᓝᓑᓛᓘᓞᓐᓑᒉᒉᒉᑳᓝᓑᓊᓝᒉᓊᓞᓍᓒᓘᒉᓍᓎᓟᓒᓌᓎᒕᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓘᓌᓌᓞᓛᓜᒗ"), StringDecoder.DecodeText("ᒿᓘᓒᓌᓎᒗᒼᓙᓎᓊᓔᒉᒮᓛᓛᓘᓛ"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}
	}

	internal void OnVoiceComboChanged(object sender, EventArgs e)
	{
		if (DeviceBox.SelectedItem != null)
		{
			Cursor = Cursors.WaitCursor;
			DeviceBox.Text = DeviceBox.SelectedItem.ToString();
			DeviceBox.DroppedDown = false;
			// The index defaults to 10 when no known device name matches. The name is upper-cased,
			// trimmed and cut to 14 characters before comparing. For example, a 20-character name
			// is matched on its first 14 characters only. Matching names map to indexes 9 to 12.
			int languageIndex = 10;
			string deviceName = DeviceBox.Text.Trim().ToUpper();
			if (deviceName.Length > 14)
			{
				deviceName = deviceName.Substring(0, 14).Trim();
			}
			string text = deviceName;
			if (text == StringDecoder.DecodeText("ᒿᓀᒉᒴᒪᒽᒮ"))
			{
				languageIndex = 11;
			}
			else if (!(text == StringDecoder.DecodeText("ᒵᒱᒉᒶᒲᒬᒱᒪᒮᒵ")))
			{
				if (text == StringDecoder.DecodeText("ᒵᒱᒉᒶᒲᒬᒱᒮᒵᒵᒮ"))
				{
					languageIndex = 12;
				}
				else if (!(text == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒪᒷᒷᒪ")))
				{
					if (!(text == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒶᒪᒻᓂ")))
					{
						if (!(text == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒶᒲᒴᒮ")))
						{
							if (text == StringDecoder.DecodeText("ᒶᒲᒬᒻᒸᒼᒸᒯᒽᒉᒼᒪᒶ"))
							{
								languageIndex = 11;
							}
						}
						else
						{
							languageIndex = 10;
						}
					}
					else
					{
						languageIndex = 10;
					}
				}
				else
				{
					languageIndex = 9;
				}
			}
			else
			{
				languageIndex = 12;
			}
			// The language is set before the tab repaints and the session picks it up. The voice
			// session restarts only after that.
			LanguageBox.SelectedIndex = languageIndex;
			GeneralTab.Update();
			VoiceRegistryStoreInstance.SaveSelections(ref DeviceBox, ref LanguageBox);
			MainForm.StartVoiceSession();
			TrainButton.Focus();
			// The wait cursor is reset only on this path. An exception in the steps above leaves
			// the wait cursor showing.
			Cursor = Cursors.Default;
		}
	}

	internal void OnVoiceOptionChanged(object sender, EventArgs e)
	{
		if (LanguageBox.SelectedItem != null)
		{
			LanguageBox.Text = LanguageBox.SelectedItem.ToString();
			VoiceRegistryStoreInstance.SaveSelections(ref DeviceBox, ref LanguageBox);
			TrainButton.Focus();
		}
	}

	internal void OnFormShown(object sender, EventArgs e)
	{
		// Listening is marked on while the window handle is passed to the loader. It is turned off
		// again unless HoldStatus asks to keep it.
		MainForm.SetListeningState(true, StringDecoder.DecodeText("ᒶᓒᓌᒉᒽᓞᓗᓒᓗᓐᒉᓀᓒᓣᓊᓛᓍ"));
		MainForm.Loader.ShowRecognizerUI(base.Handle.ToInt32());
		if (!MainForm.HoldStatus)
		{
			MainForm.SetListeningState(false, StringDecoder.DecodeText("ᒶᓒᓌᒉᒽᓞᓗᓒᓗᓐᒉᓀᓒᓣᓊᓛᓍ"));
		}
	}

	internal void OnSpeakRequested(object sender, EventArgs e)
	{
		// The test runs only when the voice, the session and both selections exist. Otherwise
		// nothing is spoken or prepared.
		if (MainForm.PrimaryVoice != null && VoiceRegistryStoreInstance != null && DeviceBox.SelectedItem != null && LanguageBox.SelectedItem != null)
		{
			VoiceRegistryStoreInstance.SaveVoiceSelection(ref DeviceBox, ref LanguageBox);
			string deviceName = DeviceBox.SelectedItem.ToString();
			if (deviceName != StringDecoder.DecodeText(""))
			{
				MainForm.SuspendActivity(true, false, true, false);
				try
				{
					MainForm.PrimaryVoice.Resume();
					SpVoice voice = MainForm.PrimaryVoice;
					// The spoken string carries the language index less 10 as a markup value. For
					// example, index 12 gives 2 and index 9 gives -1.
					object[] parts = new object[7]
					{
						StringDecoder.DecodeText("ᒥᓛᓊᓝᓎᒉᓜᓙᓎᓎᓍᒦᒋ"),
						LanguageBox.SelectedIndex - 10,
						StringDecoder.DecodeText("ᒋᒧᒱᓎᓕᓕᓘᒉ"),
						FormMainBRALERIX.UserName,
						StringDecoder.DecodeText("ᒕᒉᓝᓑᓒᓜᒉᓒᓜᒉ"),
						deviceName,
						StringDecoder.DecodeText("ᒗᒥᒘᓛᓊᓝᓎᒧ")
					};
					voice.Speak(string.Concat(parts), MainForm.SpeakFlagsAlternate);
				}
				catch (Exception exception)
				{
					Logger.Log(StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒼᓙᓎᓊᓔᒿᓘᓒᓌᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
				}
			}
			VoiceRegistryStoreInstance.SaveSelectedVoice();
		}
	}

	internal void OnNumericChanged(object sender, EventArgs e)
	{
		// The level is set only when it differs from the current level. An unchanged value does
		// not reset the writer.
		if (LevelUpDown.Value != MainForm.SpokenNumberParserInstance.Precision)
		{
			MainForm.SpokenNumberParserInstance.SavePrecision(LevelUpDown);
		}
	}

	internal void OnFirstCheckChanged(object sender, EventArgs e)
	{
		// The checkbox turns the field and its label on or off together and sets the call flag
		// before settings are applied.
		PreviewText.Enabled = CaseCheck.Checked;
		CaseLabel.Enabled = CaseCheck.Checked;
		MainForm.IsCallActive = CaseCheck.Checked;
		MainForm.ApplyCommandSettings(false);
	}

	internal void OnSecondCheckChanged(object sender, EventArgs e)
	{
		FilterBox.Enabled = WildcardCheck.Checked;
		WildcardLabel.Enabled = WildcardCheck.Checked;
		MainForm.IsLineInFocus = WildcardCheck.Checked;
		MainForm.ApplyCommandSettings(true);
	}

	internal void OnFirstFieldKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			FilterBox.Undo();
		}
	}

	internal void OnSecondFieldKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			PreviewText.Undo();
		}
	}

	internal void ShowFirstFieldPanel(object sender, EventArgs e)
	{
		PreviewImage.Show();
	}

	internal void ShowSecondFieldPanel(object sender, EventArgs e)
	{
		PreviewIcon.Show();
	}

	internal void HideFirstFieldPanel(object sender, EventArgs e)
	{
		MainForm.ApplyCommandSettings(true);
		PreviewImage.Hide();
	}

	internal void HideSecondFieldPanel(object sender, EventArgs e)
	{
		MainForm.UpdateRecognitionText();
		PreviewIcon.Hide();
	}

	internal void OnSpinnerValueChanged(object sender, EventArgs e)
	{
		// Both the change event and key-up store the value and save it. Key-up also catches a
		// typed value at once, and each key-up saves again.
		TimeoutSeconds = RepeatUpDown.Value;
		MainForm.SaveSettingsToRegistry();
	}

	internal void OnSpinnerKeyUp(object sender, KeyEventArgs e)
	{
		TimeoutSeconds = RepeatUpDown.Value;
		MainForm.SaveSettingsToRegistry();
	}

	internal void OnToggleCheckedChanged(object sender, EventArgs e)
	{
		// With automatic read-aloud off, toggling neither stores the flag nor changes the saved
		// state.
		if (MainForm.AutoReadAloud)
		{
			WriteStoredFlag(((CheckBox)sender).Checked);
			MainForm.IsVoiceTagSaved = ((CheckBox)sender).Checked;
			SourceBox.Enabled = MainForm.IsVoiceTagSaved;
			if (!MainForm.IsBusy)
			{
				MainForm.UpdateRecognitionText();
			}
		}
	}

	internal void OnToggleKeyPressEscapeUndo(object sender, KeyPressEventArgs e)
	{
		if (e.KeyChar == '\u001b')
		{
			e.Handled = true;
			SourceBox.Undo();
		}
	}

	internal void ShowToggleDetailPanel(object sender, EventArgs e)
	{
		if (!MainForm.IsBusy)
		{
			SourceIcon.Show();
		}
	}

	internal void ValidateToggleDetailText(object sender, CancelEventArgs e)
	{
		// The detail text must match the decoded pattern in full. On failure the message depends
		// on the cause: empty text, more than 10 digits once the terminator character is removed,
		// or any other mismatch.
		if (!Regex.IsMatch(SourceBox.Text, StringDecoder.DecodeText("ᓅᒪᓅᓍᓤᒚᒕᒚᒙᓦᒌᒨᓅᓣ")))
		{
			e.Cancel = true;
			if (SourceBox.Text.Length < 1)
			{
				Errors.SetError(SourceIcon, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᓝᒉᓕᓎᓊᓜᓝᒉᓘᓗᓎᒉᓍᓒᓐᓒᓝᒗ"));
			}
			else if (SourceBox.Text.Replace(StringDecoder.DecodeText("ᒌ"), StringDecoder.DecodeText("")).Length > 10)
			{
				Errors.SetError(SourceIcon, StringDecoder.DecodeText("ᒶᓊᓡᓒᓖᓞᓖᒉᒹᒲᒷᒉᓕᓎᓗᓐᓝᓑᒉᓒᓜᒉᒚᒙᒉᓍᓒᓐᓒᓝᓜᒗ"));
			}
			else
			{
				Errors.SetError(SourceIcon, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓗᓞᓖᓎᓛᓒᓌᒉᓍᓒᓐᓒᓝᓜᒉᓘᓗᓕᓢᒗ"));
			}
		}
		else
		{
			Errors.SetError(SourceIcon, StringDecoder.DecodeText(""));
		}
	}

	internal void CommitToggleDetailText(object sender, EventArgs e)
	{
		if (MainForm.AutoReadAloud)
		{
			// The stored text always ends with the terminator character, which is added here if it
			// is missing.
			if (!SourceBox.Text.EndsWith(StringDecoder.DecodeText("ᒌ")))
			{
				SourceBox.Text += StringDecoder.DecodeText("ᒌ");
			}
			WriteStoredText(SourceBox.Text);
		}
		SourceIcon.Hide();
		MainForm.UpdateRecognitionText();
	}

	internal void LoadDetailText()
	{
		if (MainForm.AutoReadAloud)
		{
			SourceBox.Show();
		}
		try
		{
			// If reading or decrypting the stored text fails, a default value is shown and written
			// back, so the next read finds a value.
			SourceBox.Text = ReadStoredText();
		}
		catch
		{
			SourceBox.Text = StringDecoder.DecodeText("ᒙᒌ");
			WriteStoredText(StringDecoder.DecodeText("ᒙᒌ"));
		}
	}

	internal void LoadToggleState()
	{
		if (MainForm.AutoReadAloud)
		{
			EnableCheck.Show();
		}
		EnableCheck.Checked = ReadStoredFlag();
		MainForm.IsVoiceTagSaved = EnableCheck.Checked;
		SourceBox.Enabled = MainForm.IsVoiceTagSaved;
	}

	internal bool MatchesDetailText(string text)
	{
		// The input is upper-cased, but the stored text, with its terminator removed, is compared
		// as stored. An ordinal-style equality is required, and CompareTo returns 0 only on an
		// exact match under current culture rules.
		return text.ToUpper().CompareTo(ReadStoredText().Replace(StringDecoder.DecodeText("ᒌ"), StringDecoder.DecodeText(""))) == 0;
	}

	internal string ReadStoredText()
	{
		string value = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒹᓊᓜᓜᓠᓘᓛᓍᒽᓘᓗᓎᓜ"), 0);
		// The value is kept encrypted in the registry and decrypted on each read. The false flag
		// passed here is the same one used when writing.
		return AppResources.euw(value, false);
	}

	internal void WriteStoredText(string value)
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒹᓊᓜᓜᓠᓘᓛᓍᒽᓘᓗᓎᓜ"), AppResources.EncodeValue(value, false));
	}

	internal bool ReadStoredFlag()
	{
		string value = (string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒾᓜᓎᒹᓊᓜᓜᓠᓘᓛᓍᒽᓘᓗᓎᓜ"), 0);
		return value.ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
	}

	internal void WriteStoredFlag(bool value)
	{
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), StringDecoder.DecodeText("ᒾᓜᓎᒹᓊᓜᓜᓠᓘᓛᓍᒽᓘᓗᓎᓜ"), value);
	}
}
