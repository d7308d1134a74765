/*
 * Holds four public fields: a popToTop flag, line and proxy IDs, and an ESIPConnectionState value.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyLineStateEvent
    {
        public bool popToTop;
        public int lineID;
        public int proxyID;
        public ESIPConnectionState connectionState;
    }
}
