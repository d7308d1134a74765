using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

internal partial class CalendarPanel : UserControl
{
    internal void ArrangeControls()
	{
		// Layout values applied after the designer setup; the repeated assignments below give the
		// same result.
		this.Calendar.Location = new System.Drawing.Point(258, 243);
		this.FieldLabel15.Location = new System.Drawing.Point(258, 101);
		this.FieldCombo1.Location = new System.Drawing.Point(280, 159);
		this.FieldCombo1.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.FieldCombo1.Size = new System.Drawing.Size(164, 23);
		this.FieldCombo1.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.FieldCombo1.Size = new System.Drawing.Size(164, 23);
		this.FieldCombo4.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.EndCombo.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.FieldCombo6.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.FieldCombo7.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.DayCombo.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.CodeBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.FieldLabel23.Location = new System.Drawing.Point(105, 230);
		this.FieldLabel23.Size = new System.Drawing.Size(20, 16);
		this.FieldLabel25.Location = new System.Drawing.Point(184, 352);
		this.FieldLabel24.Location = new System.Drawing.Point(184, 277);
		this.ActionButton7.Location = new System.Drawing.Point(459, 100);
		this.ActionButton9.Location = new System.Drawing.Point(456, 212);
		this.FieldLabel31.Size = new System.Drawing.Size(44, 16);
		this.FieldLabel32.Size = new System.Drawing.Size(44, 16);
		this.FieldLabel33.Location = new System.Drawing.Point(409, 101);
		this.FieldLabel33.Size = new System.Drawing.Size(44, 16);
		this.FieldLabel33.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
	}
	
	/// <summary>
	/// The two arrays are kept as fields because SetAllEnabled walks NavigationButtons later. Call
	/// this method once, since StyleButton adds event handlers each time it runs.
	/// </summary>
	internal void InitializeButtons()
	{
		this.NavigationButtons = new System.Windows.Forms.Button[] {this.ActionButton9, this.ActionButton8, this.ActionButton2, this.ActionButton4, this.ActionButton1, this.ActionButton5, this.ActionButton3, this.ActionButton11, this.ActionButton15, this.ActionButton10, this.ActionButton16};
		this.ToolbarButtons = new System.Windows.Forms.Button[] {this.ActionButton6, this.ActionButton18, this.ActionButton19, this.ActionButton20, this.ActionButton21};
		Button[] navigationButtons = this.NavigationButtons;
		for (int navigationIndex = 0; navigationIndex < navigationButtons.Length; navigationIndex++)
		{
			Button navigationButton = navigationButtons[navigationIndex];
			this.StyleButton(navigationButton, AppResources.ala);
		}
		Button[] toolbarButtons = this.ToolbarButtons;
		for (int toolbarIndex = 0; toolbarIndex < toolbarButtons.Length; toolbarIndex++)
		{
			Button toolbarButton = toolbarButtons[toolbarIndex];
			this.StyleButton(toolbarButton, AppResources.aln);
		}
		this.StyleButton(this.ActionButton7, AppResources.alm);
		this.ActionButton12.Image = this.IconImage01;
		this.ActionButton.Image = this.HoverImage;
		this.ActionButton14.Image = this.IconImage10;
		this.ActionButton17.Image = this.IconImage14;
		this.ActionButton18.Image = AppResources.aln;
		this.ActionButton19.Image = AppResources.aln;
		this.ActionButton20.Image = AppResources.aln;
		this.ActionButton21.Image = AppResources.aln;
	}

