/*
 * Reports the output device name: while SIP is in use, the description of the inherited TTS output
 * token, otherwise the text of the combo box's selected item.
 */
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using Microsoft.Win32;
using SpeechLib;

[ComVisible(false)]
internal class SipAwareOutputDevice : SpeechDeviceManager
{
    internal SipAwareOutputDevice()
    {
    }

    internal override string WavePlayerActiveOutputDeviceStr(bool usingSip, ComboBox audioOutputComboBox)
    {
        if (usingSip)
        {
            if (TtsOutputToken == null)
            {
                // A missing token yields the decoded literal instead of a description.
                return StringDecoder.DecodeText("");
            }
            else
            {
                return ((ISpeechObjectToken)TtsOutputToken).GetDescription(0);
            }
        }
        else
        {
            return audioOutputComboBox.SelectedItem.ToString();
        }
    }
}
