namespace ValraVex
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The component's events as .NET events; the provider advises one sink per handler.
    /// </summary>
    [ComEventInterface(typeof(_IAudioPlayer3Events), typeof(_IAudioPlayer3Events_EventProvider))]
    [ComVisible(false)]
    public interface _IAudioPlayer3Events_Event
    {
        event _IAudioPlayer3Events_EndArrayPlayEventHandler EndArrayPlay;
        
        event _IAudioPlayer3Events_TimerEventHandler Timer;
        
        event _IAudioPlayer3Events_RequestOnLoadArrayEventHandler RequestOnLoadArray;
        
        event _IAudioPlayer3Events_EndPlayEventHandler EndPlay;
    }
}
