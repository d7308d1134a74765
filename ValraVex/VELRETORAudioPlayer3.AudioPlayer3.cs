namespace ValraVex
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Coclass interface: `new AudioPlayer3()` creates AudioPlayer3Class, with the methods of
    /// IAudioPlayer3 and the events of _IAudioPlayer3Events.
    /// </summary>
    [ComImport()]
    [Guid("53A3813B-F1E5-476D-913F-AC5CCC9749E7")]
    [CoClass(typeof(AudioPlayer3Class))]
    public interface AudioPlayer3 : IAudioPlayer3, _IAudioPlayer3Events_Event
    {
    }
}
