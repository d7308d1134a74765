/*
 * Backs the profile controls of the DataViewHost user control and the cleanup of the preset tables
 * held by MainForm. The mode buttons set EditMode and HasMatch, which HandleAddNameClick later
 * reads to choose between Local, RemoteCall and RemotePhone when it asks MainForm.Loader to create
 * a profile. The two navigation handlers move their own box, and the other box if it shows the
 * same name, to another profile, then delete the old one and refresh the lists. The training
 * buttons set a flag on MainForm and open the recognizer's own dialog through ShowSpeechDialog,
 * which clears those flags and restarts timers when it ends. RemoveInvalidEntries drops unnamed
 * and duplicate rows from nine preset tables and saves the result.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using BRALERIX;
using SpeechLib;

internal partial class DataViewHost : UserControl
{
    /// <summary>
    /// Returns true when the profile's key exists but has no subkeys, or when the child key under
    /// its first subkey is missing or holds fewer than two values; a missing profile key returns
    /// false. Example: a profile key with no subkeys gives true, while one whose first subkey's
    /// child holds three values gives false. Both keys are closed in the finally block even if a
    /// read throws.
    /// </summary>
    internal bool IsRegistryEntryIncomplete(string profileName)
    {
        // The profile key is a decoded base path followed directly by profileName, opened
        // writable; a null result skips all checks and leaves the result false.
        RegistryKey profileKey = Registry.CurrentUser.OpenSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ") + profileName, true);
        RegistryKey filesKey = null;
        string[] subKeyNames = null;
        bool incomplete = false;
        try
        {
            if (profileKey != null)
            {
                subKeyNames = profileKey.GetSubKeyNames();
                RegistryKey currentUser = Registry.CurrentUser;
                // The child path joins the same decoded base, the profile name, a decoded piece,
                // the first subkey name and a decoded suffix. Only the first name returned by
                // GetSubKeyNames is checked, so the order of that array decides which subkey
                // counts.
                string[] pathParts = new string[5];
                pathParts[0] = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒶᓒᓌᓛᓘᓜᓘᓏᓝᓅᒼᓙᓎᓎᓌᓑᓅᒻᓎᓌᓘᒹᓛᓘᓏᓒᓕᓎᓜᓅᒽᓘᓔᓎᓗᓜᓅ");
                pathParts[1] = profileName;
                pathParts[2] = StringDecoder.DecodeText("ᓅ");
                // With no subkeys this slot is null and the open below is skipped, so filesKey
                // stays null and the entry counts as incomplete.
                pathParts[3] = subKeyNames.Length > 0 ? subKeyNames[0] : null;
                pathParts[4] = StringDecoder.DecodeText("ᓅᒯᓒᓕᓎᓜ");
                filesKey = subKeyNames.Length > 0 ? currentUser.OpenSubKey(string.Concat(pathParts), true) : null;
                if (filesKey == null || filesKey.ValueCount < 2)
                {
                    incomplete = true;
                }
            }
        }
        finally
        {
            if (profileKey != null)
            {
                profileKey.Close();
            }
            if (filesKey != null)
            {
                filesKey.Close();
            }
        }
        return incomplete;
    }

    /// <summary>
    /// Starts local profile entry: EditMode false tells HandleAddNameClick to create a Local
    /// profile and select it in ListFilterBox, and HasMatch is later passed on to AddProfile.
    /// </summary>
    internal void HandleStandardModeClick(object sender, EventArgs e)
    {
        MainForm.SuspendActivity(true, true, true, false);
        HasMatch = true;
        EditMode = false;
        SetEditMode(true);
    }

    /// <summary>
    /// Starts remote profile entry. HasMatch and EditMode are set before the checks, so they stay
    /// true even when a message box ends the handler early and SetEditMode is not reached.
    /// </summary>
    internal void HandleSecondaryModeClick(object sender, EventArgs e)
    {
        MainForm.SuspendActivity(true, true, true, false);
        HasMatch = true;
        EditMode = true;
        // In display-only mode with a controller present, the controller must be connected and
        // have no active calls. In every other case, including display-only with no controller,
        // MainForm.SipPhone must exist and report IsConnecting.
        if (FormMainBRALERIX.DisplayOnly && MainForm.SkypeControllerInstance != null)
        {
            if (!MainForm.SkypeControllerInstance.IsConnected)
            {
                MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒗᒉᓂᓘᓞᓛᒉᒼᓔᓢᓙᓎᒉᓜᓎᓛᓟᓒᓌᓎᒉᓒᓜᒉᓗᓘᓝᒉᓛᓎᓐᓒᓜᓝᓎᓛᓒᓗᓐᒗᑳᒉᓀᓑᓎᓗᒉᓒᓝᒉᓒᓜᒕᒉᓢᓘᓞᒉᓠᓒᓕᓕᒉᓜᓎᓎᒉᓢᓘᓞᓛᒉᒼᓔᓢᓙᓎᒉᓗᓞᓖᓋᓎᓛᒉᓍᓒᓜᓙᓕᓊᓢᓎᓍᒉᓒᓗᒉᓋᓕᓞᓎᒉᓊᓝᒉᓝᓑᓎᒉᓋᓘᓝᓝᓘᓖᒉᓘᓏᒉᒹᒪᒵᒐᓜᒉᓜᓌᓛᓎᓎᓗᒗᑳᒉᒾᓗᓝᓒᓕᒉᓒᓝᒉᓒᓜᒕᒉᓠᓎᒉᓌᓊᓗᒉᓗᓘᓝᒉᓍᓘᒉᓛᓎᓖᓘᓝᓎᒉᓜᓙᓎᓎᓌᓑᒉᓝᓛᓊᓒᓗᓒᓗᓐᒗ"),
                    StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᓗᓘᓝᒉᒻᓎᓊᓍᓢ"));
                return;
            }
            else if (MainForm.SkypeControllerInstance.IsActiveCalls)
            {
                MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒗᒉᓂᓘᓞᓛᒉᒼᓔᓢᓙᓎᒉᓜᓎᓛᓟᓒᓌᓎᒉᓒᓜᒉᓊᓕᓛᓎᓊᓍᓢᒉᓒᓗᓍᓒᓌᓊᓝᓒᓗᓐᒉᓊᓗᒉᓊᓌᓝᓒᓟᓎᒉᓌᓊᓕᓕᒗᑳᒹᓕᓎᓊᓜᓎᒉᓑᓊᓗᓐᒉᓞᓙᒉᓊᓕᓕᒉᓌᓊᓕᓕᓜᒉᓊᓗᓍᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗᑳᒾᓗᓝᓒᓕᒉᓝᓑᓎᓗᒕᒉᓠᓎᒉᓌᓊᓗᒉᓗᓘᓝᒉᓍᓘᒉᓛᓎᓖᓘᓝᓎᒉᓜᓙᓎᓎᓌᓑᒉᓝᓛᓊᓒᓗᓒᓗᓐᒗ"),
                    StringDecoder.DecodeText("ᒼᓔᓢᓙᓎᒉᓗᓘᓝᒉᒻᓎᓊᓍᓢ"));
                return;
            }
        }
        else if (MainForm.SipPhone == null || !MainForm.SipPhone.IsConnecting)
        {
            MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒗᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᓜᓎᓛᓟᓒᓌᓎᒉᓒᓜᒉᓗᓘᓝᒉᓛᓎᓐᓒᓜᓝᓎᓛᓒᓗᓐᒗᑳᒉᓀᓑᓎᓗᒉᓒᓝᒉᓒᓜᒕᒉᓢᓘᓞᒉᓠᓒᓕᓕᒉᓜᓎᓎᒉᓢᓘᓞᓛᒉᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᓗᓞᓖᓋᓎᓛᒉᓍᓒᓜᓙᓕᓊᓢᓎᓍᒉᓒᓗᒉᓋᓕᓞᓎᒉᓊᓝᒉᓝᓑᓎᒉᓋᓘᓝᓝᓘᓖᒉᓘᓏᒉᒹᒪᒵᒐᓜᒉᓜᓌᓛᓎᓎᓗᒗᑳᒉᒾᓗᓝᓒᓕᒉᓒᓝᒉᓒᓜᒕᒉᓠᓎᒉᓌᓊᓗᒉᓗᓘᓝᒉᓍᓘᒉᓛᓎᓖᓘᓝᓎᒉᓜᓙᓎᓎᓌᓑᒉᓝᓛᓊᓒᓗᓒᓗᓐᒗ"),
                StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒉᓗᓘᓝᒉᒻᓎᓊᓍᓢ"));
            return;
        }
        SetEditMode(true);
    }

    /// <summary>
    /// Creates a profile from EditTextBox after three checks: a name is present, Loader does not
    /// already know it, and CreateProfile reports no error. Each failure shows a message box while
    /// ContentTabs and MainTabs are disabled, so neither tab set reacts until the box closes.
    /// </summary>
    internal void HandleAddNameClick(object sender, EventArgs e)
    {
        string profileName = StringDecoder.DecodeText("");
        profileName = EditTextBox.Text;
        if (profileName == StringDecoder.DecodeText(""))
        {
            ContentTabs.Enabled = false;
            MainForm.MainTabs.Enabled = false;
            MessageBox.Show(StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᓗᓊᓖᓎᒉᓘᓛᒉᓌᓕᓒᓌᓔᒉᒬᓊᓗᓌᓎᓕ"), StringDecoder.DecodeText("ᒹᓛᓘᓏᓒᓕᓎᒉᒷᓊᓖᓎ"));
            ContentTabs.Enabled = true;
            MainForm.MainTabs.Enabled = true;
        }
        else
        {
            // A true result from Loader blocks creation before any mode is chosen.
            if (MainForm.Loader.ContainsRegistryValue(EditTextBox.Text))
            {
                ContentTabs.Enabled = false;
                MainForm.MainTabs.Enabled = false;
                MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒗᒉᒽᓑᓊᓝᒉᓗᓊᓖᓎᒉᓒᓜᒉᓊᓕᓛᓎᓊᓍᓢᒉᓝᓊᓔᓎᓗᒗᒉᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓊᓗᓘᓝᓑᓎᓛᒉᓗᓊᓖᓎᒗ"),
                    StringDecoder.DecodeText("ᒷᓊᓖᓎᒉᒽᓊᓔᓎᓗ"));
                ContentTabs.Enabled = true;
                MainForm.MainTabs.Enabled = true;
            }
            else
            {
                // Mode follows the flag set by the mode buttons: EditMode false gives Local, and
                // EditMode true gives RemoteCall in display-only mode and RemotePhone otherwise.
                SpeechRecognitionSettings.SearchMode mode = SpeechRecognitionSettings.SearchMode.Local;
                if (EditMode)
                {
                    if (FormMainBRALERIX.DisplayOnly)
                        mode = SpeechRecognitionSettings.SearchMode.RemoteCall;
                    else
                        mode = SpeechRecognitionSettings.SearchMode.RemotePhone;
                }
                // Any return other than the decoded comparison value is treated as error text and
                // appended to the failure message.
                string error = MainForm.Loader.CreateProfile(profileName, mode);
                if (error != StringDecoder.DecodeText(""))
                {
                    ContentTabs.Enabled = false;
                    MainForm.MainTabs.Enabled = false;
                    MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒗᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓊᒉᓗᓎᓠᒉᓙᓛᓘᓏᓒᓕᓎᒣᒉ") + error,
                        StringDecoder.DecodeText("ᒹᓛᓘᓏᓒᓕᓎᒉᒹᓛᓘᓋᓕᓎᓖ"));
                    ContentTabs.Enabled = true;
                    MainForm.MainTabs.Enabled = true;
                }
                else
                {
                    // Refresh runs before the selection call; remote profiles are selected in
                    // AlarmNameBox through RegistrySpeechSettingsInstance, local ones in
                    // ListFilterBox through Loader.
                    RefreshSpeechProfiles();
                    if (EditMode)
                        MainForm.RegistrySpeechSettingsInstance.SelectProfileByName(profileName, ref AlarmNameBox, true);
                    else
                        MainForm.Loader.SelectProfileByName(profileName, ref ListFilterBox, true);
                    // AddProfile gets the same mode and the HasMatch flag set by the mode button;
                    // SetEditMode(false) is reached only on this success path.
                    AddProfile(profileName, mode, HasMatch);
                    SetEditMode(false);
                }
            }
        }
    }

    /// <summary>
    /// Leaves entry mode without creating anything; EditMode and HasMatch keep the values set by
    /// the last mode button.
    /// </summary>
    internal void HandleCancelClick(object sender, EventArgs e)
    {
        SetEditMode(false);
    }

    /// <summary>
    /// Deletes the profile shown in ListFilterBox. A replacement is chosen first by scanning from
    /// index 0 for the first non-null item whose text differs from the old name; if none exists, a
    /// message names the profile type, the old index is restored and nothing is deleted. Exceptions
    /// are logged, not rethrown.
    /// </summary>
    internal void HandlePrimaryNavigation(object sender, EventArgs e)
    {
        try
        {
            int previousIndex = ListFilterBox.SelectedIndex;
            string previousName = ListFilterBox.Text;
            ListFilterBox.SelectedIndex = 0;
            // Example: items A, B with A selected at 0: index 0 shows A, so the loop moves to 1
            // and stops on B. With only A, 0 + 1 >= 1 ends the search.
            while (ListFilterBox.SelectedItem == null || ListFilterBox.Text == previousName)
            {
                if (ListFilterBox.SelectedIndex + 1 >= ListFilterBox.Items.Count)
                {
                    ShowNotFoundMessage(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕ"));
                    ListFilterBox.SelectedIndex = previousIndex;
                    return;
                }
                ListFilterBox.SelectedIndex = ListFilterBox.SelectedIndex + 1;
            }
            // Loader applies the replacement to ListFilterBox by reference before the old profile
            // is deleted.
            MainForm.Loader.SelectProfileByName(ListFilterBox.Text, ref ListFilterBox, true);
            // AlarmNameBox is moved only when it shows the same name, with the same scan. If it
            // has no other entry, the handler returns after restoring only ListFilterBox's index.
            if (AlarmNameBox.Text == previousName)
            {
                AlarmNameBox.SelectedIndex = 0;
                while (AlarmNameBox.SelectedItem == null || AlarmNameBox.Text == previousName)
                {
                    if (AlarmNameBox.SelectedIndex + 1 >= AlarmNameBox.Items.Count)
                    {
                        ShowNotFoundMessage(StringDecoder.DecodeText("ᒵᓘᓌᓊᓕ"));
                        ListFilterBox.SelectedIndex = previousIndex;
                        return;
                    }
                    AlarmNameBox.SelectedIndex = AlarmNameBox.SelectedIndex + 1;
                }
                MainForm.RegistrySpeechSettingsInstance.SelectProfileByName(AlarmNameBox.Text, ref AlarmNameBox, true);
            }
            // A false result from the delete puts ListFilterBox back on the old index and
            // reselects that profile through Loader, while AlarmNameBox keeps any new selection.
            // The lists are refreshed in both cases.
            if (!MainForm.Loader.DeleteProfileFromRegistry(previousName))
            {
                ListFilterBox.SelectedIndex = previousIndex;
                MainForm.Loader.SelectProfileByName(ListFilterBox.Text, ref ListFilterBox, true);
            }
            RefreshSpeechProfiles();
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒭᓎᓕᓎᓝᓎᒉᒵᓘᓌᓊᓕᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
    }

    /// <summary>
    /// Mirrors HandlePrimaryNavigation with the two boxes swapped. The profile in AlarmNameBox is
    /// deleted through RegistrySpeechSettingsInstance.
    /// </summary>
    internal void HandleSecondaryNavigation(object sender, EventArgs e)
    {
        try
        {
            int previousIndex = AlarmNameBox.SelectedIndex;
            string previousName = AlarmNameBox.Text;
            AlarmNameBox.SelectedIndex = 0;
            while (AlarmNameBox.SelectedItem == null || AlarmNameBox.Text == previousName)
            {
                if (AlarmNameBox.SelectedIndex + 1 >= AlarmNameBox.Items.Count)
                {
                    // The type label passed here differs from the one used by
                    // HandlePrimaryNavigation, so each handler's message carries its own label.
                    ShowNotFoundMessage(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎ"));
                    AlarmNameBox.SelectedIndex = previousIndex;
                    return;
                }
                AlarmNameBox.SelectedIndex = AlarmNameBox.SelectedIndex + 1;
            }
            MainForm.RegistrySpeechSettingsInstance.SelectProfileByName(AlarmNameBox.Text, ref AlarmNameBox, true);
            if (ListFilterBox.Text == previousName)
            {
                ListFilterBox.SelectedIndex = 0;
                while (ListFilterBox.SelectedItem == null || ListFilterBox.Text == previousName)
                {
                    if (ListFilterBox.SelectedIndex + 1 >= ListFilterBox.Items.Count)
                    {
                        ShowNotFoundMessage(StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎ"));
                        // A failed scan of the other box restores only the index of the box the
                        // deletion started from.
                        AlarmNameBox.SelectedIndex = previousIndex;
                        return;
                    }
                    ListFilterBox.SelectedIndex = ListFilterBox.SelectedIndex + 1;
                }
                MainForm.Loader.SelectProfileByName(ListFilterBox.Text, ref ListFilterBox, true);
            }
            if (!MainForm.RegistrySpeechSettingsInstance.DeleteProfileFromRegistry(previousName))
            {
                AlarmNameBox.SelectedIndex = previousIndex;
                MainForm.RegistrySpeechSettingsInstance.SelectProfileByName(AlarmNameBox.Text, ref AlarmNameBox, true);
            }
            RefreshSpeechProfiles();
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒭᓎᓕᓎᓝᓎᒉᒻᓎᓖᓘᓝᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
    }

    /// <summary>
    /// Shows a single OK box with an exclamation icon; profileType is inserted into both the body
    /// and the caption between decoded fragments.
    /// </summary>
    internal void ShowNotFoundMessage(string profileType)
    {
        MessageBox.Show(StringDecoder.DecodeText("ᒹᒪᒵᒉᓛᓎᓚᓞᓒᓛᓎᓜᒉᓊᓝᒉᓕᓎᓊᓜᓝᒉᓘᓗᓎᒉᒻᓎᓖᓘᓝᓎᒉᓙᓛᓘᓏᓒᓕᓎᒕᒉᓊᓗᓍᒉᓘᓗᓎᒉᒵᓘᓌᓊᓕᒉᓙᓛᓘᓏᓒᓕᓎᒗᒉᒉᒉᒉᑳᑳᒹᓕᓎᓊᓜᓎᒉᓌᓛᓎᓊᓝᓎᒉᓊᒉᓗᓎᓠᒕᒉᓜᓎᓌᓘᓗᓍᒕᒉ")
            + profileType + StringDecoder.DecodeText("ᒉᒹᓛᓘᓏᓒᓕᓎᒉᓊᓗᓍᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗᑳ"),
            StringDecoder.DecodeText("ᒬᓊᓗᓗᓘᓝᒉᒭᓎᓕᓎᓝᓎᒉᒵᓊᓜᓝᒉ") + profileType + StringDecoder.DecodeText("ᒉᒹᓛᓘᓏᓒᓕᓎ"),
            MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
    }

    /// <summary>
    /// Training opens only when IsPrimaryEngineActive returns true. The flag set here is cleared
    /// again in the finally block of ShowSpeechDialog.
    /// </summary>
    internal void HandleAddToQueueClick(object sender, EventArgs e)
    {
        if (MainForm.IsPrimaryEngineActive())
        {
            MainForm.IsMicrophoneActive = true;
            ShowSpeechDialog(MainForm.PrimaryRecognizer);
        }
        else
        {
            MessageBox.Show(StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓑᓊᓗᓐᒖᓞᓙᒉᓋᓎᓏᓘᓛᓎᒉᒺᓞᓒᓌᓔᒖᒽᓛᓊᓒᓗᓒᓗᓐᒉᓝᓑᓒᓜᒉᒵᓘᓌᓊᓕᒉᒹᓛᓘᓏᓒᓕᓎ"),
                StringDecoder.DecodeText("ᒱᓊᓗᓐᒉᒾᓙᒉᒯᓒᓛᓜᓝ"));
        }
    }

    /// <summary>
    /// Uses the same IsPrimaryEngineActive guard as HandleAddToQueueClick, but sets IsKeypadLocked
    /// and trains SecondaryRecognizer; ShowSpeechDialog clears the flag when it ends.
    /// </summary>
    internal void HandleAddToPlaylistClick(object sender, EventArgs e)
    {
        if (MainForm.IsPrimaryEngineActive())
        {
            MainForm.IsKeypadLocked = true;
            ShowSpeechDialog(MainForm.SecondaryRecognizer);
        }
        else
        {
            MessageBox.Show(StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓌᓊᓕᓕᒉᒹᒪᒵᒉᓋᓎᓏᓘᓛᓎᒉᒺᓞᓒᓌᓔᒖᒽᓛᓊᓒᓗᓒᓗᓐᒉᓝᓑᓒᓜᒉᒻᓎᓖᓘᓝᓎᒉᒹᓛᓘᓏᓒᓕᓎ"),
                StringDecoder.DecodeText("ᒬᓊᓕᓕᒉᒹᒪᒵᒉᒯᓒᓛᓜᓝ"));
        }
    }

    /// <summary>
    /// Opens the recognizer's built-in UI with this control's window handle as the parent. Activity
    /// is suspended and timers stopped before the call. The outer finally always clears both
    /// IsKeypadLocked and IsMicrophoneActive, whichever one the caller set, then resets the auto
    /// timer and the recognition state and restarts the timer.
    /// </summary>
    internal void ShowSpeechDialog(SpInprocRecognizerClass recognizer)
    {
        try
        {
            try
            {
                MainForm.SuspendActivity(true, true, true, false);
                MainForm.StartAutoTimer(0);
                MainForm.StopTimer();
                // DisplayUI takes its extra data by reference as an object, so the value is held
                // in an object local first.
                object extraData = StringDecoder.DecodeText("");
                recognizer.DisplayUI(Handle.ToInt32(), StringDecoder.DecodeText("ᒪᓍᓍᒘᒭᓎᓕᓎᓝᓎᒉᓀᓘᓛᓍᒑᓜᒒ"), StringDecoder.DecodeText("ᒪᓍᓍᒻᓎᓖᓘᓟᓎᓀᓘᓛᓍ"), ref extraData);
            }
            catch (Exception exception)
            {
                // Failures in setup or DisplayUI are only logged, so the finally block still runs
                // and the click handlers see no exception.
                Logger.Log(StringDecoder.DecodeText("ᒺᓞᓒᓌᓔᒽᓛᓊᓒᓗᒹᓛᓘᓏᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
            }
        }
        finally
        {
            MainForm.IsKeypadLocked = false;
            MainForm.IsMicrophoneActive = false;
            MainForm.StartAutoTimer(0);
            if (FormMainBRALERIX.DisplayOnly)
                MainForm.SetRecognitionState(1);
            else
                MainForm.SetRecognitionState(0);
            MainForm.RestartTimer();
        }
    }

    /// <summary>
    /// Cleans nine preset tables in turn with the same two passes per table, then commits and
    /// saves. Returns true only if every pass finishes without an exception; on an exception,
    /// tables already cleaned keep their changes, and AcceptChanges and SaveData still run.
    /// </summary>
    internal bool RemoveInvalidEntries()
    {
        bool success = false;
        // Accepting first puts every row in the Unchanged state, so each Delete below marks its
        // row and the AcceptChanges after it removes the row from Rows at once. This keeps
        // Rows.Count and the indexes in step with the loops.
        MainForm.Presets.AcceptChanges();
        try
        {
            // First pass: rows whose name fails IsInvalidText are removed, and navxy values
            // failing IsInvalidNavigation get a decoded default chosen per table. index-- after a
            // delete makes the loop visit the row that moved into the freed slot. Example: rows X
            // (bad), Y: X is deleted at 0, index drops to -1, the loop raises it to 0 and checks
            // Y.
            for (int index = 0; index < MainForm.Presets.podcast.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.podcast[index].name))
                {
                    MainForm.Presets.podcast.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                if (IsInvalidNavigation(MainForm.Presets.podcast[index].navxy))
                    MainForm.Presets.podcast[index].navxy = StringDecoder.DecodeText("ᒙᒕᒙ");
            }
            // Second pass removes later rows whose url and name both equal an earlier row's,
            // keeping the first. Example: rows A, B, A2 with A2 matching A: at outer 0 and inner
            // 2, A2 is deleted, inner drops to 1, then rises to 2, which equals Count and ends the
            // loop. Every pair is compared, so cost grows with the square of the row count.
            for (int outer = 0; outer < MainForm.Presets.podcast.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.podcast.Rows.Count; inner++)
                {
                    if (MainForm.Presets.podcast[outer].url == MainForm.Presets.podcast[inner].url && MainForm.Presets.podcast[outer].name == MainForm.Presets.podcast[inner].name)
                    {
                        MainForm.Presets.podcast.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.playlist.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.playlist[index].name))
                {
                    MainForm.Presets.playlist.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                if (IsInvalidNavigation(MainForm.Presets.playlist[index].navxy))
                    MainForm.Presets.playlist[index].navxy = StringDecoder.DecodeText("ᒙᒕᒙ");
            }
            for (int outer = 0; outer < MainForm.Presets.playlist.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.playlist.Rows.Count; inner++)
                {
                    if (MainForm.Presets.playlist[outer].url == MainForm.Presets.playlist[inner].url && MainForm.Presets.playlist[outer].name == MainForm.Presets.playlist[inner].name)
                    {
                        MainForm.Presets.playlist.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.radio.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.radio[index].name))
                {
                    MainForm.Presets.radio.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                // Radio rows also get a decoded default for an invalid call value; the row itself
                // is kept.
                if (IsInvalidText(MainForm.Presets.radio[index].call))
                    MainForm.Presets.radio[index].call = StringDecoder.DecodeText("ᓞᓗᓜᓙᓎᓌᓒᓏᓒᓎᓍ");
                if (IsInvalidNavigation(MainForm.Presets.radio[index].navxy))
                    MainForm.Presets.radio[index].navxy = StringDecoder.DecodeText("ᒙᒕᒙ");
            }
            for (int outer = 0; outer < MainForm.Presets.radio.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.radio.Rows.Count; inner++)
                {
                    if (MainForm.Presets.radio[outer].url == MainForm.Presets.radio[inner].url && MainForm.Presets.radio[outer].name == MainForm.Presets.radio[inner].name)
                    {
                        MainForm.Presets.radio.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.rssfeed.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.rssfeed[index].name))
                {
                    MainForm.Presets.rssfeed.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                if (IsInvalidNavigation(MainForm.Presets.rssfeed[index].navxy))
                    MainForm.Presets.rssfeed[index].navxy = StringDecoder.DecodeText("ᒙᒕᒚᒠ");
            }
            for (int outer = 0; outer < MainForm.Presets.rssfeed.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.rssfeed.Rows.Count; inner++)
                {
                    if (MainForm.Presets.rssfeed[outer].url == MainForm.Presets.rssfeed[inner].url && MainForm.Presets.rssfeed[outer].name == MainForm.Presets.rssfeed[inner].name)
                    {
                        MainForm.Presets.rssfeed.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.webpage.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.webpage[index].name))
                {
                    MainForm.Presets.webpage.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                // Webpage rows also get a decoded default for invalid ranges while keeping the
                // row.
                if (IsInvalidText(MainForm.Presets.webpage[index].ranges))
                    MainForm.Presets.webpage[index].ranges = StringDecoder.DecodeText("ᓊᓞᓝᓘᓖᓊᓝᓒᓌ");
                if (IsInvalidNavigation(MainForm.Presets.webpage[index].navxy))
                    MainForm.Presets.webpage[index].navxy = StringDecoder.DecodeText("ᒙᒕᒙ");
            }
            for (int outer = 0; outer < MainForm.Presets.webpage.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.webpage.Rows.Count; inner++)
                {
                    if (MainForm.Presets.webpage[outer].url == MainForm.Presets.webpage[inner].url && MainForm.Presets.webpage[outer].name == MainForm.Presets.webpage[inner].name)
                    {
                        MainForm.Presets.webpage.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.document.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.document[index].name))
                {
                    MainForm.Presets.document.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                if (IsInvalidNavigation(MainForm.Presets.document[index].navxy))
                    MainForm.Presets.document[index].navxy = StringDecoder.DecodeText("ᒙᒕᒙ");
            }
            for (int outer = 0; outer < MainForm.Presets.document.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.document.Rows.Count; inner++)
                {
                    if (MainForm.Presets.document[outer].url == MainForm.Presets.document[inner].url && MainForm.Presets.document[outer].name == MainForm.Presets.document[inner].name)
                    {
                        MainForm.Presets.document.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.traffic.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.traffic[index].name))
                {
                    MainForm.Presets.traffic.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                if (IsInvalidNavigation(MainForm.Presets.traffic[index].navxy))
                    MainForm.Presets.traffic[index].navxy = StringDecoder.DecodeText("ᒙᒕᒛᒙᒙ");
            }
            for (int outer = 0; outer < MainForm.Presets.traffic.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.traffic.Rows.Count; inner++)
                {
                    if (MainForm.Presets.traffic[outer].url == MainForm.Presets.traffic[inner].url && MainForm.Presets.traffic[outer].name == MainForm.Presets.traffic[inner].name)
                    {
                        MainForm.Presets.traffic.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.weather.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.weather[index].name))
                {
                    MainForm.Presets.weather.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                // Weather rows also get a decoded default for an invalid zipcode and their own
                // navxy default.
                if (IsInvalidText(MainForm.Presets.weather[index].zipcode))
                    MainForm.Presets.weather[index].zipcode = StringDecoder.DecodeText("ᓞᓗᓜᓙᓎᓌᓒᓏᓒᓎᓍ");
                if (IsInvalidNavigation(MainForm.Presets.weather[index].navxy))
                    MainForm.Presets.weather[index].navxy = StringDecoder.DecodeText("ᒛᒞᒕᒠᒡᒛ");
            }
            for (int outer = 0; outer < MainForm.Presets.weather.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.weather.Rows.Count; inner++)
                {
                    if (MainForm.Presets.weather[outer].url == MainForm.Presets.weather[inner].url && MainForm.Presets.weather[outer].name == MainForm.Presets.weather[inner].name)
                    {
                        MainForm.Presets.weather.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            for (int index = 0; index < MainForm.Presets.stocks.Rows.Count; index++)
            {
                if (IsInvalidText(MainForm.Presets.stocks[index].name))
                {
                    MainForm.Presets.stocks.Rows[index--].Delete();
                    MainForm.Presets.AcceptChanges();
                    continue;
                }
                // Stock rows also get a decoded default for an invalid symbol and their own navxy
                // default.
                if (IsInvalidText(MainForm.Presets.stocks[index].symbol))
                    MainForm.Presets.stocks[index].symbol = StringDecoder.DecodeText("ᓞᓗᓜᓙᓎᓌᓒᓏᓒᓎᓍ");
                if (IsInvalidNavigation(MainForm.Presets.stocks[index].navxy))
                    MainForm.Presets.stocks[index].navxy = StringDecoder.DecodeText("ᒚᒟᒟᒕᒛᒡᒡ");
            }
            for (int outer = 0; outer < MainForm.Presets.stocks.Rows.Count - 1; outer++)
            {
                for (int inner = outer + 1; inner < MainForm.Presets.stocks.Rows.Count; inner++)
                {
                    if (MainForm.Presets.stocks[outer].url == MainForm.Presets.stocks[inner].url && MainForm.Presets.stocks[outer].name == MainForm.Presets.stocks[inner].name)
                    {
                        MainForm.Presets.stocks.Rows[inner--].Delete();
                        MainForm.Presets.AcceptChanges();
                    }
                }
            }
            success = true;
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒹᓞᓛᓐᓎᒷᓞᓕᓕᒹᓛᓎᓜᓎᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
        // Runs after the catch as well, so a failed cleanup still commits and saves the rows
        // already removed or fixed.
        MainForm.Presets.AcceptChanges();
        SaveData();
        return success;
    }

    /// <summary>
    /// DBNull counts as invalid; any other value is turned into text with ToString and must match
    /// the decoded pattern. Regex.IsMatch succeeds on a match anywhere in the text unless the
    /// pattern is anchored.
    /// </summary>
    internal bool IsInvalidNavigation(object value)
    {
        return value == DBNull.Value || !Regex.IsMatch(value.ToString(), StringDecoder.DecodeText("ᓅᓍᓤᒚᒕᒜᓦᒕᓅᓍᓤᒚᒕᒜᓦ"));
    }

    /// <summary>
    /// Follows the same rule as IsInvalidNavigation with another decoded pattern.
    /// RemoveInvalidEntries uses it both to drop rows by name and to reset the call, ranges,
    /// zipcode and symbol fields.
    /// </summary>
    internal bool IsInvalidText(object value)
    {
        return value == DBNull.Value || !Regex.IsMatch(value.ToString(), StringDecoder.DecodeText("ᓅᓠ"));
    }
}
