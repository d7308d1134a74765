/*
 * Carries one public int, lineID, with no methods or checks around it.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyLineInFocusEvent
    {
        public int lineID;
    }
}
