/*
 * Declares one delegate type per SIP control event notification. Each takes the sender as object
 * plus a matching event-arguments object, so handlers can be attached with the signature the
 * control's events expect. HandlerThunk keeps the parent control for event dispatch in a static
 * field, so all instances share one reference and the most recently constructed instance decides
 * which control it points to. The field stays null until a HandlerThunk has been constructed, so
 * code that reads it depends on that happening first. __dtor only suppresses finalization and
 * leaves the static reference in place.
 */
using System;
using System.Windows.Forms;

namespace AxValtaVio
{
    // ---------------------------------------------------------------
    // Managed delegate types for the SIP control events.
    // These map to ICydetecSIPControlEvents_On* interface methods.
    // ---------------------------------------------------------------

    public delegate void ICydetecSIPControlEvents_OnNotifyAddDiagnosticInformationEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyAddDiagnosticInformationEvent e);
    /// <summary>
    /// Every handler follows the same two-parameter pattern, and each event-argument type is named
    /// like its delegate without the EventHandler suffix. A new event therefore needs both a
    /// delegate and an argument type with matching names.
    /// </summary>
    public delegate void ICydetecSIPControlEvents_OnNotifyAudioStateEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyAudioStateEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyCalibrateAudioCompleteEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyCalibrateAudioCompleteEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyCallRequestedEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyCallRequestedEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyConnectedEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyConnectedEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyDTMFEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyDTMFEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyEnableConferencingEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyEnableConferencingEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyEnableConferencingForLineEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyEnableConferencingForLineEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyLevelsEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyLevelsEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyLineCallerIDEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyLineCallerIDEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyLineHungUpEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyLineInFocusEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyLineInFocusEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyLineMessageEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyLineMessageEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyLineStateEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyLineStateEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyNATModeEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyNATModeEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyRTPEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyRTPEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyRegisterEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyRegisterEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyRequestLineSelectEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyRequestLineSelectEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifySecureModeEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifySecureModeEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyUsingCodecEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyUsingCodecEvent e);
    public delegate void ICydetecSIPControlEvents_OnNotifyXTunnelsEventHandler(
        object obj, ICydetecSIPControlEvents_OnNotifyXTunnelsEvent e);

    // ---------------------------------------------------------------
    // HandlerThunk — The bridge class
    // ---------------------------------------------------------------

    public class HandlerThunk
    {
        /// <summary>Parent AxCydetecSIPControl used for event dispatch.</summary>
        public static AxCydetecSIPControl mClassPtr;

        /// <summary>Stores the parent control.</summary>
        public HandlerThunk(AxCydetecSIPControl parent)
        {
            // Writes a trace line to standard output on every construction, so each new instance
            // can be counted in any console output.
            Console.WriteLine("HandlerThunk constructor");
            // The field is static, so this assignment replaces any control stored by an earlier
            // instance. Passing null clears it for every instance.
            mClassPtr = parent;
        }

        /// <summary>
        /// Destructor — suppresses finalization.
        /// </summary>
        public void __dtor()
        {
            // Tells the garbage collector not to run a finalizer for this object. It does not
            // release the parent control, which stays reachable through the static field.
            GC.SuppressFinalize(this);
        }
    }
}
