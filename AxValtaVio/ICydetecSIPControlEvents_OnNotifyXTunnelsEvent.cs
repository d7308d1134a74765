/*
 * Holds one EXTunnelsConnect value in the public field xTunnels.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyXTunnelsEvent
    {
        public EXTunnelsConnect xTunnels;
    }
}
