/*
 * Holds one bool field, connected, which stays false until a caller sets it.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyConnectedEvent
    {
        public bool connected;
    }
}
