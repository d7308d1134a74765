/*
 * Supports an Outlook-driven phone feature with four helpers: cleanup of files in the export
 * folder, native audio device lookup, persisted phone mode settings, and phone number formatting.
 * SoundAttachmentCleaner gives itself a fresh AttachmentFiles list on each InitialEmailInitialize
 * before delegating to the base session. Its finalizer calls DeleteSoundFiles, which purges
 * matching files and clears that list. PhoneClass keeps its mode in the AppResources settings
 * store, using FormatMode and ParseMode to convert between the enum and stored text.
 * PhoneNumberFormatter strips characters with two regular expressions, then validates length and
 * leading characters before splitting the result into three groups.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Data.Odbc;
using Microsoft.Win32;


/// <summary>
/// Adds an attachment file list to the base Outlook session and hands out that same list instance
/// to callers.
/// </summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
internal class SoundAttachmentCleaner : OutlookSession
{
  /// <summary>
  /// Null until InitialEmailInitialize runs; ActiveSoundAttachmentFiles returns this reference, so
  /// whatever callers add is the list the finalizer later clears.
  /// </summary>
  internal System.Collections.ArrayList AttachmentFiles;

  internal SoundAttachmentCleaner()
  {
  }

  override internal string InitialEmailInitialize(Microsoft.Office.Interop.Outlook.MAPIFolder fldEmail, ref System.Windows.Forms.ComboBox theFolderList, ref bool[] selectedEmailFields, ref System.Windows.Forms.ComboBox EmailSortOrderComboBox, ref System.Windows.Forms.ComboBox EmailInterestComboBox, ref ComboBox comboBoxDraftsInclude, ref System.Windows.Forms.ComboBox OnHangUpComboBox, ref Microsoft.Office.Interop.Outlook.NameSpace thisNameSpace)
  {
      // A new empty list replaces any earlier one on every initialize, and this happens before the
      // base initialization runs.
      AttachmentFiles = new System.Collections.ArrayList(0);

      return base.InitialEmailInitialize(fldEmail, ref theFolderList, ref selectedEmailFields, ref EmailSortOrderComboBox, ref EmailInterestComboBox, ref comboBoxDraftsInclude, ref OnHangUpComboBox, ref thisNameSpace);
  }

  /// <summary>
  /// Returns the live list, not a copy; it is null if called before InitialEmailInitialize.
  /// </summary>
  override internal ArrayList ActiveSoundAttachmentFiles()
  {
    return AttachmentFiles;
  }

  /// <summary>
  /// Deletes every file directly in the export folder whose lowercased path ends with one of three
  /// suffixes, whatever filesToBeDeleted holds; the argument is only cleared at the end.
  /// </summary>
  internal void DeleteSoundFiles(System.Collections.ArrayList filesToBeDeleted)
  {
      // If EnsureFolder reports false, nothing is deleted and the list is not cleared.
      if (!AppResources.EnsureFolder(BRALERIX.FormMainBRALERIX.ExportFolder))
      {
          return;
      }

      // GetFiles is not recursive, so files in subfolders are left in place.
      foreach (string s in System.IO.Directory.GetFiles(BRALERIX.FormMainBRALERIX.ExportFolder))
      {
          // The per-file try means one failed delete, such as a locked file, is logged and the
          // loop moves on to the next file.
          try
          {
              // ToLower makes the suffix match case-insensitive, so an upper-case name matches as
              // well.
              if (s.ToLower().EndsWith(StringDecoder.DecodeText("ᒗᓖᓙᒜ")) || s.ToLower().EndsWith(StringDecoder.DecodeText("ᒗᓠᓊᓟ")) || s.ToLower().EndsWith(StringDecoder.DecodeText("ᒗᓠᓖᓊ")))
              {
                  System.IO.File.Delete(s);
              }
          }
          catch (System.Exception ex)
          {
              Logger.Log(StringDecoder.DecodeText("ᒬᓕᓎᓊᓛᒼᓘᓞᓗᓍᒯᓒᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
          }

      }

      // A null list is allowed; there is simply nothing to clear.
      if (filesToBeDeleted != null)
      {
          filesToBeDeleted.Clear();
      }
  }

  /// <summary>
  /// Runs on the finalizer thread at a time set by the garbage collector; AttachmentFiles may still
  /// be null here, which DeleteSoundFiles tolerates.
  /// </summary>
  ~SoundAttachmentCleaner()
  {
      DeleteSoundFiles(AttachmentFiles);
  }
}

namespace BRALERIX
{
  /// <summary>
  /// Resolves audio device IDs by passing fixed device names to native functions in
  /// BRALERIX_Lib.dll.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  public class PhoneAudioClass
  {
      [System.Runtime.InteropServices.DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioOutDeviceID")]
      internal static extern int AudioOutDeviceID(string s);
      [System.Runtime.InteropServices.DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioInDeviceID")]
      internal static extern int AudioInDeviceID(string s);

      internal static string LocalOutDeviceString()
      {
          return (StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒚᒉᒸᓞᓝ"));
      }

      /// <summary>
      /// Returns -1 when the native call throws, for example DllNotFoundException or
      /// EntryPointNotFoundException if the library cannot be loaded; otherwise it returns the
      /// native result unchanged.
      /// </summary>
      internal static int LocalOutDevice()
      {
          int retCode = -1;
          try
          {
              retCode = AudioOutDeviceID(LocalOutDeviceString());
          }
          catch (System.Exception ex)
          {
              Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒹᓑᓘᓗᓎᒉᒼᓙᓎᓊᓔᓎᓛᒉᒻᓎᓖᓘᓝᓎᒉᒪᓞᓍᓒᓘᒉᒬᒹᒉᒲᓗᓍᓎᓡᒉᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
          }

          return (retCode);
      }

      internal static string LocalInDeviceString()
      {
          return (StringDecoder.DecodeText("ᒻᓎᓖᓘᓝᓎᒉᒹᒪᒵᒉᒛᒉᒲᓗ"));
      }

      /// <summary>
      /// Follows the same pattern as LocalOutDevice for the input device and also returns -1 on
      /// failure.
      /// </summary>
      internal static int GetAudioInDeviceId()
      {
          int retCode = -1;
          try
          {
              retCode = AudioInDeviceID(LocalInDeviceString());
          }

          catch (System.Exception ex)
          {
              Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒹᓑᓘᓗᓎᒉᒶᓒᓔᓎᒉᒻᓎᓖᓘᓝᓎᒉᒪᓞᓍᓒᓘᒉᒬᒹᒉᒲᓗᓍᓎᓡᒉᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
          }

          return (retCode);
      }
  }


    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
public      partial class PhoneClass
{
    /// <summary>
    /// pcwEnd also serves as the unknown value: ParseMode returns it for any unrecognized text, and
    /// FormatMode writes it as empty text.
    /// </summary>
    internal enum PhoneMode { pcwBlind, pcwWhisper, pcwEnd }
    internal enum ListenState2 { None }
    internal enum RingState2 { None }
    internal enum CallState2 { None }

    /// <summary>
    /// Each enum has only None, so these fields can hold no other value.
    /// </summary>
    private ListenState2 listenState;
    private RingState2 ringState;
    private CallState2 callState;

    /// <summary>
    /// The text ParseMode reads back as the same mode; pcwEnd is stored as empty text.
    /// </summary>
    internal static string FormatMode(PhoneMode mode)
    {
        // Any value not handled here, which means pcwEnd, falls through to empty text.
        switch (mode)
        {
            case PhoneMode.pcwBlind:
                return StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓏᓎᓛᒉᒑᒹᒪᒵᒉᓍᓛᓘᓙᓜᒉᓘᓏᓏᒒ");
            case PhoneMode.pcwWhisper:
                return StringDecoder.DecodeText("ᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒉᒑᒹᒪᒵᒉᓜᓝᓊᓢᓜᒉᓘᓗᒒ");
        }
        return "";
    }

    public PhoneClass()
    {
        listenState = ListenState2.None;
        ringState = RingState2.None;
        callState = CallState2.None;
    }

    /// <summary>
    /// Uses a culture-sensitive, case-sensitive comparison, so text that differs only in case gives
    /// pcwEnd; null sorts before any string, so it also gives pcwEnd.
    /// </summary>
    internal static PhoneMode ParseMode(string ss)      
    {
            if (string.Compare(ss, StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓏᓎᓛᒉᒑᒹᒪᒵᒉᓍᓛᓘᓙᓜᒉᓘᓏᓏᒒ")) == 0)
            {
                return (PhoneMode.pcwBlind);
            }

                
        if (string.Compare(ss, StringDecoder.DecodeText("ᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒉᒑᒹᒪᒵᒉᓜᓝᓊᓢᓜᒉᓘᓗᒒ")) == 0)
        {
            return (PhoneMode.pcwWhisper);
        }

        return (PhoneMode.pcwEnd);
    }

/// <summary>
/// Not cached: every get reads the settings store again, and every set writes to it immediately.
/// </summary>
internal     static string phoneDef
    {
    get
    {
        return ((string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"), 0));
    }
    set
    {
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒭᓒᓜᓙᓕᓊᓢᒷᓊᓖᓎ"), value);
    }
    }

    internal ListenState2 ListenState

    {
        get
        {
            return listenState;
        }
        set  
        {
            listenState= value;
        }
    }

    internal RingState2 RingState
    {
        get
        {
            return ringState;
        }
        set  
        {
            ringState= value;
        }
    }

    /// <summary>
    /// Reads and writes the callState field.
    /// </summary>
    internal CallState2 TimeZoneConverterInstance
    {
        get
        {
            return callState;
        }
        set  
        {
            callState= value;
        }
    }


/// <summary>
/// The setter stores FormatMode(value) and the getter parses it back. For example, setting pcwEnd
/// writes empty text, and the next get sees Length 0 and returns pcwEnd without calling ParseMode.
/// </summary>
internal static PhoneMode Mode
    {
    get
    {
        string dd = ((string)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒶᓘᓍᓎ"), 0));
        if (dd.Length > 0)
        {
            return (ParseMode(dd));
        }

        return (PhoneMode.pcwEnd);
    }
    set
    {
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᒲᒹᒼᓎᓝᓝᓒᓗᓐᓜ"), StringDecoder.DecodeText("ᓐᓎᓗᓎᓛᓊᓕᒣᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒶᓘᓍᓎ"), FormatMode(value));
    }
    }
}
}

internal class PhoneNumberFormatter
{
    internal PhoneNumberFormatter()
    {
    }

    /// <summary>
    /// Unless DisplayOnly is set, the stripped text must be 10 characters, or 11 with an accepted
    /// leading character that is dropped. The 10-character result must not start with either of two
    /// characters at position 0 or 3, and is then formatted from groups of 3, 3 and 4. Any failure
    /// sets errorMessage, optionally shows a message box, and returns empty text.
    /// </summary>
    internal static string FormatPhoneNumber(string ss, bool complainToConsole, ref string errorMessage)
    {
        string s = ss;
        // Overwritten at the start so a message from an earlier call never survives a successful
        // one.
        errorMessage = StringDecoder.DecodeText("");
        s = System.Text.RegularExpressions.Regex.Replace(s, StringDecoder.DecodeText("ᓄᓇᓁᓡᓅᓍᓆᒔ"), StringDecoder.DecodeText(""));
        s = System.Text.RegularExpressions.Regex.Replace(s, StringDecoder.DecodeText("ᓄᓁᓡᓆᓤᒚᒕᒛᓦᓄᓅᓍᓆᓤᒙᒕᒡᓦ"), StringDecoder.DecodeText(""));

        // Skips all validation and returns the stripped text, which may be any length.
        if (BRALERIX.FormMainBRALERIX.DisplayOnly)
        {
            return s;
        }

        // Measured after stripping: 10 passes straight on, 11 goes to the prefix check, and
        // anything else fails.
        if ((s.Length < 10) || ((s.Length > 11)))
        {
            errorMessage = StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓎᓗᓝᓎᓛᒉᓊᒉᒚᒙᒖᓍᓒᓐᓒᓝᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒗᒉᒉᒉᒉ");
            if (complainToConsole)
            {
                System.Windows.Forms.MessageBox.Show(errorMessage, StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛᒉᒮᓛᓛᓘᓛ"));
            }

            return StringDecoder.DecodeText("");
        }

        if (s.Length == 11)
        {
            // If the first character is one of the two accepted values, only characters 1 through
            // 10 are kept, turning 11 characters into 10.
            if ((s.Substring(0, 1) == StringDecoder.DecodeText("ᒙ")) || (s.Substring(0, 1) == StringDecoder.DecodeText("ᒚ")))
            {
                s = s.Substring(1, 10);
            }
            else
            {
                errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓎᓗᓝᓎᓛᓎᓍᒉᓍᓘᓎᓜᒉᓗᓘᓝᒉᓜᓎᓎᓖᒉᓌᓘᓛᓛᓎᓌᓝᒗᒉᒉᒉᒉᑳᑳᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗ");
                if (complainToConsole)
                {
                    System.Windows.Forms.MessageBox.Show(errorMessage, StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛᒉᒮᓛᓛᓘᓛ"));
                }

                return StringDecoder.DecodeText("");
            }
        }

        // This check runs on the 10-character form, so an 11-character input whose second
        // character is one of these values fails here.
        if ((s.Substring(0, 1) == StringDecoder.DecodeText("ᒙ")) || (s.Substring(0, 1) == StringDecoder.DecodeText("ᒚ")))
        {         
            errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᒉᓊᓛᓎᓊᒉᓌᓘᓍᓎᒉᓜᓑᓘᓞᓕᓍᒉᓗᓘᓝᒉᓜᓝᓊᓛᓝᒉᓠᓒᓝᓑᒉᒙᒉᓘᓛᒉᒚᒗᒉᒉᒉᒉᑳᑳᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗ");
            if (complainToConsole)
            {
                System.Windows.Forms.MessageBox.Show(errorMessage, StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛᒉᒮᓛᓛᓘᓛ"));
            }

            return StringDecoder.DecodeText("");
        }

        // Position 3 is the first character of the middle group b.
        if ((s.Substring(3, 1) == StringDecoder.DecodeText("ᒙ")) || (s.Substring(3, 1) == StringDecoder.DecodeText("ᒚ")))
        {
            errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᒉᓎᓡᓌᓑᓊᓗᓐᓎᒉᓜᓑᓘᓞᓕᓍᒉᓗᓘᓝᒉᓜᓝᓊᓛᓝᒉᓠᓒᓝᓑᒉᒙᒉᓘᓛᒉᒚᒗᒉᒉᒉᒉᑳᑳᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗ");
            if (complainToConsole)
            {
                System.Windows.Forms.MessageBox.Show(errorMessage, StringDecoder.DecodeText("ᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛᒉᒮᓛᓛᓘᓛ"));
            }

            return StringDecoder.DecodeText("");
        }

        // s is exactly 10 characters at this point, so the three substrings cover positions 0 to
        // 2, 3 to 5 and 6 to 9 without running past the end.
        string a, b, c;

        a = s.Substring(0, 3);
        b = s.Substring(3, 3);
        c = s.Substring(6, 4);

        return (System.String.Format(StringDecoder.DecodeText("ᒑᓤᒙᓦᒒᒉᓤᒚᓦᒖᓤᒛᓦ"), a, b, c));
    }

    /// <summary>
    /// Null input becomes empty text with no stripping. Other input gets the same two regex passes
    /// and, unless DisplayOnly is set, a fixed leading character if it is missing; no length check
    /// is done.
    /// </summary>
    internal static string NormalizePhoneNumber(string ss)
    {
        if (ss == null)
        {
            ss=StringDecoder.DecodeText("");
        }
        else
        {
            ss = System.Text.RegularExpressions.Regex.Replace(ss, StringDecoder.DecodeText("ᓄᓇᓁᓡᓅᓍᓆᒔ"), StringDecoder.DecodeText("")); 
            ss = System.Text.RegularExpressions.Regex.Replace(ss, StringDecoder.DecodeText("ᓄᓁᓡᓆᓤᒚᒕᒛᓦᓄᓅᓍᓆᓤᒙᒕᒡᓦ"), StringDecoder.DecodeText(""));

            if (BRALERIX.FormMainBRALERIX.DisplayOnly)
            {
                return ss;
            }

            // This check stops a second prefix being added when the text is already normalized.
            if (!ss.StartsWith(StringDecoder.DecodeText("ᒚ")))
            {
                ss = (StringDecoder.DecodeText("ᒚ") + ss);
            }
        }

        return ss;
    }
}
