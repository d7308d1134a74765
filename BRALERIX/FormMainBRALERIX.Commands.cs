using Microsoft.Win32;
using SpeechLib;
using System;
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace BRALERIX
{
	internal partial class FormMainBRALERIX : Form
	{
		internal void RefreshVoiceStatus(bool highlight)
		{
			// Nothing is done unless auto-start is on and the SIP phone and its control both
			// exist.
			if (!IsAutoStart  ||  this.SipPhone == null  ||  this.SipPhone.SipControl == null)
			{
				return;
			}
			this.SipPhone.SetSuppressRegistration(true);
			this.UpdateSipDisplay();
			if (highlight)
			{
				this.CallerLabel.ForeColor = Color.Sienna;
			}
			this.SipPhone.SetStatus(StringDecoder.DecodeText("ᒙ"));
			this.SipPhone.SetHighlight(highlight);
			this.FormatCallerLabel(ref this.CallerLabel);
			this.SipPhone.SetTitleLabel(ref this.CallerLabel);
			this.SipPhone.ApplyAudioLevels(this.SpeechDeviceManagerInstance.GetTtsDeviceIndex(), this.SpeechDeviceManagerInstance.GetSreDeviceIndex());
		}

		internal bool PrepareRecognizer()
		{
			if (DisplayOnly)
			{
				if (this.SkypeControllerInstance == null)
				{
					this.SkypeControllerInstance = new SkypeController();
				}
				this.MenuAutoAnswerItem.Enabled = true;
				// The status handlers are attached only once, guarded by IsPhonebookLoaded, so
				// reconnecting does not subscribe them twice.
				if (this.SkypeControllerInstance.TryConnect(ref this.RegistrySpeechSettingsInstance, ref this.SecondaryRecognizer))
				{
					if (!this.IsPhonebookLoaded)
					{
						this.SkypeControllerInstance.GeneralStatusChanged += new SkypeController.GeneralStatusHandler(this.ApplyPlaybackState);
						this.SkypeControllerInstance.DtmfReceived += new SkypeController.DtmfReceivedHandler(this.OnRepeatDelay);
						this.IsPhonebookLoaded = true;
					}
					return true;
				}
			}
			return false;
		}

		internal void InitializeTimers()
		{
			// The call state and announcement timer are created only once, in display-only mode.
			// The export timer is created once in any mode.
			if (DisplayOnly  &&  this.ActiveCallStateInstance == null)
			{
				this.ActiveCallStateInstance = new ActiveCallState();
				this.ActiveCallStateInstance.Attach(ref this.SpeechDeviceManagerInstance);
				this.ActiveCallStateInstance.SetActivityHandler(new ActiveCallState.ActivityHandler(this.HandleIdleTimeout));
				this.AnnouncementTimer = new System.Windows.Forms.Timer();
				this.AnnouncementTimer.Interval = 100;
				this.AnnouncementTimer.Tick += this.OnRepeatTimerTick;
			}
			this.DataViewHostInstance.LoadToggleState();
			this.DataViewHostInstance.LoadDetailText();
			if (this.ExportTimer == null)
			{
				this.ExportTimer = new System.Windows.Forms.Timer();
				this.ExportTimer.Interval = 3000;
				this.ExportTimer.Tick += this.OnStopTimerTick;
			}
		}

		internal void ApplyControlSettings(ref ComboBox comboBox, ref ListBox listBox, ref CheckedListBox commandList, bool resetItems, bool keepSelection)
		{
			if (AdvancedMode)
			{
				if (Active)
				{
					this.OutlookSessionInstance.Pause();
				}
				this.DataViewHostInstance.ErrorLabel.Hide();
				this.ContactGrammarManagerInstance.LoadGrammarInto(ref comboBox, ref listBox, ref commandList, resetItems, keepSelection);
				this.DataViewHostInstance.LoadTypeSelection();
				// Resume is guarded against a null OutlookSessionInstance, while Pause above is not. Pause
				// therefore assumes OutlookSessionInstance exists whenever Active is set.
				if (Active && this.OutlookSessionInstance != null)
				{
					this.OutlookSessionInstance.Resume();
				}
				this.ContactGrammarManagerInstance.RemoveFromCheckedList(ref commandList, Active, DisplayOnly);
				// The grammars are built first and then committed in pairs. A failed commit is
				// logged and does not stop the remaining commits.
				this.ContactGrammarManagerInstance.BuildGrammar(ref this.GrammarSlot04, ref this.GrammarSlot05, ref this.ConfirmGrammar, 3600);
				if (!this.TryCommitGrammar(ref this.GrammarSlot04, ref this.ControlGrammar))
				{
					ErrorLogger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
				}
				if (!this.TryCommitGrammar(ref this.GrammarSlot05, ref this.DictationGrammar))
				{
					ErrorLogger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓊᓕᒖᓘᓞᓝᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
				}
				if (!this.TryCommitGrammar(ref this.ConfirmGrammar, ref this.GrammarSlot40))
				{
					ErrorLogger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓙᓢᓒᓗᓐᒉᓝᓑᓎᒉᓜᓎᓗᓍᒉᓖᓎᓜᓜᓊᓐᓎᒉᓐᓛᓊᓖᓖᓊᓛᒉᓝᓘᒉᒼᒲᒹ"));
				}
				if (Active && this.CalendarPanelInstance != null)
				{
					this.CalendarPanelInstance.LoadSettings(commandList.Items);
				}
				if (this.SipPhone != null)
				{
					this.SipPhone.ContactListBox.Items.Clear();
					this.SipPhone.ContactListBox.Items.AddRange(this.DataViewHostInstance.ItemList2.Items);
				}
			}
		}

		internal void SaveSettingsToRegistry()
		{
			// The settings key is created if it does not exist. A null key skips the save and the
			// status refresh.
			RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"));
			if (registryKey != null)
			{
				registryKey.SetValue(StringDecoder.DecodeText("ᒷᓘᒻᓎᓜᓙᓘᓗᓜᓎᒽᓒᓖᓎᒸᓞᓝ"), this.DataViewHostInstance.TimeoutSeconds);
				registryKey.SetValue(StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ"), UserName);
				registryKey.SetValue(StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎ"), this.DisplayName);
				registryKey.SetValue(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᓃᓒᓙᒬᓘᓍᓎ"), this.GreetingPrefix);
				registryKey.SetValue(StringDecoder.DecodeText("ᒾᓜᓎᒬᓊᓕᓕᓒᓗᒼᓎᓌᓞᓛᓒᓝᓢ"), this.IsCallActive);
				registryKey.SetValue(StringDecoder.DecodeText("ᒬᓊᓕᓕᓒᓗᒼᓎᓌᓞᓛᓒᓝᓢᒹᓑᓛᓊᓜᓎ"), AppResources.EncodeValue(this.DialedDigits, false));
				registryKey.SetValue(StringDecoder.DecodeText("ᒾᓜᓎᓀᓊᓔᓎᓞᓙᒼᓎᓌᓞᓛᓒᓝᓢ"), this.IsLineInFocus);
				registryKey.SetValue(StringDecoder.DecodeText("ᓀᓊᓔᓎᓞᓙᒼᓎᓌᓞᓛᓒᓝᓢᒹᓑᓛᓊᓜᓎ"), AppResources.EncodeValue(this.PendingCommand, false));
				registryKey.SetValue(StringDecoder.DecodeText("ᒽᓘᓞᓌᓑᒽᓘᓗᓎᒵᓘᓌᓔ"), this.IsLineHungUp);
				// DataViewHostInstance is dereferenced unconditionally above, so this null check does not
				// protect the earlier writes.
				if (this.DataViewHostInstance != null)
				{
					registryKey.SetValue(StringDecoder.DecodeText("ᒹᓎᓛᓜᓘᓗᓊᓕᓒᓣᓎᓍᒬᓕᓘᓜᓒᓗᓐ"), this.DataViewHostInstance.FilteredLines);
				}
				registryKey.Close();
				this.SettingsPanelInstance.RefreshStatus();
			}
		}

		internal void UpdateRecognitionText()
		{
			// The digit grammars are reloaded only when the trimmed preview text has changed. The
			// settings are saved either way.
			if (this.DialedDigits != this.DataViewHostInstance.PreviewText.Text.Trim())
			{
				this.DialedDigits = this.DataViewHostInstance.PreviewText.Text.Trim();
				string pstrID = "";
				string pstrUserID = "";
				if (this.DataViewHostInstance.EnableCheck.Checked)
				{
					string text = this.DataViewHostInstance.SourceBox.Text;
					// Each character of the source text is followed by a separator, so every
					// character is treated as a separate token.
					for (int i = 0; i < text.Length; i++)
					{
						pstrUserID = pstrUserID + text.Substring(i, 1) + StringDecoder.DecodeText("ᒉ");
					}
				}
				this.SpeechGrammarBuilderInstance.RebuildPhraseRule(ref this.GrammarSlot22, this.DialedDigits, pstrUserID, ref pstrID);
				this.SpeechGrammarBuilderInstance.RebuildPhraseRule(ref this.GrammarSlot56, this.DialedDigits, pstrUserID, ref pstrID);
			}
			this.SaveSettingsToRegistry();
		}

		internal void RefreshFilterLists()
		{
			this.SpeechGrammarBuilderInstance.UpdateMainRule(ref this.CommandGrammar, this.DataViewHostInstance.FilteredLines);
			this.SpeechGrammarBuilderInstance.UpdateMainRule(ref this.GrammarSlot60, this.DataViewHostInstance.FilteredLines);
			this.SaveSettingsToRegistry();
		}

		internal void ApplyCommandSettings(bool readFilter)
		{
			// While busy, no name or wildcard grammars are rebuilt and nothing is saved.
			if (this.IsBusy)
			{
				return;
			}
			this.DisplayName = this.DataViewHostInstance.NoteBox.Text.Trim();
			string pstrID = "";
			this.SpeechGrammarBuilderInstance.ConfigureRulePair(ref this.GrammarSlot30, ref this.GrammarSlot07, this.DisplayName, ref pstrID);
			this.SpeechGrammarBuilderInstance.RebuildCommandRule(ref this.GrammarSlot30, this.DisplayName, ref pstrID);
			this.SpeechGrammarBuilderInstance.RebuildAlternateRule(ref this.GrammarSlot30, this.DisplayName, ref pstrID);
			this.TryCommitGrammar(ref this.GrammarSlot30, ref this.GrammarSlot64);
			this.TryCommitGrammar(ref this.GrammarSlot07, ref this.GrammarSlot41);
			// With readFilter false, the stored IsLineInFocus and PendingCommand values are
			// reused.
			if (readFilter)
			{
				this.IsLineInFocus = this.DataViewHostInstance.WildcardCheck.Checked;
				this.PendingCommand = this.DataViewHostInstance.FilterBox.Text.Trim();
			}
			pstrID = "";
			this.SpeechGrammarBuilderInstance.AddResponseTransition(ref this.GrammarSlot02, ref pstrID, this.DisplayName, this.IsLineInFocus, this.PendingCommand);
			this.TryCommitGrammar(ref this.GrammarSlot02, ref this.GrammarSlot36);
			this.SaveSettingsToRegistry();
		}

		internal void SetVoiceState()
		{
			this.SpeechDeviceManagerInstance.SetVoiceMode(ref this.PrimaryVoice, AudioRoute.Local);
		}

		internal void StartVoiceSession()
		{
			try
			{
				if (this.SipPhone != null)
				{
					this.SipPhone.ResetCallState(false);
				}
				this.SpeechDeviceManagerInstance.ConfigureSipAudio(ref this.SipPhone, ref this.PrimaryVoice, ref this.SecondaryVoice, ref this.TertiaryVoice, ref this.QuaternaryVoice);
				this.PrimaryVoice.Speak(StringDecoder.DecodeText("ᒱᓒᒉ") + UserName + StringDecoder.DecodeText("ᒗ"), this.SpeakFlagsAlternate);
				this.Cursor = Cursors.Default;
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒯᓒᓗᓒᓜᓑᒬᓑᓊᓗᓐᓒᓗᓐᒼᓎᓕᓎᓌᓝᓎᓍᒿᓘᓒᓌᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			}
		}

		internal void AppendLogEntries(ArrayList entries)
		{
			string pstrID = "";
			this.SpeechGrammarBuilderInstance.BuildWordListGrammar(ref this.GrammarSlot03, 11194703, ref pstrID, 3300, entries);
			this.TryCommitGrammar(ref this.GrammarSlot03, ref this.GrammarSlot37);
		}

		internal void DisplayText(string typeName)
		{
			this.DataViewHostInstance.SelectTypeByName(typeName);
		}

		internal void ResetRecognitionState()
		{
			this.DataViewHostInstance.RemoveInvalidEntries();
			this.DataViewHostInstance.SetEditState(false, true);
			this.BrowserPanelInstance.ShowItem(-1);
			this.BrowserPanelInstance.ApplyItems();
			this.SettingsPanelInstance.SetStatusText(StringDecoder.DecodeText("ᒹᒪᒵᒉᓀᓎᓋ"));
			this.SyncGrammarPresets();
			this.DataViewHostInstance.BindGrid();
		}

		internal void ConfigureDefaultCommands(bool showAll)
		{
			try
			{
				this.DataViewHostInstance.LoadData();
				this.DataViewHostInstance.RemoveInvalidEntries();
				if (showAll)
				{
					this.DataViewHostInstance.SetEditState(false, true);
					this.BrowserPanelInstance.ShowItem(0);
					this.BrowserPanelInstance.ShowItem(1);
					this.BrowserPanelInstance.ShowItem(2);
					this.BrowserPanelInstance.ShowItem(3);
					this.BrowserPanelInstance.ShowItem(4);
					this.BrowserPanelInstance.ShowItem(5);
					this.BrowserPanelInstance.ShowItem(6);
					this.BrowserPanelInstance.ShowItem(7);
					this.BrowserPanelInstance.ShowItem(8);
					this.BrowserPanelInstance.ApplyItems();
					this.SyncGrammarPresets();
					this.DataViewHostInstance.BindGrid();
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒻᓎᓏᓛᓎᓜᓑᒹᓛᓎᓜᓎᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			}
		}

		internal string NormalizeText(string text)
		{
			string[,] array = new string[4, 2];
			array[0, 0] = StringDecoder.DecodeText("ᒑᒗᒓᒨᒒᒉᒓᓅᒑᒑᓄᓇᒒᓆᒓᒨᒒᒉᒓᓅᒒᒉᒓᒑᒗᒓᒒᒓ");
			array[0, 1] = StringDecoder.DecodeText("ᒍᒚᒕᒉᒍᒛᒕᒉᒍᒜ");
			array[1, 0] = StringDecoder.DecodeText("ᒖ");
			array[1, 1] = StringDecoder.DecodeText("ᒉ");
			array[2, 0] = StringDecoder.DecodeText("ᒘ");
			array[2, 1] = StringDecoder.DecodeText("ᒉ");
			array[3, 0] = StringDecoder.DecodeText("ᒉᒔ");
			array[3, 1] = StringDecoder.DecodeText("ᒉ");
			try
			{
				// array.Length counts every cell of the 4x2 table, so dividing by 2 gives the
				// number of pattern/replacement rows. The rows are applied in order, each one on
				// the result of the row before.
				for (int i = 0; i < array.Length / 2; i++)
				{
					text = Regex.Replace(text, array[i, 0], array[i, 1]);
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒻᓎᓖᓘᓟᓎᒹᓊᓛᓎᓗᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			}
			// If a pattern throws, the text is still returned with the replacements made before
			// the failure.
			return text.Trim();
		}

		internal void HandleIdleTimeout(int streamNumber, object streamPosition)
		{
			if (this.IsPrimaryEngineActive())
			{
				return;
			}
			if (this.IsAnnouncementQueued && !this.IsNetworkAvailable)
			{
				return;
			}
			this.VolumeTimer.Stop();
			// Only the first test checks RuleTypeBox and RuleActiveBox; by this point
			// IsPrimaryEngineActive() has already returned false.
			if ((this.DataViewHostInstance.RuleTypeBox.SelectedIndex == 0  &&  this.IsPrimaryEngineActive())  ||  (this.DataViewHostInstance.RuleActiveBox.SelectedIndex == 0  &&  this.IsPrimaryEngineActive()))
			{
				this.SpeechTranscriptFormInstance.AppendTranscriptText(StringDecoder.DecodeText("ᒋᒪᓗᓢᒼᓘᓞᓗᓍᒋᒉᒲᓗᓝᓎᓛᓛᓞᓙᓝᑳ"));
				this.QueueAction(30, true, StringDecoder.DecodeText("ᒹᓑᓛᓊᓜᓎᒉᒼᓝᓊᓛᓝ"));
			}
		}

		internal bool IsBusy2()
		{
			return (this.HighAccuracy  &&  this.WavePlayerInstance != null  &&  this.WavePlayerInstance.IsActive)  ||  (this.PrimaryVoice.Status.RunningState == SpeechRunState.SRSEIsSpeaking  &&  this.LastCommandHeard.Length > 100);
		}

		internal void OnTimeoutTick(object sender, EventArgs e)
		{
			if (this.IsRecognitionPaused)
			{
				return;
			}
			this.VolumeTimer.Stop();
			this.SpeechTranscriptFormInstance.AppendTranscriptText(StringDecoder.DecodeText("ᒷᓘᒉᒻᓎᓌᓘᓐᓗᓒᓝᓒᓘᓗᒣᒉᓋᓊᓛᓐᓎᒉᓒᓗᒗᑳ"));
			this.QueueAction(30, true, StringDecoder.DecodeText("ᒫᓊᓛᓐᓎᒉᒲᓗ"));
		}

		internal int GetRuleConfidence(ISpeechPhraseRule rule)
		{
			int result = 0;
			try
			{
				float engineConfidence = rule.EngineConfidence;
				// Rounds the confidence to two decimals and scales it to a percentage, e.g. 0.8765
				// becomes 0.88, which becomes 88. A failed read returns 0.
				result = (int)(100.0 * Math.Round((double)engineConfidence, 2));
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒮᓗᓐᓒᓗᓎᒬᓘᓗᓏᓒᓍᓎᓗᓌᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			}
			return result;
		}

		internal FormMainBRALERIX.RecognitionResult ParseRecoResult(ISpeechRecoResult recoResult)
		{
			FormMainBRALERIX.RecognitionResult result = default(FormMainBRALERIX.RecognitionResult);
			result.Rule.Id = recoResult.PhraseInfo.Rule.Id;
			result.Phrase.Text = recoResult.PhraseInfo.GetText(0, -1, true);
			result.Phrase.RawText = recoResult.PhraseInfo.GetText(0, -1, false);
			// A null Elements or Properties collection yields a Count of 0 and leaves Items null.
			// Callers loop on Count, so they never touch Items in that case.
			if (recoResult.PhraseInfo.Elements == null)
			{
				result.Elements.Count = 0;
			}
			else
			{
				result.Elements.Count = recoResult.PhraseInfo.Elements.Count;
				result.Elements.Items = new ArrayList(0);
				for (int i = 0; i < result.Elements.Count; i++)
				{
					FormMainBRALERIX.PhraseElement element = default(FormMainBRALERIX.PhraseElement);
					element.Text = recoResult.PhraseInfo.Elements.Item(i).DisplayText;
					result.Elements.Items.Add(element);
				}
			}
			if (recoResult.PhraseInfo.Properties == null)
			{
				result.Properties.Count = 0;
			}
			else
			{
				result.Properties.Count = recoResult.PhraseInfo.Properties.Count;
				// Items is allocated only when Count > 0, so with a zero count it stays null.
				if (result.Properties.Count > 0)
				{
					result.Properties.Items = new ArrayList(0);
					for (int j = 0; j < result.Properties.Count; j++)
					{
						FormMainBRALERIX.PhraseProperty property = default(FormMainBRALERIX.PhraseProperty);
						property.Id = recoResult.PhraseInfo.Properties.Item(j).Id;
						property.FirstElement = recoResult.PhraseInfo.Properties.Item(j).FirstElement;
						property.ElementCount = recoResult.PhraseInfo.Properties.Item(j).NumberOfElements;
						property.Name = recoResult.PhraseInfo.Properties.Item(j).Name;
						property.Value = recoResult.PhraseInfo.Properties.Item(j).Value;
						result.Properties.Items.Add(property);
					}
				}
			}
			return result;
		}

		internal string[] GetPropertyValues(FormMainBRALERIX.RecognitionResult result, ref int[] propertyIds)
		{
			int count = result.Properties.Count;
			// Both output arrays are sized from the property count, so an empty result returns
			// empty arrays. A null property value is replaced with a fixed text.
			propertyIds = new int[count];
			string[] array = new string[count];
			this.ConfigPath = result.Phrase.Text.ToString();
			try
			{
				for (int i = 0; i < count; i++)
				{
					FormMainBRALERIX.PhraseProperty property = (FormMainBRALERIX.PhraseProperty)result.Properties.Items[i];
					propertyIds[i] = property.Id;
					if (property.Value != null)
					{
						array[i] = property.Value.ToString();
					}
					else
					{
						array[i] = StringDecoder.DecodeText("ᒙ");
					}
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒻᓎᓌᓘᒻᓎᓜᓞᓕᓝᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
				this.SpeakText(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + UserName + StringDecoder.DecodeText("ᒕᒉᒲᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓐᓞᓛᓎᒉᓘᓞᓝᒉᓝᓑᓘᓜᓎᒉᓠᓘᓛᓍᓜᒗ"));
			}
			return array;
		}

		/// <summary>
		/// Works out the words of a spoken sum (rule 3000) with the spoken number parser, in the order the
		/// grammar builds them: the phrase is cut at each operation word of NumberWords, and each operation
		/// is applied in turn to the running result. An item is read as a whole number from its first digit,
		/// with the linking word dropped, plus the fraction after the decimal keyword; a sign term before it
		/// makes it negative, a term that names the last answer reads Accumulator, the number term reads pi,
		/// and the root term takes the number after it. The result is given rounded to the precision the
		/// Settings page stores, or ApplyOperation's message.
		/// </summary>
		internal string CalculateSpokenText(string text)
		{
			SpokenNumberParser parser = this.SpokenNumberParserInstance;
			string[] answerTerms = new string[] { StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓗᓞᓖᓋᓎᓛ"), StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓊᓗᓜᓠᓎᓛ"), StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓛᓎᓜᓞᓕᓝ"), StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓟᓊᓕᓞᓎ"), StringDecoder.DecodeText("ᓝᓑᓎᒉᓕᓊᓜᓝᒉᓛᓎᓜᓞᓕᓝ") };
			string linkingWord = " " + StringDecoder.DecodeText("ᓊᓗᓍ") + " ";
			int position = 0;
			int operation = 0;
			int pending = -1;
			bool root = false;
			double result = 0;
			string message = "";
			string rest = text;
			bool found = parser.FindFirstNumberWord(rest, ref position, ref operation);
			if (!found)
			{
				return message;
			}
			while (true)
			{
				string whole = "";
				string fraction = "";
				parser.SplitAtKeyword((" " + (found ? rest.Substring(0, position) : rest) + " ").Replace(linkingWord, " "), ref whole, ref fraction);
				int start = 0;
				while (start < whole.Length && !parser.ContainsSymbol(whole.Substring(start, 1)))
				{
					start++;
				}
				string words = whole.Substring(0, start);
				bool answer = Array.Exists(answerTerms, term => words.Contains(term));
				bool pi = words.Contains(StringDecoder.DecodeText("ᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓙᓒᓎ"));
				// Words with no number and no term (the opening words, or nothing between two
				// operation words) leave the running result and the operation waiting.
				if (answer || pi || start < whole.Length || fraction != "")
				{
					double number = answer ? parser.Accumulator : (pi ? Math.PI : parser.ParseLargeNumber(whole.Substring(start)) + parser.ParseFraction(fraction));
					if (words.Contains(StringDecoder.DecodeText("ᓗᓎᓐᓊᓝᓒᓟᓎ")))
					{
						number = -number;
					}
					if (root)
					{
						number = parser.ApplyOperation(number, 0, 11, ref message);
					}
					if (pending > -1 && message == "")
					{
						number = parser.ApplyOperation(result, number, pending, ref message);
					}
					if (message != "")
					{
						return message;
					}
					result = number;
					pending = -1;
					root = false;
				}
				if (!found)
				{
					break;
				}
				rest = rest.Substring(position);
				parser.TryConsumeNumberWord(ref rest, ref operation);
				if (operation == 11)
				{
					root = true;
				}
				else
				{
					pending = operation;
				}
				found = parser.FindFirstNumberWord(rest, ref position, ref operation);
			}
			parser.Accumulator = result;
			return parser.ExpandShorthand(Math.Round(result, parser.LoadPrecision()).ToString());
		}

		internal string[] GetElementTexts(FormMainBRALERIX.RecognitionResult result)
		{
			int count = result.Elements.Count;
			string[] array = new string[count];
			try
			{
				for (int i = 0; i < count; i++)
				{
					array[i] = ((FormMainBRALERIX.PhraseElement)result.Elements.Items[i]).Text;
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒻᓎᓌᓘᒻᓎᓜᓞᓕᓝᒮᓕᓎᓖᓎᓗᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
				this.SpeakText(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + UserName + StringDecoder.DecodeText("ᒕᒉᒲᒉᓌᓘᓞᓕᓍᓗᒐᓝᒉᓖᓊᓔᓎᒉᓝᓑᓊᓝᒉᓘᓞᓝᒗ"));
			}
			return array;
		}

		internal string GetPhraseText(FormMainBRALERIX.RecognitionResult result)
		{
			string text = "";
			try
			{
				// When properties exist, the text comes only from the elements that the first
				// property spans (FirstElement .. FirstElement+ElementCount-1). Otherwise the full
				// phrase text is used.
				if (result.Properties.Count > 0)
				{
					FormMainBRALERIX.PhraseProperty property = (FormMainBRALERIX.PhraseProperty)result.Properties.Items[0];
					int num = property.FirstElement;
					int count = property.ElementCount;
					for (int i = 0; i < count; i++)
					{
						text = text + ((FormMainBRALERIX.PhraseElement)result.Elements.Items[num + i]).Text + StringDecoder.DecodeText("ᒉ");
					}
					// An empty char array trims whitespace, which drops the separator added after
					// the last element.
					text = text.TrimEnd(new char[0]);
				}
				else
				{
					text = result.Phrase.Text;
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒽᓑᓎᒻᓎᓌᓘᓛᓍᒼᓝᓛᓒᓗᓐᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			}
			return text;
		}

		internal void AdjustMicrophoneLevel(bool silent)
		{
			// Needs at least ten samples; only the entries at indices 8 and 9 are averaged, and
			// with fewer than ten the history is left as it is.
			if (this.CallHistory.Count > 9)
			{
				// Integer average of the last two samples, e.g. 60 and 44 give 52.
				int num = ((int)this.CallHistory[8] + (int)this.CallHistory[9]) / 2;
				// A level above 50 counts as too loud; a level below 25 counts as too quiet, but
				// only while IsConferenceActive is false. A zero average changes nothing.
				if (num > 50 || (num < 25 && num > 0 &&  !this.IsConferenceActive))
				{
					// The factor scales the level toward 40 when it is loud and toward 30 when it
					// is quiet, e.g. 40/52 ≈ 0.77 and 30/20 = 1.5.
					decimal factor = (num > 50) ? (new decimal(40) / num) : (new decimal(30) / num);
					// Caps the boost at 1.5, so a very low level such as 10 (30/10 = 3) is still
					// raised by no more than 1.5.
					if (factor > new decimal(15, 0, 0, false, 1))
					{
						factor = new decimal(15, 0, 0, false, 1);
					}
					// A factor below 0.8 means the level is well above target; the warning and
					// queued action are skipped when silent or when the current mode is locked.
					if (!silent && factor < new decimal(8, 0, 0, false, 1) &&  !this.IsModeLocked(this.RecognitionMode))
					{
						this.SpeechTranscriptFormInstance.AppendTranscriptText(StringDecoder.DecodeText("ᒷᓘᒉᒻᓎᓌᓘᓐᓗᓒᓝᓒᓘᓗᒣᒉᓒᓗᓝᓎᓛᓛᓞᓙᓝᒗᑳ"));
						this.QueueAction(31, true, StringDecoder.DecodeText("ᒪᓞᓝᓘᒽᓞᓗᓎ"));
					}
					if (this.IsPrimaryEngineActive() && this.IsCallTransferring)
					{
						try
						{
							// A failed volume read is ignored, and the previous CurrentVolume is
							// used in its place.
							try
							{
								this.CurrentVolume = ((ISpeechAudio)this.PrimaryRecognizer.AudioInputStream).Volume;
							}
							catch
							{
							}
							if (this.CurrentVolume > 0)
							{
								// The scaled volume is clamped at 10000, and IsConferenceActive
								// records whether the cap was hit. While it is set, later quiet
								// readings are not boosted.
								this.CurrentCallId = (int)(this.CurrentVolume * factor);
								if (this.CurrentCallId < 10000)
								{
									this.IsConferenceActive = false;
								}
								else
								{
									this.CurrentCallId = 10000;
									this.IsConferenceActive = true;
								}
							}
						}
						catch (Exception ex)
						{
							ErrorLogger.Log(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕᒉᒪᓞᓝᓘᒽᓞᓗᓎᒶᓒᓌᓛᓘᓙᓑᓘᓗᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
						}
					}
				}
				// The history is refilled with ten zeros, so the next adjustment waits until both
				// slots 8 and 9 hold new samples.
				this.CallHistory.Clear();
				for (int i = 0; i < 10; i++)
				{
					this.CallHistory.Add(0);
				}
			}
		}

		internal void SetListeningState(bool unmute, string pstrCause)
		{
			// Locks on the form so that mute and unmute changes from speech callbacks and UI
			// events do not interleave.
			lock (this)
			{
				// Unmuting is forced when unmute is true or when the app is currently muted.
				// Otherwise it mutes only when IsPrimaryEngineActive() is true, and in every other case it
				// only reports the state.
				if (unmute || !this.IsAutoStart2)
				{
					this.StopTimer();
					this.ButtonCancel.Image = this.OnlineIcon;
					this.ButtonCancel.Update();
					this.MenuSettings.Text = StringDecoder.DecodeText("ᒾᓗᒖᒶᓞᓝᓎᒉᒹᒪᒵ");
					this.IsAutoStart2 = true;
					this.StartAutoTimer(1);
					this.Text = StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᒉᒖᒉᒹᓎᓛᓜᓘᓗᓊᓕᒉᒪᓞᓍᓒᓘᒉᒵᓒᓗᓔᒉᒑᒉᒓᒓᒓᒉᒶᒾᒽᒮᒭᒉᒓᒓᒓᒉᒒ");
				}
				else if (this.IsPrimaryEngineActive())
				{
					this.RestartTimer();
					this.ButtonCancel.Image = this.OfflineIcon;
					this.ButtonCancel.Update();
					this.MenuSettings.Text = StringDecoder.DecodeText("ᒶᓞᓝᓎᒉᒹᒪᒵ");
					this.IsAutoStart2 = false;
					this.EnableRecognition(1);
					this.Text = StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᒉᒖᒉᒹᓎᓛᓜᓘᓗᓊᓕᒉᒪᓞᓍᓒᓘᒉᒵᓒᓗᓔ");
				}
				this.SpeechTranscriptFormInstance.SetStatusText(this.IsPrimaryEngineActive(), this.CurrentCallId, this.IsAutoStart2);
				ErrorLogger.Log(StringDecoder.DecodeText("ᒶᓞᓝᓎᒉᒾᓗᒖᒶᓞᓝᓎᒉᓏᓛᓘᓖᒉ") + pstrCause + (unmute ? StringDecoder.DecodeText("ᒉᒑᒯᓘᓛᓌᓎᒉᒶᓞᓝᓎᒒ") : ""));
			}
		}

		internal void HandleStopRequest(bool stopVoices)
		{
			if (!this.HoldStatus)
			{
				if (this.IsAutoStart2)
				{
					this.SetListeningState(false, StringDecoder.DecodeText("ᒽᓞᓛᓗᒉᒸᓗᒉᒮᓗᓐᓒᓗᓎ"));
				}
				else
				{
					this.EnableRecognition(1);
				}
			}
			if (!this.IsCollecting)
			{
				if (stopVoices)
				{
					this.SpeechDeviceManagerInstance.ApplyAudioOutputs(ref this.PrimaryVoice, ref this.SecondaryVoice, ref this.TertiaryVoice, ref this.QuaternaryVoice, false);
				}
			}
			ErrorLogger.Log(StringDecoder.DecodeText("ᒾᓗᒶᓞᓝᓎᒽᓞᓛᓗᒸᓗᒉᒵᓘᓌᓊᓕᒮᓗᓐᓒᓗᓎ"));
		}

		internal void ToggleIdleState()
		{
			if (this.IsPrimaryEngineActive())
			{
				this.StartAutoTimer(1);
				return;
			}
			this.StartAutoTimer(2);
		}

		internal void WaitAndResume()
		{
			// The short pause gives the voice time to settle before recognition is re-enabled in
			// the mode that matches IsPrimaryEngineActive().
			Thread.Sleep(100);
			if (this.IsPrimaryEngineActive())
			{
				this.EnableRecognition(1);
				return;
			}
			this.EnableRecognition(2);
		}

		internal string BuildProsodyXml(string input)
		{
			// The rate and volume both come from the selected index. Index 0 gives a volume of
			// 10^(62/21) rounded, ≈ 895, and a rate of 52-62 = -10. Each step down the list lowers
			// the volume exponent by 1/21 and raises the rate by 1.
			double num = 62.0 - this.DataViewHostInstance.LanguageBox.SelectedIndex;
			double num2 = Math.Round(Math.Pow(10.0, num / 21.0), 0);
			string text = num2.ToString();
			int num3 = (int)(52.0 - Convert.ToDouble(num));
			string text2 = num3.ToString();
			string text3 = input.Replace(StringDecoder.DecodeText("ᔔᔐᔤ"), StringDecoder.DecodeText("ᒥᓜᓒᓕᓎᓗᓌᓎᒉᓖᓜᓎᓌᒦᒋ") + text + StringDecoder.DecodeText("ᒋᒘᒧ"));
			text3 = Regex.Replace(text3, StringDecoder.DecodeText("ᔔᓝᔤᒑᒗᓤᒝᒕᒚᒙᓦᒒᔔᓝᔤ"), StringDecoder.DecodeText("ᒥᓌᓘᓗᓝᓎᓡᓝᒉᒲᒭᒉᒦᒉᒋᓝᓒᓖᓎᒋᒧᒍᒚᒥᒘᓌᓘᓗᓝᓎᓡᓝᒧ"));
			text3 = Regex.Replace(text3, StringDecoder.DecodeText("ᓄᔔᔤᓆ"), StringDecoder.DecodeText("ᒉ"));
			text3 = StringDecoder.DecodeText("ᒥᓛᓊᓝᓎᒉᓜᓙᓎᓎᓍᒦᒋ") + text2 + StringDecoder.DecodeText("ᒋᒧ") + text3 + StringDecoder.DecodeText("ᒥᒘᓛᓊᓝᓎᒧ");
			return text3;
		}

		internal void SpeakAndLog(string text)
		{
			try
			{
				if (text == "")
				{
					return;
				}
				this.TertiaryVoice.Speak(text, this.SpeakFlagsDefault);
				this.RestartTimer();
				this.SpeechTranscriptFormInstance.AppendSpokenText(text);
				this.WaitAndResume();
				this.WaitForSpeechToFinish(true);
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒼᓙᓎᓊᓔᒺᓞᓎᓜᓝᓒᓘᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			}
		}

		internal void SpeakRandomGreeting()
		{
			switch (this.Randomizer.Next(4))
			{
			case 0:
				this.SpeakText(this.LastCommandHeard = StringDecoder.DecodeText("ᒷᓘᒉᓙᓛᓘᓋᓕᓎᓖᒉ") + UserName);
				return;
			case 1:
				this.SpeakText(this.LastCommandHeard = StringDecoder.DecodeText("ᒶᓢᒉᓙᓕᓎᓊᓜᓞᓛᓎᒉ") + UserName);
				return;
			case 2:
				this.SpeakText(this.LastCommandHeard = StringDecoder.DecodeText("ᒪᓗᓢᒉᓝᓒᓖᓎᒉ") + UserName);
				return;
			case 3:
				this.SpeakText(this.LastCommandHeard = StringDecoder.DecodeText("ᓂᓘᓞᒐᓛᓎᒉᓠᓎᓕᓌᓘᓖᓎᒉ") + UserName);
				return;
			default:
				return;
			}
		}

		internal void SpeakText(string text)
		{
			lock (this)
			{
				if (text == "")
				{
					return;
				}
				try
				{
					this.ToggleIdleState();
					this.TertiaryVoice.Speak(text, this.SpeakFlagsDefault);
					int textLength = this.SpeechTranscriptFormInstance.transcriptBox.TextLength;
					this.SpeechTranscriptFormInstance.AppendSpokenText(text);
				}
				catch (Exception ex)
				{
					ErrorLogger.Log(StringDecoder.DecodeText("ᒼᓙᓎᓊᓔᒬᓘᓖᓖᓎᓗᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
					if (!this.IsCollecting && this.IsPrimaryEngineActive())
					{
						this.WaitAndResume();
					}
				}
			}
		}

		internal void ResumeVoice()
		{
			lock (this)
			{
				try
				{
					// Resumes a voice that has not finished and then speaks a short text through
					// it. A failure is logged but not rethrown.
					if (this.PrimaryVoice.Status.RunningState != SpeechRunState.SRSEDone)
					{
						this.PrimaryVoice.Resume();
						this.PrimaryVoice.Speak(StringDecoder.DecodeText("ᒉ"), this.SpeakFlagsAlternate);
						ErrorLogger.Log(StringDecoder.DecodeText("ᒹᓞᓛᓐᓒᓗᓐᒿᓘᓒᓌᓎ"));
						Thread.Sleep(100);
					}
				}
				catch (Exception ex)
				{
					ErrorLogger.Log(StringDecoder.DecodeText("ᒹᓞᓛᓐᓎᒿᓘᓒᓌᓎᓀᓒᓝᓑᒷᓘᒮᓗᓍᒮᓟᓎᓗᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
				}
			}
		}

		internal void SayMessage(string message, bool keepSpeaking)
		{
			if (!keepSpeaking)
			{
				this.InterruptSpeech();
			}
			this.SpeakText(message);
			this.UpdateIndicators(this.IsPrimaryEngineActive(), false, keepSpeaking, false);
		}

		internal void OnPromptFinished(int streamNumber, object streamPosition)
		{
			this.IsIdle = false;
		}

		internal void OnSpeechEnded(int streamNumber, object streamPosition)
		{
			if (this.IsAutoStart2  &&  !this.HoldStatus  &&  this.IsPrimaryEngineActive())
			{
				this.SetListeningState(false, StringDecoder.DecodeText("ᒬᓘᓗᓖᓖᓎᓗᓝᒉᒮᓗᓍ"));
			}
			else if (this.IsPrimaryEngineActive())
			{
				this.WaitAndResume();
			}
			this.RestartTimer();
		}

		internal void WaitForSpeechToFinish(bool processEvents)
		{
			int num = 0;
			Thread.Sleep(50);
			// Polls every 50 ms for at most 200 rounds (about 10 s) while IsPrimaryEngineActive() holds.
			// Events are pumped only when no call state exists or when it reports that it is not
			// speaking.
			while (this.IsPrimaryEngineActive()  &&  num < 200)
			{
				num++;
				Thread.Sleep(50);
				if (this.ActiveCallStateInstance != null)
				{
					if (!this.ActiveCallStateInstance.IsSpeaking())
					{
						if (processEvents)
						{
							Application.DoEvents();
						}
					}
				}
				else if (processEvents)
				{
					Application.DoEvents();
				}
			}
		}

		internal void ResetTimestamp()
		{
			this.RetryAttempt = 0;
			this.LastActivityTime = DateTime.Now;
		}

		internal void ResetGrammars()
		{
			this.DisableGrammarSets();
			this.DisableAllGrammars();
		}

		internal void DisableGrammarSets()
		{
			if (this.IsBusyIndicatorOn)
			{
				// The groups are disabled only when their flag says they were enabled, and each
				// flag is cleared afterwards so the two stay in step.
				foreach (ISpeechRecoGrammar ispeechRecoGrammar in this.GrammarGroup1)
				{
					ispeechRecoGrammar.State = SpeechGrammarState.SGSDisabled;
				}
				this.IsBusyIndicatorOn = false;
			}
			if (this.IsPromptPlaying)
			{
				foreach (ISpeechRecoGrammar ispeechRecoGrammar2 in this.GrammarGroup2)
				{
					ispeechRecoGrammar2.State = SpeechGrammarState.SGSDisabled;
				}
				this.IsPromptPlaying = false;
			}
		}

		internal void DisableAllGrammars()
		{
			foreach (ISpeechRecoGrammar ispeechRecoGrammar in this.GrammarGroup3)
			{
				ispeechRecoGrammar.State = SpeechGrammarState.SGSDisabled;
			}
			foreach (ISpeechRecoGrammar ispeechRecoGrammar2 in this.GrammarGroup4)
			{
				ispeechRecoGrammar2.State = SpeechGrammarState.SGSDisabled;
			}
			this.CalendarPanelInstance.UpdatePrimaryButton(false, true);
		}

		internal void EnableGrammars()
		{
			// Only one of groups 1 and 2 is enabled, chosen by IsPrimaryEngineActive(), and its flag is set
			// so that DisableGrammarSets can turn it off later.
			if (this.IsPrimaryEngineActive())
			{
				foreach (ISpeechRecoGrammar ispeechRecoGrammar in this.GrammarGroup1)
				{
					ispeechRecoGrammar.State = SpeechGrammarState.SGSEnabled;
				}
				this.IsBusyIndicatorOn = true;
				return;
			}
			foreach (ISpeechRecoGrammar ispeechRecoGrammar2 in this.GrammarGroup2)
			{
				ispeechRecoGrammar2.State = SpeechGrammarState.SGSEnabled;
			}
			this.IsPromptPlaying = true;
		}

		internal bool TryActivateGrammar(ISpeechRecoGrammar grammar, bool resetAll, bool enableGroups)
		{
			// resetAll also disables groups 1 and 2 and clears their flags. Without it, only
			// groups 3 and 4 are disabled. The target grammar is enabled last, so it stays on
			// whatever the group settings are.
			if (resetAll)
			{
				this.ResetGrammars();
			}
			else
			{
				this.DisableAllGrammars();
			}
			if (enableGroups)
			{
				this.EnableGrammars();
			}
			bool result;
			try
			{
				grammar.State = SpeechGrammarState.SGSEnabled;
				result = true;
			}
			catch (Exception ex)
			{
				ErrorLogger.Log(StringDecoder.DecodeText("ᒼᓠᓒᓝᓌᓑᒰᓛᓊᓖᓖᓊᓛᒽᓘᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
				result = false;
			}
			return result;
		}

		internal void ActivateGrammarForState(ISpeechRecoGrammar primaryGrammar, ISpeechRecoGrammar secondaryGrammar)
		{
			this.GrammarStage = 1;
			bool flag = this.IsPrimaryEngineActive();
			if (flag)
			{
				this.TryActivateGrammar(primaryGrammar, false, true);
			}
			else
			{
				this.TryActivateGrammar(secondaryGrammar, false, true);
			}
			this.ReportGrammarState(flag, 1);
		}

		internal void DeactivateGrammar(ISpeechRecoGrammar primaryGrammar, ISpeechRecoGrammar secondaryGrammar)
		{
			bool flag = this.IsPrimaryEngineActive();
			if (flag)
			{
				this.TryActivateGrammar(primaryGrammar, true, false);
			}
			else
			{
				this.TryActivateGrammar(secondaryGrammar, true, false);
			}
			this.ReportGrammarState(flag, 2);
		}

		internal void ReleaseGrammar(ISpeechRecoGrammar primaryGrammar, ISpeechRecoGrammar secondaryGrammar)
		{
			bool flag = this.IsPrimaryEngineActive();
			if (flag)
			{
				this.TryActivateGrammar(primaryGrammar, true, false);
			}
			else
			{
				this.TryActivateGrammar(secondaryGrammar, true, false);
			}
			this.ReportGrammarState(flag, 4);
		}

		internal void ApplyGrammarRules()
		{
			if (this.DebugMode)
			{
				this.SpeechTranscriptFormInstance.SetOptionLabels(this.RecognitionMode, this.GrammarStage, this.LastRuleName);
				if (this.IsPrimaryEngineActive())
				{
					CheckBox enableCheck = this.Loader.EnableCheck;
					CheckedListBox[] ruleLists = this.Loader.RuleLists;
					this.SpeechTranscriptFormInstance.ShowRuleControls(enableCheck, ruleLists[0], ruleLists[1], ruleLists[2]);
					return;
				}
				CheckBox enableCheck2 = this.RegistrySpeechSettingsInstance.EnableCheck;
				CheckedListBox[] ruleLists2 = this.RegistrySpeechSettingsInstance.RuleLists;
				this.SpeechTranscriptFormInstance.ShowRuleControls(enableCheck2, ruleLists2[0], ruleLists2[1], ruleLists2[2]);
			}
		}

		/// <summary>
		/// A recognition result copied out of the engine's result object: the rule it matched, the
		/// words heard, and the phrase's elements and properties as ArrayLists of PhraseElement and
		/// PhraseProperty.
		/// </summary>
		internal struct RecognitionResult
		{
			internal RecognizedRule Rule;
			internal RecognizedPhrase Phrase;
			internal RecognizedItems Elements;
			internal RecognizedItems Properties;
		}

		internal struct RecognizedRule
		{
			internal int Id;
		}

		internal struct RecognizedPhrase
		{
			internal string Text;
			internal string RawText;
		}

		internal struct RecognizedItems
		{
			internal int Count;
			internal ArrayList Items;
		}

		internal struct PhraseElement
		{
			internal string Text;
		}

		internal struct PhraseProperty
		{
			internal int Id;
			internal int FirstElement;
			internal int ElementCount;
			internal string Name;
			internal object Value;
		}

		/// <summary>
		/// The three states the transcript window shows in debug mode (SetOptionLabels): the
		/// recognition mode, the grammar stage and the call state, each an index into its list.
		/// </summary>
		internal int RecognitionMode;

		internal int GrammarStage;

		internal int LastRuleName;

		internal int AudioMode;

		/// <summary>
		/// The recognition handler of both recognition contexts: the result is copied out and its
		/// rule's command is run.
		/// </summary>
		internal void OnRecognition(int streamNumber, object streamPosition, SpeechRecognitionType recognitionType, ISpeechRecoResult recoResult)
		{
			try
			{
				FormMainBRALERIX.RecognitionResult result = this.ParseRecoResult(recoResult);
				this.LastRecognitionTime = DateTime.Now;
				this.ResetTimestamp();
				int[] propertyIds = null;
				string[] values = this.GetPropertyValues(result, ref propertyIds);
				ErrorLogger.Log("Heard rule " + result.Rule.Id + " at " + this.GetRuleConfidence(recoResult.PhraseInfo.Rule) + "%: " + result.Phrase.Text);
				this.ExecuteCommand(result.Rule.Id, this.GetPhraseText(result), values, propertyIds);
			}
			catch (Exception ex)
			{
				ErrorLogger.Log("Recognition Exception: " + ex.ToString());
			}
		}

		/// <summary>
		/// Runs the command of one rule. ruleId is the id the grammar builders gave the rule, text
		/// the words heard, values and ids the phrase's property values (string[]) and ids (int[]),
		/// null when a window runs the command. Rules with no command here are only shown.
		/// </summary>
		internal void ExecuteCommand(int ruleId, string text, object values, object ids)
		{
			string[] words = values as string[];
			string item = (words != null && words.Length > 0) ? words[0] : text;
			this.ShowStatus(text);
			if (ruleId == 10 || ruleId == 2200 || ruleId == 2500)
			{
				// The assistant's name, a hello or a thanks: it listens for commands and answers with
				// its greeting, or a thanks with a welcome.
				this.SetListeningState(true, text);
				this.ActivateGrammarForState(this.GrammarSlot02, this.GrammarSlot36);
				if (ruleId == 2500)
				{
					this.SpeakRandomGreeting();
				}
				else
				{
					this.SpeakText(this.LastCommandHeard = this.StatusText);
				}
			}
			else if (ruleId == 30)
			{
				// The interrupt ("stop", "quiet" …): the assistant stops talking and listens.
				this.HandleStopRequest(true);
			}
			else if (ruleId >= 40 && ruleId <= 43)
			{
				// Navigation: a move forward (40) or to the following item (42), a move backward (41),
				// the item before (43).
				if (ruleId == 41)
				{
					this.NavigateBack();
				}
				else if (ruleId == 43)
				{
					this.NavigatePrevious();
				}
				else
				{
					this.NavigateNext();
				}
			}
			else if (ruleId == 2300)
			{
				// Goodbye: back to waiting for the name.
				this.ListenForName();
			}
			else if (ruleId == 2400)
			{
				// Say that again: the last answer is repeated.
				this.SpeakResponse(this.LastCommandHeard);
			}
			else if (ruleId == 2600)
			{
				// Continue: a voice that was stopped goes on.
				this.ResumeVoice();
			}
			else if (ruleId == 3700 || ruleId == 3701 || ruleId == 4650)
			{
				this.HandleCommand(ruleId, values != null);
			}
			else if (ruleId >= 900000 && ruleId < 1000000)
			{
				// A data sheet's name (900000 + its place in ItemList, BuildGrammarStatus) or a word
				// of the open sheet (from SheetRuleId on).
				this.RunSheetCommand(ruleId);
			}
			else if (ruleId == 3610 || ruleId == 3620)
			{
				this.RunContactCommand(ruleId, words, ids as int[]);
			}
			else if (ruleId == 5300)
			{
				// The call-in security phrase: the caller may give commands, heard on the phone
				// line's engine.
				this.CommandActive = true;
				this.EnableRecognition(2);
				this.ActivateGrammarForState(this.GrammarSlot02, this.GrammarSlot36);
				this.SpeakText(this.StatusText);
			}
			else if (ruleId == 1000 && item == "answer the phone" && this.SipPhone != null)
			{
				// The start grammar's phone phrases: the ringing line is answered, or the line in
				// use hung up.
				this.SipPhone.RequestLine(this.SipPhone.RingingLine);
			}
			else if (ruleId == 1000 && item == "hang up")
			{
				this.ResetLineButtons();
			}
			else if (ruleId >= 5400 && ruleId <= 5402 && this.SipPhone != null)
			{
				// The transfer question's answers: the call on the line in focus goes to the number
				// (5400), the number is called and joins the call once it answers (5401), or nobody
				// is called.
				string error = "";
				if (ruleId == 5400)
				{
					this.SipPhone.TransferCall(this.LastMessage, this.SelectedLineIndex);
				}
				else if (ruleId == 5401)
				{
					// The line is taken first and the number sent after, so the flag is set before the
					// call can answer.
					this.SipPhone.IsConferencePending = this.SipPhone.BeginDial(this.LastMessage, ref error, true);
					if (this.SipPhone.IsConferencePending)
					{
						this.SipPhone.ContinueDial();
					}
				}
				this.ActivateGrammarForState(this.GrammarSlot02, this.GrammarSlot36);
			}
			else if (ruleId >= 2800 && ruleId <= 2802)
			{
				// Weather: for the spoken (or typed) place; a new place (2801) becomes the home place.
				if (ruleId == 2801)
				{
					this.GreetingPrefix = item;
					this.SaveSettingsToRegistry();
				}
				this.SpeakResponse(this.LastCommandHeard = this.WeatherDataProviderInstance.BuildWeatherReport("", item, false, 3111947));
			}
			else if (ruleId == 5250)
			{
				// A reminder: the time is read from the words and an appointment made for it.
				bool success = false;
				DateTime reminderTime = DateTime.Now;
				ReminderParser parser = new ReminderParser();
				string answer = parser.BuildTimeDescription(text, 3288517.0621198, ref success, ref reminderTime);
				if (success)
				{
					parser.CreateAppointment(reminderTime, text);
				}
				this.SpeakResponse(this.LastCommandHeard = answer);
			}
			else if (ruleId >= 5710 && ruleId <= 5790)
			{
				// The presets, one rule a kind in the order DataViewHost.BuildGrammar adds them (the
				// order of the Presets tables); the preset is the one whose name was said.
				string name = text;
				foreach (System.Data.DataRow row in this.Presets.Tables[(ruleId - 5710) / 10].Rows)
				{
					if (row.RowState != System.Data.DataRowState.Deleted && !row.IsNull(StringDecoder.DecodeText("ᓗᓊᓖᓎ")) && this.NormalizeText(text).Contains(this.NormalizeText(row[StringDecoder.DecodeText("ᓗᓊᓖᓎ")].ToString())))
					{
						name = row[StringDecoder.DecodeText("ᓗᓊᓖᓎ")].ToString();
					}
				}
				int count = 0;
				string answer;
				switch (ruleId)
				{
				case 5710:
					answer = this.BrowserPanelInstance.LoadPodcastEpisodes(ref name, ref count);
					break;
				case 5720:
					answer = this.BrowserPanelInstance.SelectPlaylist(ref name);
					break;
				case 5730:
					answer = this.BrowserPanelInstance.SelectRadio(ref name);
					break;
				case 5740:
					answer = this.BrowserPanelInstance.SelectRssFeed(ref name);
					break;
				case 5750:
					answer = this.BrowserPanelInstance.SelectWebPage(ref name);
					break;
				case 5760:
					answer = this.BrowserPanelInstance.LoadDocument(ref name);
					break;
				case 5770:
					answer = this.BrowserPanelInstance.LookupTraffic(ref name);
					break;
				case 5780:
					answer = this.BrowserPanelInstance.FetchWeather(ref name);
					break;
				default:
					answer = this.BrowserPanelInstance.LookupStockQuote(ref name);
					break;
				}
				this.SelectTab(this.ContactsTab);
				this.SpeakResponse(this.LastCommandHeard = answer);
			}
			else if (ruleId == 3000)
			{
				// Spoken arithmetic: numbers and terms joined by operation words, worked out in turn.
				this.SpeakResponse(this.LastCommandHeard = this.CalculateSpokenText(text));
			}
			else
			{
				ErrorLogger.Log("No command for rule " + ruleId + ": " + text);
			}
		}

		/// <summary>
		/// True while the local microphone's engine (the primary one) takes the commands; once a
		/// caller has given the security phrase, the phone line's engine (the secondary one) does.
		/// </summary>
		internal bool IsPrimaryEngineActive()
		{
			return !this.CommandActive;
		}

		/// <summary>
		/// Level warnings are given only in the first mode; in the others a command is under way.
		/// </summary>
		internal bool IsModeLocked(int mode)
		{
			return mode != 0;
		}

		/// <summary>
		/// Turns recognition back on for one engine: 1 the local microphone's, 2 the phone line's.
		/// </summary>
		internal void EnableRecognition(int engine)
		{
			try
			{
				if (engine == 1)
				{
					this.PrimaryRecoContext.State = SpeechRecoContextState.SRCS_Enabled;
				}
				else
				{
					this.SecondaryRecoContext.State = SpeechRecoContextState.SRCS_Enabled;
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.Log("EnableRecognition Exception: " + ex.ToString());
			}
		}

		/// <summary>
		/// Stops what would act on speech while a window takes the user's input: recognition of
		/// either engine, the no-response timer and the voices. SetRecognitionState turns it on again.
		/// </summary>
		internal void SuspendActivity(bool primary, bool secondary, bool timers, bool voices)
		{
			this.IsRecognitionPaused = true;
			try
			{
				if (primary)
				{
					this.PrimaryRecoContext.State = SpeechRecoContextState.SRCS_Disabled;
				}
				if (secondary)
				{
					this.SecondaryRecoContext.State = SpeechRecoContextState.SRCS_Disabled;
				}
			}
			catch (Exception ex)
			{
				ErrorLogger.Log("SuspendActivity Exception: " + ex.ToString());
			}
			if (timers)
			{
				this.StopTimer();
			}
			if (voices)
			{
				this.InterruptSpeech();
			}
		}

		/// <summary>
		/// Sets the recognition mode and turns recognition on again after SuspendActivity.
		/// </summary>
		internal void SetRecognitionState(int mode)
		{
			this.RecognitionMode = mode;
			this.IsRecognitionPaused = false;
			this.EnableRecognition(this.IsPrimaryEngineActive() ? 1 : 2);
			this.ApplyGrammarRules();
		}

		internal void SetCallState(int state)
		{
			this.LastRuleName = state;
			this.ApplyGrammarRules();
		}

		internal void ReportGrammarState(bool primary, int stage)
		{
			this.GrammarStage = stage;
			this.ApplyGrammarRules();
		}

		/// <summary>
		/// Starts counting the seconds without a response again; after the time set in the
		/// settings panel listening goes back to waiting for the name (OnBlinkTimerTick).
		/// </summary>
		internal void RestartTimer()
		{
			lock (this)
			{
				if (this.BlinkTimer == null)
				{
					return;
				}
				this.BlinkTimer.Stop();
				this.BlinkCount = 0;
				this.MaxBlinkCount = Convert.ToInt32(this.DataViewHostInstance.TimeoutSeconds);
				this.IsBlinkEnabled = true;
				this.BlinkTimer.Start();
			}
		}

		/// <summary>
		/// Drops what the speaking voice has queued, so the next text is said at once.
		/// </summary>
		internal void InterruptSpeech()
		{
			try
			{
				this.TertiaryVoice.Speak("", SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
			}
			catch (Exception ex)
			{
				ErrorLogger.Log("InterruptSpeech Exception: " + ex.ToString());
			}
		}

		/// <summary>
		/// The status line's picture: busy while the assistant speaks or records, else ready.
		/// </summary>
		internal void UpdateIndicators(bool primary, bool recording, bool speaking, bool playing)
		{
			this.SetStatusImage((recording || speaking || playing) ? AppResources.BusyImage : AppResources.ReadyImage);
		}

		/// <summary>
		/// Says a longer answer at the rate and volume chosen in the settings panel, and shows it in
		/// the transcript.
		/// </summary>
		internal void SpeakResponse(string text)
		{
			if (text == null || text == "")
			{
				return;
			}
			try
			{
				this.ToggleIdleState();
				this.TertiaryVoice.Speak(this.BuildProsodyXml(this.NormalizeText(text)), this.SpeakFlagsDefault | SpeechVoiceSpeakFlags.SVSFIsXML);
				this.SpeechTranscriptFormInstance.AppendSpokenText(text);
				this.RestartTimer();
			}
			catch (Exception ex)
			{
				ErrorLogger.Log("SpeakResponse Exception: " + ex.ToString());
			}
		}

		/// <summary>
		/// Shows a text in the transcript and says it: popUp brings the transcript window up, speak
		/// false only shows it, notify shows it from the tray icon as well.
		/// </summary>
		internal void ShowAndSpeak(string text, bool popUp, bool speak, bool notify)
		{
			if (popUp)
			{
				this.SpeechTranscriptFormInstance.Show();
				this.ControlMenuItem.Checked = true;
			}
			if (speak)
			{
				this.SpeakText(text);
			}
			else
			{
				this.SpeechTranscriptFormInstance.AppendTranscriptText(text);
			}
			if (notify && text != "")
			{
				this.TrayIcon.ShowBalloonTip(10000, this.Text, text, ToolTipIcon.Info);
			}
		}

		/// <summary>Takes the speech input chosen in the settings panel.</summary>
		internal void ApplyRecognizerSelection()
		{
			ComboBox actionBox = this.DataViewHostInstance.ActionBox;
			this.SpeechDeviceManagerInstance.FillSpeechRecognitionRecognizer(ref this.PrimaryRecognizer, ref actionBox, true, true);
			this.DataViewHostInstance.ActionBox = actionBox;
		}

		/// <summary>Takes the voice output chosen in the settings panel for all four voices.</summary>
		internal void ApplyVoiceSelection()
		{
			ComboBox targetBox = this.DataViewHostInstance.TargetBox;
			this.SpeechDeviceManagerInstance.FillSpeechChannels(ref this.PrimaryVoice, ref this.SecondaryVoice, ref this.TertiaryVoice, ref this.QuaternaryVoice, ref targetBox, true, true);
			this.DataViewHostInstance.TargetBox = targetBox;
		}
	}
}
