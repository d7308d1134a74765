using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BRALERIX
{
	internal partial class SipSettingsForm
	{
		// the provider picked in ProfileSelector, 1-based; 0 when none
		internal int ProfileIndex;

		internal void RefreshFromPhone()
		{
			this.LoadSettings(true);
			this.UpdateOkButton();
		}

		/// <summary>
		/// The fifth provider is the one whose number alone is asked for: SetWizardMode's provider
		/// flag is named after it.
		/// </summary>
		internal void ApplyProfile()
		{
			this.SetWizardMode(this.ProfileIndex == 5);
			this.UpdateOkButton();
		}

		internal void ValidateServer(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(this.ProfileSelector.Items[0].ToString() == StringDecoder.DecodeText("ᒑᒼᓎᓕᓎᓌᓝᒉᓢᓘᓞᓛᒉᓜᓎᓛᓟᓒᓌᓎᒒ"))
			{
				return;
			}
			if(this.ServerTextBox.Text.Trim().Length == 0 || this.ServerTextBox.Text == StringDecoder.DecodeText("ᓄᒉᓎᓗᓝᓎᓛᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒉᓆ"))
			{
				e.Cancel = true;
				this.ValidationErrors.SetError(this.ServerTextBox, "Please enter the phone number.");
			}
			else
			{
				this.ValidationErrors.SetError(this.ServerTextBox, "");
				this.UpdateOkButton();
			}
		}

		// OK is open once the number is filled in and no box shows a validation error.
		internal void UpdateOkButton()
		{
			bool valid = this.ServerTextBox.Text.Trim().Length > 0 && this.ServerTextBox.Text != StringDecoder.DecodeText("ᓄᒉᓎᓗᓝᓎᓛᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒉᓆ");
			foreach (Control box in new Control[] { this.ServerTextBox, this.UserNameTextBox, this.PasswordTextBox, this.ProxyTextBox, this.RealmTextBox })
			{
				valid = valid && this.ValidationErrors.GetError(box).Length == 0;
			}
			this.OkButton.Enabled = valid;
		}

		/// <summary>
		/// Saves each box that was changed under the key LoadSettings read it from, and a typed
		/// password; then the phone, if attached, registers again with the account.
		/// </summary>
		internal void FinishEditing()
		{
			RegistryKey settingsKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"));
			if (settingsKey == null)
			{
				return;
			}
			TextBox[] boxes = { this.ServerTextBox, this.UserNameTextBox, this.ProxyTextBox, this.RealmTextBox, this.DomainTextBox };
			string[] saved = { this.SavedServer, this.SavedUser, this.SavedProxy, this.SavedRealm, this.SavedDomain };
			string[] keys = {
				StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"),
				StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒾᓜᓎᓛᒷᓊᓖᓎ"),
				StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒭᓘᓖᓊᓒᓗ"),
				StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓛᓘᓡᓢᒼᓎᓛᓟᓎᓛ"),
				StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒸᓞᓝᓋᓘᓞᓗᓍᒼᒲᒹᒹᓛᓘᓡᓢ")
			};
			for (int i = 0; i < boxes.Length; i++)
			{
				if (boxes[i].Text != saved[i] && boxes[i].Text != StringDecoder.DecodeText("ᓄᒉᓎᓗᓝᓎᓛᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒉᓆ"))
				{
					settingsKey.SetValue(keys[i], boxes[i].Text);
				}
			}
			if (this.PasswordTextBox.Text.Length > 0 && this.PasswordTextBox.Text != StringDecoder.DecodeText("ᒓᒓᒓᒓᒓᒓᒓᒓ"))
			{
				settingsKey.SetValue(StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒹᓊᓜᓜᓠᓘᓛᓍ"), this.PasswordTextBox.Text);
			}
			settingsKey.Close();
			if (this.PhoneForm != null)
			{
				this.PhoneForm.ShowRegistrationStatus(true, "SIP settings saved");
			}
		}
	}
}