	/// <summary>
	/// Null buttons are skipped. Each call subscribes the handlers again, so styling one button
	/// twice makes every event fire twice.
	/// </summary>
	internal void StyleButton(Button button, System.Drawing.Image image)
	{
		if (button != null)
		{
			button.BackColor = Color.Transparent;
			button.Cursor = Cursors.Hand;
			button.Image = image;
			button.Click += new System.EventHandler(this.ToggleOptionButton);
			button.MouseEnter += new System.EventHandler(this.MainForm.ToggleButtonImageOn);
			button.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainForm.ShowButtonReleased);
			button.MouseLeave += new System.EventHandler(this.MainForm.ToggleButtonImageOff);
			button.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainForm.ShowButtonPressed);
		}
	}

	/// <summary>
	/// Repopulates three combo lists from the given items, then restores each saved choice from the
	/// registry. A saved value is applied only if it is still in the list; otherwise the first or a
	/// fixed default entry is picked and written back, so the registry always holds a valid choice
	/// afterwards. Returns the raw stored value of the first setting, or an empty string when none
	/// was stored.
	/// </summary>
	internal object LoadSettings(System.Windows.Forms.CheckedListBox.ObjectCollection items)
	{
		object obj = "";
		// CreateSubKey opens the key or creates it, so a first run gets defaults written below
		// instead of failing.
		RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒸᓞᓝᓕᓘᓘᓔ"));
		this.IsRestoring = true;
		try
		{
			// Clearing first keeps repeated loads from stacking duplicate entries.
			this.FieldCombo6.Items.Clear();
			this.EndCombo.Items.Clear();
			this.DayCombo.Items.Clear();
			foreach (object item in items)
			{
				this.FieldCombo6.Items.Add(item.ToString());
				this.EndCombo.Items.Add(item.ToString());
				this.DayCombo.Items.Add(item.ToString());
			}
			if (settingsKey != null)
			{
				object value = "";
				if (settingsKey.GetValue(StringDecoder.DecodeText("ᒬᓊᓕᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ")) != null)
				{
					obj = settingsKey.GetValue(StringDecoder.DecodeText("ᒬᓊᓕᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ"));
					// Checking Contains stops a stale registry value naming an item that no longer
					// exists from being shown.
					if (this.FieldCombo6.Items.Contains(obj))
					{
						this.FieldCombo6.Text = obj.ToString();
						// Called by hand because on the first load the SelectedIndexChanged
						// handlers are not attached yet. Setting Text alone would not run the
						// dependent update.
						this.OnSelectedItemChanged(null, null);
					}
				}
				// Both an empty list and an unmatched saved value land here. With zero items
				// nothing is written and the combo stays empty.
				if ((this.FieldCombo6.Text == "") && (this.FieldCombo6.Items.Count > 0))
				{
					settingsKey.SetValue(StringDecoder.DecodeText("ᒬᓊᓕᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ"), this.FieldCombo6.Items[0].ToString());
					this.FieldCombo6.SelectedIndex = 0;
				}
				if (BRALERIX.FormMainBRALERIX.AdvancedMode)
				{
					if (this.FieldCombo6.SelectedItem != null)
					{
						// In advanced mode the text is built from the selected item. A saved value
						// overrides it only if that value is in the list, and the result is always
						// written back.
						this.FieldCombo7.Text = this.MainForm.fhu(this.FieldCombo6.SelectedItem.ToString()) + StringDecoder.DecodeText("ᒉᒹᓑᓘᓗᓎ");
						if (settingsKey.GetValue(StringDecoder.DecodeText("ᒸᓗᒹᓑᓘᓗᓎᒽᓢᓙᓎ")) != null)
						{
							value = settingsKey.GetValue(StringDecoder.DecodeText("ᒸᓗᒹᓑᓘᓗᓎᒽᓢᓙᓎ"));
							if (this.FieldCombo7.Items.Contains(value))
							{
								this.FieldCombo7.Text = value.ToString();
							}
						}
						settingsKey.SetValue(StringDecoder.DecodeText("ᒸᓗᒹᓑᓘᓗᓎᒽᓢᓙᓎ"), this.FieldCombo7.Text);
					}
				}
				else
				{
					if (settingsKey.GetValue(StringDecoder.DecodeText("ᒸᓗᒹᓑᓘᓗᓎᒽᓢᓙᓎ")) != null)
					{
						value = settingsKey.GetValue(StringDecoder.DecodeText("ᒸᓗᒹᓑᓘᓗᓎᒽᓢᓙᓎ"));
						if (this.FieldCombo7.Items.Contains(value))
						{
							this.FieldCombo7.Text = value.ToString();
						}
					}
					if (this.FieldCombo7.Text == "")
					{
						// Built from the selected index when nothing valid was saved.
						// SelectedIndex is -1 if the list above was empty.
						this.FieldCombo7.Text = this.MainForm.GetNumberType(this.FieldCombo6.SelectedIndex, -1, true, true) + StringDecoder.DecodeText("ᒉᒹᓑᓘᓗᓎ");
						settingsKey.SetValue(StringDecoder.DecodeText("ᒸᓗᒹᓑᓘᓗᓎᒽᓢᓙᓎ"), this.FieldCombo7.Text);
					}
				}
				if (BRALERIX.FormMainBRALERIX.AdvancedMode)
				{
					// Fallback order is the saved text, then the grammar name, then index 0, so a
					// selection is always made. FindStringExact returns -1 when there is no match.
					int index = -1;
					if (settingsKey.GetValue(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ")) != null)
					{
						string storedText = settingsKey.GetValue(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ")).ToString();
						if (storedText.Length > 0)
						{
							index = this.FieldCombo4.FindStringExact(storedText);
						}
					}
					if ((index < 0) && (ContactGrammarManager.GrammarName.Length > 0))
					{
						index = this.FieldCombo4.FindStringExact(ContactGrammarManager.GrammarName);
					}
					if (index < 0)
					{
						index = 0;
					}
					this.FieldCombo4.SelectedIndex = index;
				}
				else
				{
					if (settingsKey.GetValue(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ")) != null)
					{
						value = settingsKey.GetValue(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ"));
						if (this.FieldCombo4.Items.Contains(value))
						{
							this.FieldCombo4.Text = value.ToString();
						}
					}
					// Items[5] throws when the list has fewer than six entries. The catch below
					// then logs it, and every later setting in this method is skipped.
					if ((this.FieldCombo4.Text == "") && (this.FieldCombo4.Items[5] != null))
					{
						settingsKey.SetValue(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ"), this.FieldCombo4.Items[5].ToString());
						this.FieldCombo4.SelectedIndex = 5;
					}
				}
				if (settingsKey.GetValue(StringDecoder.DecodeText("ᒯᓘᓛᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ")) != null)
				{
					value = settingsKey.GetValue(StringDecoder.DecodeText("ᒯᓘᓛᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ"));
					if (this.EndCombo.Items.Contains(value))
					{
						this.EndCombo.Text = value.ToString();
					}
				}
				if ((this.EndCombo.Text == "") && (this.EndCombo.Items.Count > 0))
				{
					settingsKey.SetValue(StringDecoder.DecodeText("ᒯᓘᓛᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ"), this.EndCombo.Items[0].ToString());
					this.EndCombo.SelectedIndex = 0;
				}
				// Passing true here means the save button is never disabled during load, only
				// re-imaged.
				this.UpdateSaveState(true);
				if (settingsKey.GetValue(StringDecoder.DecodeText("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓊᓢ")) != null)
				{
					value = settingsKey.GetValue(StringDecoder.DecodeText("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓊᓢ"));
					if (this.FieldCombo1.Items.Contains(value))
					{
						this.FieldCombo1.Text = value.ToString();
					}
				}
				// The default is the second entry, so fewer than two items throws and ends the
				// load early.
				if ((this.FieldCombo1.Text == "") && (this.FieldCombo1.Items[1] != null))
				{
					settingsKey.SetValue(StringDecoder.DecodeText("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓊᓢ"), this.FieldCombo1.Items[1].ToString());
					this.FieldCombo1.SelectedIndex = 1;
				}
				if (settingsKey.GetValue(StringDecoder.DecodeText("ᒮᓖᓊᓒᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ")) != null)
				{
					value = settingsKey.GetValue(StringDecoder.DecodeText("ᒮᓖᓊᓒᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ"));
					if (this.DayCombo.Items.Contains(value))
					{
						this.DayCombo.Text = value.ToString();
					}
				}
				if ((this.DayCombo.Text == "") && (this.DayCombo.Items.Count > 0))
				{
					settingsKey.SetValue(StringDecoder.DecodeText("ᒮᓖᓊᓒᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ"), this.DayCombo.Items[0].ToString());
					this.DayCombo.SelectedIndex = 0;
				}
				// Fills 24 groups of four entries, 96 in all. The groups are one starting entry
				// followed by hours 1 to 11, twice over.
				this.CodeBox.Items.Clear();
				this.AddListItems(StringDecoder.DecodeText("ᒚᒛᒣᒙᒙᒉᒪᒶ"));
				// The hours are split at 10, which leaves the entry text unchanged from a single
				// loop of 1 to 11.
				for (int hour = 1; hour < 10; hour++)
				{
					this.AddListItems(StringDecoder.DecodeText("ᒉᒉ") + hour + StringDecoder.DecodeText("ᒣᒙᒙᒉᒪᒶ"));
				}
				for (int hour = 10; hour < 12; hour++)
				{
					this.AddListItems(StringDecoder.DecodeText("ᒉᒉ") + hour + StringDecoder.DecodeText("ᒣᒙᒙᒉᒪᒶ"));
				}
				this.AddListItems(StringDecoder.DecodeText("ᒚᒛᒣᒙᒙᒉᒹᒶ"));
				for (int hour = 1; hour < 10; hour++)
				{
					this.AddListItems(StringDecoder.DecodeText("ᒉᒉ") + hour + StringDecoder.DecodeText("ᒣᒙᒙᒉᒹᒶ"));
				}
				for (int hour = 10; hour < 12; hour++)
				{
					this.AddListItems(StringDecoder.DecodeText("ᒉᒉ") + hour + StringDecoder.DecodeText("ᒣᒙᒙᒉᒹᒶ"));
				}
				if ((settingsKey.GetValue(StringDecoder.DecodeText("ᓀᓊᓔᓎᒾᓙᒽᓒᓖᓎ")) != null) && ((string)settingsKey.GetValue(StringDecoder.DecodeText("ᓀᓊᓔᓎᒾᓙᒽᓒᓖᓎ")) != ""))
				{
					value = settingsKey.GetValue(StringDecoder.DecodeText("ᓀᓊᓔᓎᒾᓙᒽᓒᓖᓎ"));
					// A stored value that fails the pattern normalises to an empty string. The
					// empty-text check below then falls back to the default.
					this.CodeBox.Text = this.NormalizeValue(value.ToString());
				}
				// Entry 28 is the first entry of the eighth group of four (28 / 4 = 7, counting
				// from zero).
				if ((this.CodeBox.Text == "") && (this.CodeBox.Items[28] != null))
				{
					settingsKey.SetValue(StringDecoder.DecodeText("ᓀᓊᓔᓎᒾᓙᒽᓒᓖᓎ"), this.CodeBox.Items[28].ToString());
					this.CodeBox.SelectedIndex = 28;
				}
			}
			// Handlers are attached only once, even though this method can run again, so each
			// change fires a single handler. They are attached after all values are restored, and
			// on a later run they save nothing while it restores (IsRestoring).
			if (!this.IsLoaded)
			{
				this.FieldCombo4.SelectedIndexChanged += new System.EventHandler(this.OnStartComboChanged);
				this.FieldCombo6.SelectedIndexChanged += new System.EventHandler(this.OnSelectedItemChanged);
				this.EndCombo.SelectedIndexChanged += new System.EventHandler(this.OnEndComboChanged);
				this.FieldCombo7.SelectedIndexChanged += new System.EventHandler(this.OnValueCommitted);
				this.DayCombo.SelectedIndexChanged += new System.EventHandler(this.OnFormatComboChanged);
				this.FieldCombo1.SelectedIndexChanged += new System.EventHandler(this.OnKindComboChanged);
				this.CodeBox.SelectedIndexChanged += new System.EventHandler(this.OnRefreshRequested);
				this.CodeBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.HandleKeyPress);
				this.CodeBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateCodeText);
				this.IsLoaded = true;
			}
		}
		catch (System.Exception exception)
		{
			// Any failure is only logged. Settings restored before the failure stay applied.
			Logger.Log(StringDecoder.DecodeText("ᒫᓞᓒᓕᓍᒸᓞᓝᓕᓘᓘᓔᒬᓘᓖᓋᓘᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
		}
		finally
		{
			// The key is closed on every path, including after an exception.
			this.IsRestoring = false;
			if (settingsKey != null)
			{
				settingsKey.Close();
			}
		}
		return obj;
	}

	/// <summary>
	/// Adds four entries per call: the given text, then three copies with one fragment replaced,
	/// giving the quarter-hour steps.
	/// </summary>
	internal void AddListItems(string text)
	{
		this.CodeBox.Items.Add(text);
		this.CodeBox.Items.Add(text.Replace(StringDecoder.DecodeText("ᒙᒙ"), StringDecoder.DecodeText("ᒚᒞ")));
		this.CodeBox.Items.Add(text.Replace(StringDecoder.DecodeText("ᒙᒙ"), StringDecoder.DecodeText("ᒜᒙ")));
		this.CodeBox.Items.Add(text.Replace(StringDecoder.DecodeText("ᒙᒙ"), StringDecoder.DecodeText("ᒝᒞ")));
	}

	/// <summary>
	/// Returns an empty string for input that does not match the pattern. Otherwise it returns the
	/// text upper-cased, trimmed, with a run matched by the second pattern collapsed.
	/// </summary>
	internal string NormalizeValue(string text)
	{
		if (Regex.IsMatch(text, StringDecoder.DecodeText("ᓅᓍᓅᓍᒨᒣᓄᒙᒖᒞᓆᓅᓍᒉᒓᓄᒪᓊᒹᓙᓆᓄᒶᓖᓆ")))
		{
			return Regex.Replace(text.ToUpper().Trim(), StringDecoder.DecodeText("ᒉᒔ"), StringDecoder.DecodeText("ᒉ"));
		}
		return "";
	}

	/// <summary>
	/// Picks the tooltip, status label and image for ActionButton6 from the FieldCombo4 text. When
	/// keepEnabled is true the button is never disabled here, only shown as inactive.
	/// </summary>
	internal void UpdateSaveState(bool keepEnabled)
	{
		try
		{
			if (this.ActionButton1.Enabled && Regex.IsMatch(this.FieldCombo4.Text, StringDecoder.DecodeText("ᒷᓞᓖᓋᓎᓛᓥᒹᓑᓘᓗᓎ"), RegexOptions.IgnoreCase))
			{
				this.ToolTipHelper.SetToolTip(this.ActionButton6, StringDecoder.DecodeText("ᒱᓎᓊᓛᓍᒉᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓢᓘᓞᒉᓠᓊᓗᓝᒨᑳᒽᓎᓕᓕᒉᒹᒪᒵᒉᓝᓘᒉᓍᓒᓊᓕᒉᓝᓑᓊᓝᒉᓗᓞᓖᓋᓎᓛᒗ"));
				this.FieldLabel18.ForeColor = Color.Maroon;
				this.FieldLabel18.Text = StringDecoder.DecodeText("ᒭᓒᓊᓕᒉᓝᓑᓊᓝᒉᒷᓞᓖᓋᓎᓛ");
				// In the first branch the button is enabled only when a ready call session or the
				// SIP flag allows it. Otherwise its state is left as it was.
				bool sessionReady = false;
				if (this.MainForm.SkypeControllerInstance != null)
				{
					sessionReady = BRALERIX.FormMainBRALERIX.DisplayOnly && this.MainForm.SkypeControllerInstance.IsConnected;
				}
				bool flag = false;
				if (this.MainForm.SipPhone != null)
				{
					flag = BRALERIX.FormMainBRALERIX.IsAutoStart && this.MainForm.SipPhone.IsConnecting;
				}
				if (flag || sessionReady)
				{
					this.ActionButton6.Image = AppResources.alm;
					this.ActionButton6.Enabled = true;
				}
			}
			else
			{
				if (this.ActionButton1.Enabled && Regex.IsMatch(this.FieldCombo4.Text, StringDecoder.DecodeText("ᒮᒖᒶᓊᓒᓕᓥᒮᓖᓊᓒᓕ"), RegexOptions.IgnoreCase))
				{
					this.ToolTipHelper.SetToolTip(this.ActionButton6, StringDecoder.DecodeText("ᒱᓎᓊᓛᓍᒉᓝᓑᓎᒉᓎᒖᓖᓊᓒᓕᒉᓢᓘᓞᒉᓠᓊᓗᓝᒨᑳᒽᓎᓕᓕᒉᒹᒪᒵᒉᓝᓘᒉᓜᓎᓗᓍᒉᓊᒉᓖᓎᓜᓜᓊᓐᓎᒗ"));
					this.FieldLabel18.ForeColor = Color.Maroon;
					this.FieldLabel18.Text = StringDecoder.DecodeText("ᒼᓎᓗᓍᒉᓊᓗᒉᒮᒖᓖᓊᓒᓕᒉᒑᒉᓝᓘᒉᓑᓎᓛᒉᒘᒉᓑᓒᓖᒉᒒ");
					this.ActionButton6.Image = AppResources.alm;
					this.ActionButton6.Enabled = true;
				}
				else
				{
					this.FieldLabel18.ForeColor = Color.FromArgb(200, 160, 160);
					this.FieldLabel18.Text = StringDecoder.DecodeText("ᒭᓒᓊᓕᒉᓝᓑᓊᓝᒉᒷᓞᓖᓋᓎᓛ");
					this.ActionButton6.Image = AppResources.aln;
					if (!keepEnabled)
					{
						this.ActionButton6.Enabled = false;
					}
				}
			}
		}
		catch (System.Exception exception)
		{
			Logger.Log(StringDecoder.DecodeText("ᒽᓛᓢᒽᓘᒵᓒᓐᓑᓝᒭᓒᓊᓕᒽᓑᓊᓝᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
		}
	}

	/// <summary>
	/// Enabling restores images and reruns UpdateSaveState with false, so the save button may end
	/// up disabled. Disabling greys every status control and replaces all navigation images.
	/// </summary>
	internal void SetAllEnabled(bool enabled)
	{
		this.ActionButton7.Image = enabled ? AppResources.alm : AppResources.aln;
		this.ActionButton12.Image = enabled ? this.IconImage01 : this.IconImage02;
		this.ActionButton6.Enabled = enabled;
		this.ActionButton12.Enabled = enabled;
		this.ActionButton7.Enabled = enabled;
		foreach (Button button in this.NavigationButtons)
		{
			button.Enabled = enabled;
			// Update forces an immediate repaint so the change shows before the UI thread is idle
			// again.
			button.Update();
		}
		if (enabled)
		{
			// ActionButton12 is enabled again here after the assignment above, together with the
			// buttons that the disable path turns off.
			this.ActionButton12.Enabled = true;
			this.ActionButton.Enabled = true;
			this.ActionButton14.Enabled = true;
			this.ActionButton17.Enabled = true;
			foreach (Button button in this.ToolbarButtons)
			{
				button.Enabled = true;
			}
			this.RestoreNavigationImages();
			this.UpdateSaveState(false);
			return;
		}
		else
		{
			this.SetStatusImages(false, false);
			this.UpdateSecondaryButton(false, false);
			this.UpdateLabelsAndButtons(false, false);
			this.ActionButton6.Image = AppResources.aln;
			foreach (Button button in this.NavigationButtons)
			{
				button.Image = AppResources.alb;
			}
		}
	}

	/// <summary>
	/// The disable step runs only when keepEnabled is false and active is false. Passing active
	/// true never enables the buttons; it only swaps the images and colours.
	/// </summary>
	internal void SetStatusImages(bool active, bool keepEnabled)
	{
		if (active)
		{
			this.ActionButton17.Image = this.IconImage13;
			this.ActionButton14.Image = this.IconImage09;
			this.FieldLabel26.ForeColor = Color.Maroon;
			this.FieldLabel27.ForeColor = Color.Maroon;
		}
		else
		{
			this.ActionButton17.Image = this.IconImage14;
			this.ActionButton14.Image = this.IconImage10;
			this.FieldLabel26.ForeColor = Color.FromArgb(200, 160, 160);
			this.FieldLabel27.ForeColor = Color.FromArgb(200, 160, 160);
		}
		if (!keepEnabled && !active)
		{
			this.ActionButton14.Enabled = active;
			this.ActionButton17.Enabled = active;
		}
		this.ActionButton14.Update();
		this.ActionButton17.Update();
		this.FieldLabel27.Update();
		this.FieldLabel26.Update();
	}

	internal void UpdateSecondaryButton(bool active, bool keepEnabled)
	{
		if (active)
		{
			this.ActionButton.Image = this.DefaultImage;
			this.FieldLabel13.ForeColor = Color.Maroon;
		}
		else
		{
			this.ActionButton.Image = this.HoverImage;
			this.FieldLabel13.ForeColor = Color.FromArgb(200, 160, 160);
		}
		if (!keepEnabled && !active)
		{
			this.ActionButton.Enabled = active;
		}
		this.ActionButton.Update();
		this.FieldLabel13.Update();
	}

	internal void UpdatePrimaryButton(bool active, bool keepEnabled)
	{
		if (active)
		{
			this.ActionButton12.Image = this.IconImage01;
			this.ActionButton12.ForeColor = Color.Maroon;
		}
		else
		{
			this.ActionButton12.Image = this.IconImage02;
			this.ActionButton12.ForeColor = Color.FromArgb(200, 160, 160);
		}
		if (!keepEnabled && !active)
		{
			this.ActionButton12.Enabled = active;
		}
		this.ActionButton12.Update();
		this.ActionButton12.Update();
	}

	internal void UpdateLabelsAndButtons(bool active, bool keepEnabled)
	{
		if (active)
		{
			this.ActionButton18.Image = AppResources.alm;
			this.ActionButton19.Image = AppResources.alm;
			this.ActionButton20.Image = AppResources.alm;
			this.ActionButton21.Image = AppResources.alm;
		}
		else
		{
			this.ActionButton18.Image = AppResources.aln;
			this.ActionButton19.Image = AppResources.aln;
			this.ActionButton20.Image = AppResources.aln;
			this.ActionButton21.Image = AppResources.aln;
		}
		Label[] labelArray;
		Label label;
		Button button;
		labelArray = new System.Windows.Forms.Label[] {this.FieldLabel3, this.FieldLabel4, this.FieldLabel6, this.FieldLabel5};
		Label[] labels = labelArray;
		int labelCount = labels.Length;
		for (int labelIndex = 0; labelIndex < labelCount; labelIndex++)
		{
			label = labels[labelIndex];
			if (active)
			{
				label.ForeColor = Color.Maroon;
			}
			else
			{
				label.ForeColor = Color.FromArgb(200, 160, 160);
			}
			label.Update();
		}
		Button[] buttonArray = new System.Windows.Forms.Button[] {this.ActionButton18, this.ActionButton19, this.ActionButton20, this.ActionButton21};
		Button[] buttons = buttonArray;
		int buttonCount = buttons.Length;
		for (int buttonIndex = 0; buttonIndex < buttonCount; buttonIndex++)
		{
			button = buttons[buttonIndex];
			if (!keepEnabled && !active)
			{
				button.Enabled = active;
			}
			button.Update();
		}
	}

	/// <summary>
	/// The hover and press images apply only when the button is not showing its inactive image.
	/// Without that check, moving the mouse over an inactive button would make it look active.
	/// </summary>
	internal void OnPrimaryButtonEnter(object sender, System.EventArgs e)
	{
		if (this.ActionButton14.Image != this.IconImage10)
		{
			this.ActionButton14.Image = this.IconImage11;
		}
	}

	internal void OnPrimaryButtonLeave(object sender, System.EventArgs e)
	{
		if (this.ActionButton14.Image != this.IconImage10)
		{
			this.ActionButton14.Image = this.IconImage09;
		}
	}

	internal void OnPrimaryButtonDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton14.Image != this.IconImage10)
		{
			this.ActionButton14.Image = this.IconImage12;
		}
	}

	internal void OnPrimaryButtonUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton14.Image != this.IconImage10)
		{
			this.ActionButton14.Image = this.IconImage09;
		}
	}

	internal void OnSecondaryButtonEnter(object sender, System.EventArgs e)
	{
		if (this.ActionButton17.Image != this.IconImage14)
		{
			this.ActionButton17.Image = this.IconImage15;
		}
	}

	internal void OnSecondaryButtonLeave(object sender, System.EventArgs e)
	{
		if (this.ActionButton17.Image != this.IconImage14)
		{
			this.ActionButton17.Image = this.IconImage13;
		}
	}

	internal void OnSecondaryButtonDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton17.Image != this.IconImage14)
		{
			this.ActionButton17.Image = this.IconImage16;
		}
	}

	internal void OnSecondaryButtonUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton17.Image != this.IconImage14)
		{
			this.ActionButton17.Image = this.IconImage13;
		}
	}

	internal void OnFirstButtonEnter(object sender, System.EventArgs e)
	{
		if (this.ActionButton12.Image != this.IconImage02)
		{
			this.ActionButton12.Image = this.IconImage03;
		}
	}

	internal void OnFirstButtonLeave(object sender, System.EventArgs e)
	{
		if (this.ActionButton12.Image != this.IconImage02)
		{
			this.ActionButton12.Image = this.IconImage01;
		}
	}

	internal void OnFirstButtonDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton12.Image != this.IconImage02)
		{
			this.ActionButton12.Image = this.IconImage04;
		}
	}

	internal void OnFirstButtonUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton12.Image != this.IconImage02)
		{
			this.ActionButton12.Image = this.IconImage01;
		}
	}

	internal void OnThirdButtonEnter(object sender, System.EventArgs e)
	{
		if (this.ActionButton.Image != this.HoverImage)
		{
			this.ActionButton.Image = this.IconImage07;
		}
	}

	internal void OnThirdButtonLeave(object sender, System.EventArgs e)
	{
		if (this.ActionButton.Image != this.HoverImage)
		{
			this.ActionButton.Image = this.DefaultImage;
		}
	}

	internal void OnThirdButtonDown(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton.Image != this.HoverImage)
		{
			this.ActionButton.Image = this.IconImage08;
		}
	}

	internal void OnThirdButtonUp(object sender, System.Windows.Forms.MouseEventArgs e)
	{
		if (this.ActionButton.Image != this.HoverImage)
		{
			this.ActionButton.Image = this.DefaultImage;
		}
	}

	/// <summary>
	/// The navigation buttons show the base image again after SetAllEnabled disabled them.
	/// </summary>
	internal void RestoreNavigationImages()
	{
		foreach (Button button in this.NavigationButtons)
		{
			button.Image = AppResources.ala;
		}
	}

	/// <summary>
	/// A click switches an option button between its on and off images, in the image family it
	/// belongs to (the main window reads the state back with GetButtonState).
	/// </summary>
	internal void ToggleOptionButton(object sender, System.EventArgs e)
	{
		Button button = (Button)sender;
		bool secondFamily = button.Image == AppResources.alq || button.Image == AppResources.als || button.Image == AppResources.alt || button.Image == AppResources.alm || button.Image == AppResources.alo || button.Image == AppResources.alp;
		if (this.MainForm.GetButtonState(button) == BRALERIX.FormMainBRALERIX.ButtonState.On)
		{
			button.Image = secondFamily ? AppResources.alm : AppResources.ala;
		}
		else
		{
			button.Image = secondFamily ? AppResources.alq : AppResources.ale;
		}
	}

	internal void SaveSetting(string name, object value)
	{
		if (this.IsRestoring)
		{
			return;
		}
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒸᓞᓝᓕᓘᓘᓔ"), StringDecoder.DecodeText(name), value);
	}

	/// <summary>
	/// Saves the chosen contact and shows the number to use for it, as LoadSettings does.
	/// </summary>
	internal void OnSelectedItemChanged(object sender, System.EventArgs e)
	{
		this.SaveSetting("ᒬᓊᓕᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ", this.FieldCombo6.Text);
		if (BRALERIX.FormMainBRALERIX.AdvancedMode)
		{
			this.FieldCombo7.Text = this.MainForm.fhu(this.FieldCombo6.Text) + StringDecoder.DecodeText("ᒉᒹᓑᓘᓗᓎ");
		}
		else
		{
			this.FieldCombo7.Text = this.MainForm.GetNumberType(this.FieldCombo6.SelectedIndex, -1, true, true) + StringDecoder.DecodeText("ᒉᒹᓑᓘᓗᓎ");
		}
	}

	internal void OnStartComboChanged(object sender, System.EventArgs e)
	{
		this.SaveSetting("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ", this.FieldCombo4.Text);
		this.UpdateSaveState(false);
	}

	internal void OnEndComboChanged(object sender, System.EventArgs e)
	{
		this.SaveSetting("ᒯᓘᓛᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ", this.EndCombo.Text);
	}

	internal void OnValueCommitted(object sender, System.EventArgs e)
	{
		this.SaveSetting("ᒸᓗᒹᓑᓘᓗᓎᒽᓢᓙᓎ", this.FieldCombo7.Text);
	}

	internal void OnFormatComboChanged(object sender, System.EventArgs e)
	{
		this.SaveSetting("ᒮᓖᓊᓒᓕᒽᓑᓒᓜᒬᓘᓗᓝᓊᓌᓝ", this.DayCombo.Text);
	}

	internal void OnKindComboChanged(object sender, System.EventArgs e)
	{
		this.SaveSetting("ᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒭᓊᓢ", this.FieldCombo1.Text);
	}

	internal void OnRefreshRequested(object sender, System.EventArgs e)
	{
		this.SaveSetting("ᓀᓊᓔᓎᒾᓙᒽᓒᓖᓎ", this.CodeBox.Text);
	}

	/// <summary>
	/// Enter in the time box checks and keeps the typed time at once.
	/// </summary>
	internal void HandleKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
	{
		if (e.KeyChar == '\r')
		{
			e.Handled = true;
			this.ValidateCodeText(sender, new CancelEventArgs());
		}
	}

	/// <summary>
	/// A typed time must match the pattern NormalizeValue checks; otherwise focus stays in the box.
	/// </summary>
	internal void ValidateCodeText(object sender, CancelEventArgs e)
	{
		string value = this.NormalizeValue(this.CodeBox.Text);
		if (value == "")
		{
			e.Cancel = true;
			return;
		}
		this.CodeBox.Text = value;
		this.SaveSetting("ᓀᓊᓔᓎᒾᓙᒽᓒᓖᓎ", value);
	}
}
