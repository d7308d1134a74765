using System;
using System.Windows.Forms;

/// <summary>
/// The part of the hotkey control that acts on the main window: a press of the registered hotkey
/// reaches HandleWindowMessage through the hidden window.
/// </summary>
internal partial class HotkeyControl
{
    internal BRALERIX.FormMainBRALERIX MainForm;

	internal HotkeyControl(BRALERIX.FormMainBRALERIX parent, string regName) : this(regName)
	{
        this.MainForm = parent;
        // Window messages arrive on the hidden window, whose handle is used for RegisterHotKey, so
        // hotkey presses reach HandleWindowMessage.
        this.HotkeyWindow.MessageHandler += new Win32Native.WindowMessageHandler(this.HandleWindowMessage);
	}

    // the wndproc to get the hotkey event
    protected void HandleWindowMessage(object sender, ref Message m, ref bool Handled)
    {

        // get session end query
        const int WM_QUERYENDSESSION = 0x0011;
        // This only marks the main window as exiting; Handled is left untouched, so the message is
        // not claimed as handled here.
        if (m.Msg == WM_QUERYENDSESSION)
        {
            Logger.Log(StringDecoder.DecodeText("ᒮᓗᓍᒸᓏᒼᓎᓜᓜᓒᓘᓗᒉᓖᓎᓜᓜᓊᓐᓎᒉᓛᓎᓌᓎᓒᓟᓎᓍ"));
            this.MainForm.IsExiting = true;
        }

        const int wmHotKey = 0x0312; // int of 786
        // WParam carries the id given to RegisterHotKey, so only this control's own hotkey is
        // acted on.
        if (m.Msg == wmHotKey && m.WParam == (IntPtr)this.HotkeyId)
        {
            Handled = true;
            if (this.RegistryName == StringDecoder.DecodeText("ᒶᓞᓝᓎᒾᓗᒶᓞᓝᓎᒱᓘᓝᒴᓎᓢ"))
            {
                this.MainForm.SetListeningState(false, StringDecoder.DecodeText("ᒶᓎᓜᓜᓊᓐᓎᒮᓟᓎᓗᓝ"));
            }
            else if (this.RegistryName == StringDecoder.DecodeText("ᒲᓗᓝᓎᓛᓛᓞᓙᓝᒱᓘᓝᒴᓎᓢ"))
            {
                // The same key behaves differently depending on whether the main window is idle.
                if (this.MainForm.IsIdle)
                {
                    this.MainForm.SetListeningState(true, StringDecoder.DecodeText("ᒶᓎᓜᓜᓊᓐᓎᒮᓟᓎᓗᓝ"));
                    this.MainForm.ExecuteCommand(2600, "", null, null);
                }
                else
                {
                    this.MainForm.QueueAction(30, true, StringDecoder.DecodeText("ᒱᓘᓝᒴᓎᓢ"));
                }
            }
            // Listeners are raised after the main-window action, for every press of this hotkey.
            if (this.Changed != null)
            {
                Changed(this, System.EventArgs.Empty);
            }
        }
    }
}
