/*
 * Holds two int fields, codecMagicNumber and lineID, with no checks on their values.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyUsingCodecEvent
    {
        public int codecMagicNumber;
        public int lineID;
    }
}
