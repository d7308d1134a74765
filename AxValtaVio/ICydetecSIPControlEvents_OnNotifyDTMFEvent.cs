/*
 * Holds four public data fields, two of them unsigned; the @ prefix lets the keyword event serve
 * as a field name.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyDTMFEvent
    {
        public uint duration;
        public ESIPDTMFTones @event;
        public int lineID;
        public uint volume;
    }
}
