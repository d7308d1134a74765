using System;
using System.Windows.Forms;
using System.Web;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Runtime.Remoting;

internal partial class DataViewHost : System.Windows.Forms.UserControl
{
    internal void LoadData()
    {
        try
        {
            // Stops before touching Presets when the data file can't be ensured, so the views keep
            // whatever they held before.
            if (!AppResources.EnsureDataFile(BRALERIX.FormMainBRALERIX.DataFilePath, StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"), StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ")))
            {
                return;
            }
            // Clears before merging because Merge adds to existing rows; without it a second load
            // would duplicate every entry.
            System.Data.DataSet loaded = MainForm.Presets.Clone();
            loaded.ReadXml(BRALERIX.FormMainBRALERIX.DataFilePath + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
            MainForm.Presets.Clear();
            MainForm.Presets.Merge(loaded);
            PhrasesView = MainForm.Presets.podcast.DefaultView;
            PhrasesView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            PlaylistView = MainForm.Presets.playlist.DefaultView;
            PlaylistView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            RadioView = MainForm.Presets.radio.DefaultView;
            RadioView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            ActionsView = MainForm.Presets.document.DefaultView;
            ActionsView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            ItemsView = MainForm.Presets.rssfeed.DefaultView;
            ItemsView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            CommandsView = MainForm.Presets.webpage.DefaultView;
            CommandsView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            ParamsView = MainForm.Presets.traffic.DefaultView;
            ParamsView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            // Only the traffic view blocks adding new rows through its bound grid; the other views
            // still allow it.
            ParamsView.AllowNew = false;
            ResultsView = MainForm.Presets.weather.DefaultView;
            ResultsView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            HistoryView = MainForm.Presets.stocks.DefaultView;
            HistoryView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
        }
        catch (Exception ex)
        {
            // Any failure, including a malformed file, is only logged; views assigned before the
            // error stay set.
            Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᒹᒪᒵᓀᓎᓋᓁᒶᒵᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }
    }

    internal void SaveData()
    {
        try
        {
            if (MainForm.Presets == null)
            {
                return;
            }
            // A read-only data folder skips the write silently, so edits made this session are
            // lost without a log entry.
            if (AppResources.EnsureFolder(BRALERIX.FormMainBRALERIX.DataFilePath))
            {
                MainForm.Presets.WriteXml(BRALERIX.FormMainBRALERIX.DataFilePath + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
            }
        }
        catch (Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᓀᓛᓒᓝᓎᒹᒪᒵᓀᓎᓋᓁᒶᒵᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }
    }
}
