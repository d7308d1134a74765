/*
 * Holds a single int lineID field, which is zero until a caller assigns it.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyLineHungUpEvent
    {
        public int lineID;
    }
}
