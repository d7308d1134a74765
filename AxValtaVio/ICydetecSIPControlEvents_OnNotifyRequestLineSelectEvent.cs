/*
 * Holds a lineID and a requestFromRemoteControl flag, which stays false until set.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyRequestLineSelectEvent
    {
        public int lineID;
        public bool requestFromRemoteControl;
    }
}
