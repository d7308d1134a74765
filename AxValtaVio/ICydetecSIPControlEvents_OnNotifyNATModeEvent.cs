/*
 * Holds a discoveringNAT flag and an ENATMode value as public fields that callers access directly.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyNATModeEvent
    {
        public bool discoveringNAT;
        public ENATMode nATMode;
    }
}
