/*
 * Holds two int levels as public fields, with no range enforced on either.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyLevelsEvent
    {
        public int playbackLevel;
        public int recordLevel;
    }
}
