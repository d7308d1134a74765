/*
 * Wraps a COM audio output object for .NET callers. Creating an AudioPlayer3Class instance creates
 * the COM object, and every method, property and event here is extern, so each call goes through
 * the runtime's COM interop. The class implements IAudioPlayer3 for calls into the object. It also
 * names _IAudioPlayer3Events as its outgoing interface, whose four notifications appear as the
 * four .NET events. Nothing in these declarations enforces an order among Start, SendAudioArray,
 * GetCurrentArray and Stop, so any such rule is kept by the COM object itself.
 */
namespace ValraVex
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// ComImport with this Guid makes construction create the COM object from its class ID.
    /// ClassInterface None means the runtime exposes no extra class interface, so the object is
    /// reached only through the interfaces listed.
    /// </summary>
    [ComImport()]
    [Guid("E2BBC47D-C47E-4A9B-B2C2-05823C52E20B")]
    [ComSourceInterfaces("ValraVex._IAudioPlayer3Events\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class AudioPlayer3Class : IAudioPlayer3, AudioPlayer3, _IAudioPlayer3Events_Event
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
        public virtual extern void _OnTimer();

        /// <summary>
        /// Optional parameters with DefaultParameterValue let callers omit trailing arguments.
        /// Start() passes 44100, 2, 16, 0, and Start(48000) passes 48000, 2, 16, 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern void Start(
                    [In()] [Optional()] [DefaultParameterValue(44100)] int SampleRate, 
                    [In()] [Optional()] [DefaultParameterValue(2)] int Channels, 
                    [In()] [Optional()] [DefaultParameterValue(16)] int SampleSize, 
                    [In()] [Optional()] [DefaultParameterValue(0)] int ChannelsMask);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void Stop();
        
        /// <summary>
        /// Array is passed by reference, so the COM side may replace the caller's variable with a
        /// different array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void SendAudioArray([In()] ref System.Array Array);
        
        /// <summary>
        /// Buffer is an out parameter, so the array is supplied by the COM side and Samples is the
        /// only input.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void GetCurrentArray([In()] int Samples, out System.Array Buffer);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern bool IsStarted();
        
        /// <summary>
        /// get_srcAdvancedValue and set_srcAdvancedValue share DispId 51, so late-bound callers see
        /// them as the get and put of one indexed member. The value crosses as a VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object get_srcAdvancedValue([In()] int index);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(51)]
        public virtual extern void set_srcAdvancedValue([In()] int index, [In()] [MarshalAs(UnmanagedType.Struct)] object pVal);
        
        /// <summary>
        /// Values are keyed by a BSTR name and carried as VARIANTs, and GetAdditionalParam reads by
        /// the same kind of name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(180)]
        public virtual extern void SetAdditionalParam([In()] [MarshalAs(UnmanagedType.BStr)] string ParamName, [In()] [MarshalAs(UnmanagedType.Struct)] object ParamValue);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(181)]
        [return: MarshalAs(UnmanagedType.Struct)]
        public virtual extern object GetAdditionalParam([In()] [MarshalAs(UnmanagedType.BStr)] string ParamName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(200)]
        public virtual extern void Register([In()] [MarshalAs(UnmanagedType.BStr)] string strUser, [In()] [MarshalAs(UnmanagedType.BStr)] string strPassword);
        
        /// <summary>
        /// The output devices and the sources of the selected device, chosen by number.
        /// </summary>
        [DispId(10)]
        public virtual extern short devOutputCount { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        
        [DispId(11)]
        public virtual extern string devOutputName { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        
        [DispId(12)]
        public virtual extern short devOutputNum { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        
        [DispId(13)]
        public virtual extern short srcOutputNum { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        
        /// <summary>
        /// These four events mirror the four methods of _IAudioPlayer3Events, the source interface
        /// named on the class, and each handler delegate takes the same parameters as its method.
        /// </summary>
        public virtual extern event _IAudioPlayer3Events_EndArrayPlayEventHandler EndArrayPlay;
        
        public virtual extern event _IAudioPlayer3Events_TimerEventHandler Timer;
        
        public virtual extern event _IAudioPlayer3Events_RequestOnLoadArrayEventHandler RequestOnLoadArray;
        
        public virtual extern event _IAudioPlayer3Events_EndPlayEventHandler EndPlay;
    }
}
