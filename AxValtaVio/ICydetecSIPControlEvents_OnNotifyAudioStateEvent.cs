/*
 * A plain public class with one ESIPAudioState field that callers set and read directly.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;
    using ValtaVio;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyAudioStateEvent
    {
        public ESIPAudioState audioState;
    }
}
