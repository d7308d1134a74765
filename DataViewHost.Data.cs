/*
 * Loads preset data from an XML file in the data folder into the shared MainForm.Presets dataset,
 * then sets up sorted default views over each of its tables for the control to bind to. SaveData
 * writes the same dataset back to that file. Both methods catch every exception and log it, so
 * callers get no signal that a load or save failed.
 */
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
            // When EnsureDataFile reports false, the method returns early and leaves the current
            // dataset and views unchanged.
            if (!AppResources.EnsureDataFile(BRALERIX.FormMainBRALERIX.DataFilePath, StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"), StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ")))
            {
                return;
            }
            // Clears before merging because Merge adds to existing rows; without it a second load
            // would duplicate every entry.
            System.Data.DataSet loaded = MainForm.Presets.Clone();
            // Reading into a clone keeps the schema of Presets, and Clear runs only after ReadXml
            // succeeds, so a malformed file leaves the existing rows in place.
            loaded.ReadXml(BRALERIX.FormMainBRALERIX.DataFilePath + StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
            MainForm.Presets.Clear();
            MainForm.Presets.Merge(loaded);
            PodcastView = MainForm.Presets.podcast.DefaultView;
            // Each table's view gets the same sort expression, so all lists are ordered the same
            // way.
            PodcastView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            PlaylistView = MainForm.Presets.playlist.DefaultView;
            PlaylistView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            RadioView = MainForm.Presets.radio.DefaultView;
            RadioView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            DocumentView = MainForm.Presets.document.DefaultView;
            DocumentView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            RssFeedView = MainForm.Presets.rssfeed.DefaultView;
            RssFeedView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            WebPageView = MainForm.Presets.webpage.DefaultView;
            WebPageView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            TrafficView = MainForm.Presets.traffic.DefaultView;
            TrafficView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            // Only the traffic view forbids adding new rows through bound controls.
            TrafficView.AllowNew = false;
            WeatherView = MainForm.Presets.weather.DefaultView;
            WeatherView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
            StocksView = MainForm.Presets.stocks.DefaultView;
            StocksView.Sort = StringDecoder.DecodeText("ᓗᓊᓖᓎᒉᒪᒼᒬ");
        }
        catch (Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᒹᒪᒵᓀᓎᓋᓁᒶᒵᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }
    }

    internal void SaveData()
    {
        try
        {
            // With no dataset there is nothing to write, so the existing file is left as it is.
            if (MainForm.Presets == null)
            {
                return;
            }
            // The XML is written only when the data folder exists or can be made; otherwise the
            // save is skipped silently.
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
