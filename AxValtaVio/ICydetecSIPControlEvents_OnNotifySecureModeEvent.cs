/*
 * Holds a line ID, an ESecureMode value and two strings, which stay null until a caller assigns
 * them.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifySecureModeEvent
    {
        public int lineID;
        public string remoteXCipherUserAtHost;
        public ESecureMode secureMode;
        public string szSecureFailure;
    }
}
