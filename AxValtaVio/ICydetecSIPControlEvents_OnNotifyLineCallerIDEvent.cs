/*
 * Holds three string fields and an int lineID; the strings stay null until assigned.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyLineCallerIDEvent
    {
        public string callerIDName;
        public string callerIDSIPURL;
        public string callID;
        public int lineID;
    }
}
