/*
 * Holds a line ID, a text message and an ELineMessage value as unchecked public fields.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyLineMessageEvent
    {
        public int lineID;
        public string message;
        public ELineMessage lineMessage;
    }
}
