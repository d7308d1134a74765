/*
 * Wraps an audio recording COM component for .NET. AudioRecord3Class sends each method and
 * property call to the COM object by its dispatch ID, and the interfaces describe those members
 * and the component's four events. Event subscriptions go through
 * _IAudioRecord3Events_EventProvider. On the first handler added, it looks up the component's
 * connection point. For each handler it advises a new _IAudioRecord3Events_SinkHelper and keeps
 * that sink in a list with its cookie. When the component raises an event, every advised sink
 * receives the call and passes it on only if it holds a delegate for that event. Removing the last
 * handler, Dispose or finalization unadvises the sinks and releases the connection point, so the
 * next add starts over with a fresh lookup.
 */
namespace FenreNia {
 
 /// <summary>
 /// This is the object handed to the connection point's Advise, and it implements the four methods
 /// of _IAudioRecord3Events so the component can call it. The provider creates one sink per
 /// subscribed handler and sets only one of its four delegate fields. As a result each sink
 /// forwards a single event type and ignores calls for the other three.
 /// </summary>
 [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
 public sealed class _IAudioRecord3Events_SinkHelper : _IAudioRecord3Events {
  
   /// <summary>
   /// This is assigned only by add_AccuChange. While it is null, an AccuChange call from the
   /// component is dropped. It is public so the provider can set it and compare it when a handler
   /// is removed.
   /// </summary>
   public _IAudioRecord3Events_AccuChangeEventHandler m_AccuChangeDelegate;
  
   /// <summary>
   /// This is filled only by add_GainChange. Sinks made for other events leave it null, which makes
   /// GainChange a no-op on them.
   /// </summary>
   public  _IAudioRecord3Events_GainChangeEventHandler m_GainChangeDelegate;
  
   /// <summary>
   /// This is filled only by add_Timer, and it receives the sample value and the level array from
   /// each Timer call.
   /// </summary>
   public  _IAudioRecord3Events_TimerEventHandler m_TimerDelegate;
  
   /// <summary>
   /// This is filled only by add_EndArrayRecord. Sinks made for the other events leave it null.
   /// </summary>
   public  _IAudioRecord3Events_EndArrayRecordEventHandler m_EndArrayRecordDelegate;
  
   /// <summary>
   /// This holds the cookie returned by Advise for this sink. Both remove_* and Release pass it
   /// back to Unadvise, so it must keep the value the connection point issued. It stays zero until
   /// the provider stores it right after Advise.
   /// </summary>
   public  int m_dwCookie;
  
  /// <summary>
  /// The component calls this through the connection point. It forwards the state value to the
  /// handler only when this sink was created for AccuChange.
  /// </summary>
  public void AccuChange( int  a) {
    if (m_AccuChangeDelegate != null) {
      m_AccuChangeDelegate(a);
    }
  }

  
  /// <summary>
  /// This forwards the new volume value when the sink holds a GainChange handler, and otherwise
  /// returns without doing anything.
  /// </summary>
  public void GainChange( int  a) {
    if (m_GainChangeDelegate != null) {
      m_GainChangeDelegate(a);
    }
  }

  
  /// <summary>
  /// b is passed by reference, so the handler works on the same array variable this call received,
  /// and anything the handler assigns to it lands back in b.
  /// </summary>
  public void Timer(object  a, ref System.Array b) {
    if (m_TimerDelegate != null) {
      m_TimerDelegate(a, ref b);
    }
  }

  
  /// <summary>
  /// This hands the block object to the EndArrayRecord handler unchanged, if this sink holds one.
  /// </summary>
  public void EndArrayRecord(object  a) {
    if (m_EndArrayRecordDelegate != null) {
      m_EndArrayRecordDelegate(a);
    }
  }

  
  /// <summary>
  /// The constructor is internal, so sinks are created only inside this assembly. The fields start
  /// cleared, and the provider fills the cookie and one delegate after Advise.
  /// </summary>
  internal _IAudioRecord3Events_SinkHelper() : base() {
    m_dwCookie = 0;
    m_AccuChangeDelegate = null;
    m_GainChangeDelegate = null;
    m_TimerDelegate = null;
    m_EndArrayRecordDelegate = null;
  }
 }
 
 internal sealed partial class _IAudioRecord3Events_EventProvider : _IAudioRecord3Events_Event, System.IDisposable  {
  
  /// <summary>
  /// This is the component object, cast in the constructor. Init asks it for the connection point
  /// each time the provider reconnects.
  /// </summary>
  private System.Runtime.InteropServices.UCOMIConnectionPointContainer m_ConnectionPointContainer;
  
  /// <summary>
  /// The list holds one sink per add call, in subscription order. It is null before the first add
  /// and again after the last remove or Release; remove_* checks for that null and returns early.
  /// </summary>
  private System.Collections.ArrayList m_aEventSinkHelpers;
  
  /// <summary>
  /// A null here means not connected. Each add_* calls Init when it finds null, and Release returns
  /// at once.
  /// </summary>
  private System.Runtime.InteropServices.UCOMIConnectionPoint m_ConnectionPoint;
  
  /// <summary>
  /// This looks up the connection point using the interface ID built from the sixteen bytes below,
  /// then starts an empty sink list. It runs under the lock, only from add_* and only when
  /// m_ConnectionPoint is null. At that moment the list is also null, so no advised sink is ever
  /// lost by replacing it.
  /// </summary>
  private void Init()  {
    System.Runtime.InteropServices.UCOMIConnectionPoint tempConnectionPoint = null;
    System.Guid tempGuid = new System.Guid(new byte[] {131, 196, 36, 92, 204, 121, 41, 71, 133, 239, 252, 171, 184, 217, 31, 10});
    // If the container rejects the lookup, the call throws before the list is created, and the add
    // that triggered it fails.
    m_ConnectionPointContainer.FindConnectionPoint(ref tempGuid, out tempConnectionPoint);
    m_ConnectionPoint = tempConnectionPoint;
    m_aEventSinkHelpers = new System.Collections.ArrayList();
  }

  
  /// <summary>
  /// This subscribes one handler: a new sink is advised, and its cookie and handler are stored
  /// before it joins the list. Adding the same handler twice advises two sinks, so it runs twice
  /// per event. The lock keeps Init, Advise and the list update together against concurrent add,
  /// remove and Release.
  /// </summary>
  public void add_AccuChange(_IAudioRecord3Events_AccuChangeEventHandler  handler) {
    lock(this) {
      if (m_ConnectionPoint == null)           Init();
      _IAudioRecord3Events_SinkHelper eventSinkHelper = new _IAudioRecord3Events_SinkHelper();
      int cookie = 0;
      // If Advise throws, the sink never enters the list, so Release never tries to unadvise a
      // cookie that was not issued.
      m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
      eventSinkHelper.m_dwCookie = cookie;
      eventSinkHelper.m_AccuChangeDelegate = handler;
      m_aEventSinkHelpers.Add(eventSinkHelper);
    }
  }

  
  /// <summary>
  /// This finds the first sink whose AccuChange delegate equals handler, removes it from the list
  /// and unadvises its cookie. A handler that is not found changes nothing. Example: add A, then B.
  /// Removing A drops index 0 with aCount 2 and keeps the connection. Removing B then sees aCount 1
  /// and releases the connection point.
  /// </summary>
  public void remove_AccuChange(_IAudioRecord3Events_AccuChangeEventHandler  handler) {
    lock(this) {
      if (m_aEventSinkHelpers == null) return;
      int aCount = m_aEventSinkHelpers.Count;
      for (int index1 = 0; index1 < aCount; index1 ++) {
        _IAudioRecord3Events_SinkHelper eventSinkHelper = (_IAudioRecord3Events_SinkHelper) m_aEventSinkHelpers[index1];
        // Delegate equality compares target and method, so a fresh delegate built from the same
        // method and object also matches. The null check skips sinks that were made for other
        // events.
        if (eventSinkHelper.m_AccuChangeDelegate != null && (eventSinkHelper.m_AccuChangeDelegate.Equals(handler) == true)) {
          m_aEventSinkHelpers.RemoveAt(index1);
          m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
          // aCount is the count taken before RemoveAt, so 1 means the sink just removed was the
          // last one. In that case the connection point is released and both fields are nulled, so
          // the next add calls Init again.
          if (aCount == 1) {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
            m_ConnectionPoint = null;
            m_aEventSinkHelpers = null;
          }
          // Only one sink is removed per call. Stopping here also keeps the loop from indexing
          // past the end of the list that RemoveAt just shortened.
          break;
        }
      }
    }
  }

  
  /// <summary>
  /// This follows the same steps as add_AccuChange, but stores the handler in the sink's GainChange
  /// slot.
  /// </summary>
  public void add_GainChange(_IAudioRecord3Events_GainChangeEventHandler  handler) {
    lock(this) {
      if (m_ConnectionPoint == null)           Init();
      _IAudioRecord3Events_SinkHelper eventSinkHelper = new _IAudioRecord3Events_SinkHelper();
      int cookie = 0;
      m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
      eventSinkHelper.m_dwCookie = cookie;
      eventSinkHelper.m_GainChangeDelegate = handler;
      m_aEventSinkHelpers.Add(eventSinkHelper);
    }
  }

  
  /// <summary>
  /// This uses the same search as remove_AccuChange, matched on the GainChange delegate. Sinks for
  /// other events still count in aCount, so the connection stays while any handler of any event
  /// remains.
  /// </summary>
  public void remove_GainChange(_IAudioRecord3Events_GainChangeEventHandler  handler) {
    lock(this) {
      if (m_aEventSinkHelpers == null) return;
      int aCount = m_aEventSinkHelpers.Count;
      for (int index1 = 0; index1 < aCount; index1 ++) {
        _IAudioRecord3Events_SinkHelper eventSinkHelper = (_IAudioRecord3Events_SinkHelper) m_aEventSinkHelpers[index1];
        if (eventSinkHelper.m_GainChangeDelegate != null && (eventSinkHelper.m_GainChangeDelegate.Equals(handler) == true)) {
          m_aEventSinkHelpers.RemoveAt(index1);
          m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
          if (aCount == 1) {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
            m_ConnectionPoint = null;
            m_aEventSinkHelpers = null;
          }
          break;
        }
      }
    }
  }

  
  /// <summary>
  /// This follows the same steps as add_AccuChange, with the handler stored in the sink's Timer
  /// slot.
  /// </summary>
  public void add_Timer(_IAudioRecord3Events_TimerEventHandler  handler) {
    lock(this) {
      if (m_ConnectionPoint == null)           Init();
      _IAudioRecord3Events_SinkHelper eventSinkHelper = new _IAudioRecord3Events_SinkHelper();
      int cookie = 0;
      m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
      eventSinkHelper.m_dwCookie = cookie;
      eventSinkHelper.m_TimerDelegate = handler;
      m_aEventSinkHelpers.Add(eventSinkHelper);
    }
  }

  
  /// <summary>
  /// This runs the same search and release rule as the other remove methods, matched on the Timer
  /// delegate.
  /// </summary>
  public void remove_Timer(_IAudioRecord3Events_TimerEventHandler  handler) {
    lock(this) {
      if (m_aEventSinkHelpers == null) return;
      int aCount = m_aEventSinkHelpers.Count;
      for (int index1 = 0; index1 < aCount; index1 ++) {
        _IAudioRecord3Events_SinkHelper eventSinkHelper = (_IAudioRecord3Events_SinkHelper) m_aEventSinkHelpers[index1];
        if (eventSinkHelper.m_TimerDelegate != null && (eventSinkHelper.m_TimerDelegate.Equals(handler) == true)) {
          m_aEventSinkHelpers.RemoveAt(index1);
          m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
          if (aCount == 1) {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
            m_ConnectionPoint = null;
            m_aEventSinkHelpers = null;
          }
          break;
        }
      }
    }
  }

  
  /// <summary>
  /// This follows the same steps as add_AccuChange, with the handler stored in the EndArrayRecord
  /// slot.
  /// </summary>
  public void add_EndArrayRecord(_IAudioRecord3Events_EndArrayRecordEventHandler  handler) {
    lock(this) {
      if (m_ConnectionPoint == null)           Init();
      _IAudioRecord3Events_SinkHelper eventSinkHelper = new _IAudioRecord3Events_SinkHelper();
      int cookie = 0;
      m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
      eventSinkHelper.m_dwCookie = cookie;
      eventSinkHelper.m_EndArrayRecordDelegate = handler;
      m_aEventSinkHelpers.Add(eventSinkHelper);
    }
  }

  
  /// <summary>
  /// This runs the same search and release rule as the other remove methods, matched on the
  /// EndArrayRecord delegate.
  /// </summary>
  public void remove_EndArrayRecord(_IAudioRecord3Events_EndArrayRecordEventHandler  handler) {
    lock(this) {
      if (m_aEventSinkHelpers == null) return;
      int aCount = m_aEventSinkHelpers.Count;
      for (int index1 = 0; index1 < aCount; index1 ++) {
        _IAudioRecord3Events_SinkHelper eventSinkHelper = (_IAudioRecord3Events_SinkHelper) m_aEventSinkHelpers[index1];
        if (eventSinkHelper.m_EndArrayRecordDelegate != null && (eventSinkHelper.m_EndArrayRecordDelegate.Equals(handler) == true)) {
          m_aEventSinkHelpers.RemoveAt(index1);
          m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
          if (aCount == 1) {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
            m_ConnectionPoint = null;
            m_aEventSinkHelpers = null;
          }
          break;
        }
      }
    }
  }

  
  /// <summary>
  /// The cast throws InvalidCastException if the object given is not a connection point container.
  /// No connection is made until the first add.
  /// </summary>
  public _IAudioRecord3Events_EventProvider(object container) : base() {
    m_ConnectionPointContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer)container;
  }

  
  /// <summary>
  /// This releases everything now and suppresses finalization, because Release has already left the
  /// finalizer nothing to do.
  /// </summary>
  public void Dispose() {
    Release();
    System.GC.SuppressFinalize(this);
  }

  /// <summary>
  /// If Dispose was never called, this runs Release so that sinks still advised get unadvised.
  /// </summary>
  ~_IAudioRecord3Events_EventProvider() {
    Release();
  }

  /// <summary>
  /// Detaches every sink still advised and lets go of the connection point.
  /// </summary>
  private void Release() {
    lock(this) {
      // If the provider was never connected or is already released, there is nothing to unadvise,
      // and a second call returns here.
      if (m_ConnectionPoint == null)           return;
      // Each remaining sink is unadvised by its cookie before the connection point itself is
      // released.
      foreach (_IAudioRecord3Events_SinkHelper eventSinkHelper in m_aEventSinkHelpers) {
        m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
      }
      System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
      m_ConnectionPoint = null;
      m_aEventSinkHelpers = null;
    }
  }

  /// <summary>
  /// These explicit interface events route each subscription and removal through the matching
  /// add_/remove_ method above.
  /// </summary>
  event _IAudioRecord3Events_AccuChangeEventHandler _IAudioRecord3Events_Event.AccuChange { add { add_AccuChange(value); } remove { remove_AccuChange(value); } }

  event _IAudioRecord3Events_GainChangeEventHandler _IAudioRecord3Events_Event.GainChange { add { add_GainChange(value); } remove { remove_GainChange(value); } }

  event _IAudioRecord3Events_TimerEventHandler _IAudioRecord3Events_Event.Timer { add { add_Timer(value); } remove { remove_Timer(value); } }

  event _IAudioRecord3Events_EndArrayRecordEventHandler _IAudioRecord3Events_Event.EndArrayRecord { add { add_EndArrayRecord(value); } remove { remove_EndArrayRecord(value); } }

 }
 
