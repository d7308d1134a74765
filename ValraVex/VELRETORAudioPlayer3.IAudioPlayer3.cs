/*
 * Declares the dual COM interface that drives the audio object, so a caller can bind through the
 * vtable or by DispId through IDispatch. In a ComImport interface the member order fixes the
 * vtable slot each call uses, and each DispId fixes its late-bound route. Both must match the COM
 * object exactly, so members must not be reordered, inserted in the middle or renumbered.
 * FNonExtensible limits the members reachable through IDispatch to the ones listed here.
 */
namespace ValraVex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("53A3813B-F1E5-476D-913F-AC5CCC9749E7")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IAudioPlayer3
    {
        /// <summary>
        /// The restricted and hidden flags keep _OnTimer out of normal listings and away from
        /// macro-language callers, but it still holds the first vtable slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        void _OnTimer();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Start(
                    [In()] [Optional()] [DefaultParameterValue(44100)] int SampleRate, 
                    [In()] [Optional()] [DefaultParameterValue(2)] int Channels, 
                    [In()] [Optional()] [DefaultParameterValue(16)] int SampleSize, 
                    [In()] [Optional()] [DefaultParameterValue(0)] int ChannelsMask);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Stop();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void SendAudioArray([In()] ref System.Array Array);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void GetCurrentArray([In()] int Samples, out System.Array Buffer);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        bool IsStarted();
        
        /// <summary>
        /// The get and set halves of DispId 51 are two separate vtable slots and must stay in this
        /// order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object get_srcAdvancedValue([In()] int index);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        void set_srcAdvancedValue([In()] int index, [In()] [MarshalAs(UnmanagedType.Struct)] object pVal);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(180)]
        void SetAdditionalParam([In()] [MarshalAs(UnmanagedType.BStr)] string ParamName, [In()] [MarshalAs(UnmanagedType.Struct)] object ParamValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(181)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAdditionalParam([In()] [MarshalAs(UnmanagedType.BStr)] string ParamName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(200)]
        void Register([In()] [MarshalAs(UnmanagedType.BStr)] string strUser, [In()] [MarshalAs(UnmanagedType.BStr)] string strPassword);
        
        /// <summary>
        /// devOutputNum and srcOutputNum can be read and set, while devOutputCount and
        /// devOutputName are read-only.
        /// </summary>
        [DispId(10)]
        short devOutputCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(11)]
        string devOutputName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        [DispId(12)]
        short devOutputNum { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        
        [DispId(13)]
        short srcOutputNum { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
}
