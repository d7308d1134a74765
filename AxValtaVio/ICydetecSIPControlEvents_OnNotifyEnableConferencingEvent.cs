/*
 * Holds one bool field, enable, which stays false until a caller sets it.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyEnableConferencingEvent
    {
        public bool enable;
    }
}
