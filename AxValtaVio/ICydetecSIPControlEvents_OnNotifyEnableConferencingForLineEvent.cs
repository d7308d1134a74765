/*
 * Pairs a bool enable flag with an int lineID as plain public fields.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyEnableConferencingForLineEvent
    {
        public bool enable;
        public int lineID;
    }
}
