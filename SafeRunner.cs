/*
 * Calls two native audio device lookups and turns any exception into a log entry plus a zero
 * result.
 */
using System;

[System.Runtime.InteropServices.ComVisible(false)]
internal class SafeRunner
{
    internal SafeRunner()
    {
    }

    internal int TryRunPrimary(string Id)
    {
        try
        {
            return Win32Native.AudioOutDeviceID(Id);
        }
        catch (Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒬᒹᒸᓞᓝᓙᓞᓝᒭᓎᓟᓒᓌᓎᒲᓗᓍᓎᓡᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            // On failure the caller gets zero, the same value it would see if the native call
            // itself returned zero.
            return 0;
        }
    }

    internal int TryRunSecondary(string Id)
    {
        try
        {
            return Win32Native.AudioInDeviceID(Id);
        }
        catch (Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒬᒹᒲᓗᓙᓞᓝᒭᓎᓟᓒᓌᓎᒲᓗᓍᓎᓡᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            // Same fallback as the output lookup: the caller gets zero.
            return 0;
        }
    }
}