 /// <summary>
 /// ComImport makes every extern member a call into the COM object, dispatched by its DispId.
 /// ComSourceInterfaces declares _IAudioRecord3Events as the outgoing interface whose calls become
 /// this class's events. Member DispIds and signatures must match IAudioRecord3, because calls
 /// through either type reach the same COM members.
 /// </summary>
 [System.Runtime.InteropServices.Guid("1DE8F156-A636-42ED-8E45-7BA5CFD7A59C")]
 [System.Runtime.InteropServices.ComSourceInterfaces("FenreNia._IAudioRecord3Events\0\0")]
 [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
 [System.Runtime.InteropServices.TypeLibType((short)2)]
 [System.Runtime.InteropServices.ComImport()]
 public class AudioRecord3Class : IAudioRecord3 , AudioRecord3, _IAudioRecord3Events_Event {
  
  [System.Runtime.InteropServices.DispId(1)]
  [System.Runtime.InteropServices.TypeLibFunc((short)65)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern void _OnTimer();

  
  /// <summary>
  /// Omitted arguments take the declared defaults, so calling Start() passes 44100, 2 and 16 to the
  /// component.
  /// </summary>
  [System.Runtime.InteropServices.DispId(2)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern void Start(int SampleRate = 44100, int Channels = 2, int SampleSize = 16);

  
  [System.Runtime.InteropServices.DispId(3)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern void Stop();

  
  /// <summary>
  /// The array is created by the component and returned through the out parameter. Its element type
  /// and length are set by the component, not by this declaration.
  /// </summary>
  [System.Runtime.InteropServices.DispId(4)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern void ReceiveAudioArray(out System.Array Array);

  
  [System.Runtime.InteropServices.DispId(5)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern int ReceiveAudioArray2(out System.Array Array);

  
  /// <summary>
  /// Samples is passed to the component as given, and Buffer comes back as a new array from the
  /// component.
  /// </summary>
  [System.Runtime.InteropServices.DispId(6)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern void GetCurrentArray(int Samples, out System.Array Buffer);

  
  [System.Runtime.InteropServices.DispId(7)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern bool IsStarted();

  
  /// <summary>
  /// This getter and the setter below share DispId 61 as the two accessors of one indexed property.
  /// UnmanagedType.Struct sends the value as a VARIANT, so any value type the component accepts can
  /// cross.
  /// </summary>
  [System.Runtime.InteropServices.DispId(61)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
  [System.Runtime.CompilerServices.SpecialName]
  public virtual extern object get_srcAdvancedValue(int index);
  [System.Runtime.InteropServices.DispId(61)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [System.Runtime.CompilerServices.SpecialName]
  public virtual extern void set_srcAdvancedValue(int index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object pVal);
  /// <summary>
  /// The name crosses as a BSTR and the value as a VARIANT. GetAdditionalParam takes a name of the
  /// same kind and returns a VARIANT.
  /// </summary>
  [System.Runtime.InteropServices.DispId(180)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern void SetAdditionalParam([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ParamName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ParamValue);

  
  [System.Runtime.InteropServices.DispId(181)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
  public virtual extern object GetAdditionalParam([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ParamName);

  
  /// <summary>
  /// Both strings cross as BSTRs, and the component decides what it does with them.
  /// </summary>
  [System.Runtime.InteropServices.DispId(200)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  public virtual extern void Register([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strUser, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPassword);

  
  /// <summary>
  /// The input devices and the sources of the selected device, chosen by number.
  /// </summary>
  [System.Runtime.InteropServices.DispId(10)]
  public virtual extern short devInputCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }

  
  /// <summary>
  /// This property has only a getter, so the name cannot be set from .NET.
  /// </summary>
  [System.Runtime.InteropServices.DispId(11)]
  public virtual extern string devInputName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; }

  
  /// <summary>
  /// This can be read and written. The value is a short, so it ranges from -32768 to 32767 on the
  /// .NET side.
  /// </summary>
  [System.Runtime.InteropServices.DispId(12)]
  public virtual extern short devInputNum { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

  
  [System.Runtime.InteropServices.DispId(13)]
  public virtual extern short srcInputNum { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

  
  /// <summary>
  /// These events are declared extern. Subscribing goes through the provider named by
  /// ComEventInterface on _IAudioRecord3Events_Event, not through any code in this class.
  /// </summary>
  public virtual extern event _IAudioRecord3Events_EndArrayRecordEventHandler EndArrayRecord;

  
  public virtual extern event _IAudioRecord3Events_TimerEventHandler Timer;

  
  public virtual extern event _IAudioRecord3Events_GainChangeEventHandler GainChange;

  
  public virtual extern event _IAudioRecord3Events_AccuChangeEventHandler AccuChange;

 }
 
 /// <summary>
 /// The coclass interface: what `new AudioRecord3()` gives, the methods of IAudioRecord3 and the
 /// events of _IAudioRecord3Events.
 /// </summary>
 [System.Runtime.InteropServices.Guid("835A91CE-B637-499E-932F-69F3B74BC77B")]
 [System.Runtime.InteropServices.CoClass(typeof(AudioRecord3Class))]
 [System.Runtime.InteropServices.ComImport()]
 public interface AudioRecord3 : IAudioRecord3, _IAudioRecord3Events_Event {
 }
 
 /// <summary>
 /// The events of the component as .NET events; the provider advises one sink per handler.
 /// </summary>
 [System.Runtime.InteropServices.ComEventInterface(typeof(_IAudioRecord3Events), typeof(_IAudioRecord3Events_EventProvider))]
 [System.Runtime.InteropServices.ComVisible(false)]
 public interface _IAudioRecord3Events_Event {
  
  /// <summary>
  /// Each add on these events advises its own sink, and all handlers of all four events share one
  /// connection point.
  /// </summary>
  event _IAudioRecord3Events_EndArrayRecordEventHandler EndArrayRecord;
  
  event _IAudioRecord3Events_TimerEventHandler Timer;
  
  event _IAudioRecord3Events_GainChangeEventHandler GainChange;
  
  event _IAudioRecord3Events_AccuChangeEventHandler AccuChange;
 }
 
 /// <summary>
 /// This interface carries the same Guid as AudioRecord3, so both name one COM interface. Its
 /// DispIds must stay in step with AudioRecord3Class.
 /// </summary>
 [System.Runtime.InteropServices.Guid("835A91CE-B637-499E-932F-69F3B74BC77B")]
 [System.Runtime.InteropServices.TypeLibType((short)4288)]
 [System.Runtime.InteropServices.ComImport()]
 public interface IAudioRecord3 {
  
  
  [System.Runtime.InteropServices.DispId(1)]
  [System.Runtime.InteropServices.TypeLibFunc((short)65)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void _OnTimer();

  
  [System.Runtime.InteropServices.DispId(2)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void Start(int SampleRate = 44100, int Channels = 2, int SampleSize = 16);

  
  [System.Runtime.InteropServices.DispId(3)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void Stop();

  
  [System.Runtime.InteropServices.DispId(4)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void ReceiveAudioArray(out System.Array Array);

  
  [System.Runtime.InteropServices.DispId(5)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  int ReceiveAudioArray2(out System.Array Array);

  
  [System.Runtime.InteropServices.DispId(6)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void GetCurrentArray(int Samples, out System.Array Buffer);

  
  [System.Runtime.InteropServices.DispId(7)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  bool IsStarted();

  
  /// <summary>
  /// This property is exposed as a get_/set_ pair under one DispId and takes an index, so it works
  /// as an indexed property.
  /// </summary>
  [System.Runtime.InteropServices.DispId(61)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
  [System.Runtime.CompilerServices.SpecialName]
  object get_srcAdvancedValue(int index);
  [System.Runtime.InteropServices.DispId(61)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [System.Runtime.CompilerServices.SpecialName]
  void set_srcAdvancedValue(int index, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object pVal);
  [System.Runtime.InteropServices.DispId(180)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void SetAdditionalParam([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ParamName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ParamValue);

  
  [System.Runtime.InteropServices.DispId(181)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
  object GetAdditionalParam([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string ParamName);

  
  [System.Runtime.InteropServices.DispId(200)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void Register([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strUser, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string strPassword);

  
  [System.Runtime.InteropServices.DispId(10)]
  short devInputCount { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; }

  
  [System.Runtime.InteropServices.DispId(11)]
  string devInputName { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] get; }

  
  [System.Runtime.InteropServices.DispId(12)]
  short devInputNum { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }

  
  [System.Runtime.InteropServices.DispId(13)]
  short srcInputNum { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
 }
 
 /// <summary>
 /// This is the outgoing interface the component calls and the sink implements. DispIds 1 to 4
 /// decide which sink method each incoming event call reaches.
 /// </summary>
 [System.Runtime.InteropServices.Guid("5C24C483-79CC-4729-85EF-FCABB8D91F0A")]
 [System.Runtime.InteropServices.TypeLibType((short)4096)]
 [System.Runtime.InteropServices.ComImport()]
 [System.Runtime.InteropServices.InterfaceType((short)2)]
 public interface _IAudioRecord3Events {
  
  [System.Runtime.InteropServices.DispId(1)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void EndArrayRecord([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object nBlock);

  
  /// <summary>
  /// LevelArray is marked In, so it is marshaled from the component to the sink, alongside the
  /// sample value.
  /// </summary>
  [System.Runtime.InteropServices.DispId(2)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void Timer([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object CurrentSamples, [System.Runtime.InteropServices.In()] ref System.Array LevelArray);

  
  [System.Runtime.InteropServices.DispId(3)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void GainChange(int newVolume);

  
  [System.Runtime.InteropServices.DispId(4)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void AccuChange(int State);
 }
 
 /// <summary>
 /// These are the handler types for the four events, hidden from COM. Each one matches the
 /// parameters of the sink method that invokes it.
 /// </summary>
 [System.Runtime.InteropServices.ComVisible(false)]
 public delegate void _IAudioRecord3Events_AccuChangeEventHandler([System.Runtime.InteropServices.In()] int State);
 
 [System.Runtime.InteropServices.ComVisible(false)]
 public delegate void _IAudioRecord3Events_EndArrayRecordEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)][System.Runtime.InteropServices.In()] object nBlock);
 
 [System.Runtime.InteropServices.ComVisible(false)]
 public delegate void _IAudioRecord3Events_GainChangeEventHandler([System.Runtime.InteropServices.In()] int newVolume);
 
 /// <summary>
 /// The ref parameter lets the handler replace the array held in the sink's Timer parameter.
 /// </summary>
 [System.Runtime.InteropServices.ComVisible(false)]
 public delegate void _IAudioRecord3Events_TimerEventHandler([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)][System.Runtime.InteropServices.In()] object CurrentSamples, [System.Runtime.InteropServices.In()] ref System.Array LevelArray);
}
