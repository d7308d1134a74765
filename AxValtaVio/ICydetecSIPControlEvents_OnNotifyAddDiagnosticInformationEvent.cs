/*
 * Declares an empty public class that holds no data and has no behavior.
 */
namespace AxValtaVio
{
    using Microsoft.VisualC;

    [MiscellaneousBits(1)]
    public class ICydetecSIPControlEvents_OnNotifyAddDiagnosticInformationEvent
    {
    }
}
