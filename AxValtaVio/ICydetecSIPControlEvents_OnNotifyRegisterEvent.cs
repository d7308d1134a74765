/*
 * Holds one ERegistration value in a public field named registered.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyRegisterEvent
    {
        public ERegistration registered;
    }
}
