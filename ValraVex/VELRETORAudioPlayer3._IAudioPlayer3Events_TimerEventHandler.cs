/*
 * Handler type for Timer; LevelArray is by reference, so a handler may replace it.
 */
namespace ValraVex
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IAudioPlayer3Events_TimerEventHandler([In()] [MarshalAs(UnmanagedType.Struct)] object CurrentSamples, [In()] ref System.Array LevelArray);
}
