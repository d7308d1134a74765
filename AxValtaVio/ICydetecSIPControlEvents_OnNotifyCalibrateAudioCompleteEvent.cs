/*
 * Holds a single int field, silenceDetectionLevel, which is set and read directly with no
 * validation.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyCalibrateAudioCompleteEvent
    {
        public int silenceDetectionLevel;
    }
}
