/*
 * Declares the dispatch-only outgoing interface the COM object calls for its four notifications:
 * EndArrayPlay, Timer, RequestOnLoadArray and EndPlay. Each call is routed by its DispId, not by
 * member order.
 */
namespace ValraVex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("830AB160-FDAA-4A4E-BCCC-2D3C3FAC0915")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IAudioPlayer3Events
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void EndArrayPlay();
        
        /// <summary>
        /// CurrentSamples arrives as a VARIANT and LevelArray as a by-reference array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Timer([In()] [MarshalAs(UnmanagedType.Struct)] object CurrentSamples, [In()] ref System.Array LevelArray);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void RequestOnLoadArray();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void EndPlay();
    }
}
