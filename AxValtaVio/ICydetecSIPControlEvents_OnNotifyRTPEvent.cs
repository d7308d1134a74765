/*
 * Holds a byte array reference and an int lineID; the array stays null until assigned.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyRTPEvent
    {
        public byte[] buffer;
        public int lineID;
    }
}
