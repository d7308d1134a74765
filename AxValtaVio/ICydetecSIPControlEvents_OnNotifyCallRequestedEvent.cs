/*
 * Holds five public fields with no validation; unset strings stay null and unset ints stay zero.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyCallRequestedEvent
    {
        public int callID;
        public int lineID;
        public int proxyID;
        public string sIPURL;
        public string sipReplaces;
    }
}
