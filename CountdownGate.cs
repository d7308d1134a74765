/*
 * Counts calls to Arrive and signals the AutoResetEvent passed in when the count reaches
 * ExpectedCount, then resets the count for another round.
 */
using System.Net.Sockets;
using System.Threading;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;
using Microsoft.Win32;
using SpeechLib;

internal class CountdownGate
{
    internal int ArrivedCount;
    internal int ExpectedCount;

    public CountdownGate(int count)
    {
        this.ArrivedCount = 0;
        ExpectedCount = count;
    }

    public void Arrive(object obj)
    {
        AutoResetEvent autoResetEvent = (AutoResetEvent)obj;
        ArrivedCount += 1;
        // With ExpectedCount 3, the third, sixth and ninth calls set the event; a count of 0 or
        // less is never reached.
        if (ArrivedCount == ExpectedCount)
        {
            ArrivedCount = 0;
            autoResetEvent.Set();
        }
    }
}
