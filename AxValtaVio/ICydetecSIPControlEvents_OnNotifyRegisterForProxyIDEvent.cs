/*
 * Pairs an int proxyID with an ERegistration value as plain public fields.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEvent
    {
        public int proxyID;
        public ERegistration registered;
    }
}
