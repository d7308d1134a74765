/*
 * Declares entry points whose bodies are native code and adds a few managed helpers that sit
 * beside them. Most helpers pass an event on to the single object stored in
 * HandlerThunk.mClassPtr. Each helper checks that field for null first, so any event raised while
 * no handler is stored is dropped, and fw then returns 0. Two helpers fill a Resampler or
 * ResipPhoneHandler struct in place and return the same pointer. gf runs hm on a ResipPhone and
 * frees it only when its flags ask for that, and four small readers report a flag byte at offset 4
 * of a sentry.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using AxValtaVio;

/// <summary>
/// The attribute turns off the security demand the runtime would otherwise make on each call from
/// this class into unmanaged code.
/// </summary>
[SuppressUnmanagedCodeSecurity]
internal class Module
{
    /// <summary>
    /// MethodImplOptions.Unmanaged marks the body as native code, and PreserveSig keeps the
    /// signature exactly as written, with no HRESULT-to-exception translation; the same pair is on
    /// every extern here. gf passes a ResipPhone pointer to delete after hm when bit 0 of its flags
    /// is set.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void delete(void* p0);

    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void hm(ResipPhone* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void* hn(uint p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void ho(std.ac* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.ac* hp(std.ap* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void hq(std.aa* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aa* hr(std.ao* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void hs(std.ac* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void ht(std.aa* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void hu(std._Lockit* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void hv(std.locale.facet* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void hw(std.locale.facet* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo * p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern bad_cast* hx(bad_cast* p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern uint hy(std.locale.facet** p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.locale.facet* hz(std.locale* p0, uint p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern uint ia(std.locale.id* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std._Lockit* ib(std._Lockit* p0, int p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern uint ic(std.locale.facet** p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void ie(std.h* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* ig(std.h* p0, std.h* p1);
    /// <summary>
    /// ih has three parameter lists (another std.h pointer, an sbyte pointer, or a uint plus an
    /// sbyte), and ig has the same three shapes. C# picks among them by argument type, so changing
    /// the type of an argument at a call site can switch which native entry point runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* ih(std.h* p0, std.h* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* ih(std.h* p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* ih(std.h* p0, uint p1, sbyte p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* ig(std.h* p0, sbyte* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* ig(std.h* p0, sbyte p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void ii(std.aj* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* ij(std.aj* p0, std.aj* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* ik(std.aj* p0, std.aj* p1);
    /// <summary>
    /// ik and ij repeat that overload pattern for std.aj, with ushort in place of sbyte, so the
    /// same care about argument types applies.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* ik(std.aj* p0, ushort* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* ik(std.aj* p0, uint p1, ushort p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* ij(std.aj* p0, ushort* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* ij(std.aj* p0, ushort p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public static extern int __CxxQueryExceptionSize();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int __CxxDetectRethrow(void* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    /// <summary>
    /// The @ prefix lets the C# keyword new serve as a method name; it takes a uint and returns an
    /// untyped pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void * @new(uint p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void il(ResipPhone* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void im(ResipPhone* p0, bool p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void io(ResipPhone* p0, std.h* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool ip(ResipPhone* p0, std.h* p1, int p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool iq(ResipPhone* p0, int p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.p* ir(std.p* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.p* it(std.ap* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool iu(std.ios_base* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void iv(std.p* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern bool iw();
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool ix(std.r* p0, bool p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool iy(std.t* p0, bool p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.q* iz(std.q* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.q* ja(std.ao* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void jb(std.q* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int jc(std.ios_base* p0, int p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void jd(std.ao* p0, int p1, bool p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int je(std.aa* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* jf(std.h* p0, uint p1, sbyte p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern sbyte jg(int* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool jh(std.l* p0, short p1, sbyte p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool ji(int* p0, int* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int jj(std.aa* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern uint jk(std.h* p0);
    /// <summary>
    /// This one-argument jc is a separate native entry point from the two-argument jc above; the
    /// argument count alone decides which one runs.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int jc(std.ios_base* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.h* jl(std.h* p0, uint p1, uint p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void jm(std.locale* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.locale* jn(std.ios_base* p0, std.locale* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern uint jo(std.h* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int jp(std.aa* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int jq(sbyte* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern sbyte* jr(std.h* p0, uint p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern sbyte js(std.ao* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int jt(std.aa* p0, sbyte p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern int ju(std.ios_base* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void jv(std.ap* p0, int p1, bool p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort jw(std.ac* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* jx(std.aj* p0, uint p1, ushort p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort jy(ushort* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool jz(std.m* p0, short p1, ushort p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool ka(ushort* p0, ushort* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort kb(std.ac* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern uint kc(std.aj* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern std.aj* kd(std.aj* p0, uint p1, uint p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern uint ke(std.aj* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort kf(std.ac* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort kg(ushort* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort* kh(std.aj* p0, uint p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort ki(std.ap* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort kj(std.ac* p0, ushort p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void kk(ResipPhone* p0, std.h* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool kl(ResipPhone* p0, int p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void km(ResipPhone* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void kn(ResipPhone* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern sbyte ko(std.ao* p0, sbyte p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ushort kp(std.ap* p0, sbyte p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool kq(ResipPhone* p0, int p1, int p2, bool p3);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool kr(ResipPhone* p0, int p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [return: MarshalAs(UnmanagedType.U1)]
    public unsafe static extern bool ks(ResipPhone* p0, std.h* p1, int p2);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern sbyte* kt(std.h* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void ku(ResipPhone* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void kv(ResipPhone* p0, std.h* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void kw(ResipPhone* p0, std.h* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern void kx(ResipPhone* p0, std.h* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    public unsafe static extern ResipPhone* ky(ResipPhone* p0, ResipPhoneHandler* p1);

    /// <summary>
    /// Writes isDown into the Resampler at b and returns b itself. isDown is the only field this
    /// method writes, so every other field keeps the bytes it already had. The U1 attribute means
    /// the flag arrives as a single byte.
    /// </summary>
    public static unsafe Resampler* fn(Resampler* b, [MarshalAs(UnmanagedType.U1)] bool isDown)
    {
        b->isDown = isDown;
        return b;
    }

    /// <summary>
    /// Sets all fourteen callback slots of the handler at b to null and returns b. Fields are
    /// cleared one by one rather than by zeroing the whole struct, so a callback field added to
    /// ResipPhoneHandler and not listed here would keep whatever the memory already held.
    /// </summary>
    public static unsafe ResipPhoneHandler* fo(ResipPhoneHandler* b)
    {
        b->mIncomingCB = null;
        b->mRegistered = null;
        b->mRegFailed = null;
        b->mRemoved = null;
        b->mSubSuccess = null;
        b->mRenewed = null;
        b->mRefreshed = null;
        b->mInfoSuccess = null;
        b->mInfoFailed = null;
        b->mSessionSuccess = null;
        b->mSessionFailed = null;
        b->mMessageSuccess = null;
        b->mMessageFailed = null;
        b->mNATModeCB = null;
        return b;
    }

    /// <summary>
    /// Every forwarder from here through ge follows one rule: read HandlerThunk.mClassPtr, and if
    /// it is not null pass the arguments on unchanged. With no handler stored, the call does
    /// nothing and no error is reported back to native code.
    /// </summary>
    public static void fp([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnRunning(b);
        }
    }

    public static void fq([MarshalAs(UnmanagedType.U1)] bool b)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnRegistered(b);
        }
    }

    /// <summary>
    /// The NAT type integer goes to OnNATMode without any range check, together with the
    /// preservePort flag.
    /// </summary>
    public static void fr(int type, [MarshalAs(UnmanagedType.U1)] bool preservePort)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnNATMode(type, preservePort);
        }
    }

    /// <summary>
    /// The active flag reaches OnXTunnels as received; like the other bool parameters here, it is
    /// marshalled as one byte.
    /// </summary>
    public static void ft([MarshalAs(UnmanagedType.U1)] bool active)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnXTunnels(active);
        }
    }

    /// <summary>
    /// lineID is passed through without validation here and in every other line-based forwarder
    /// below; the handler alone decides what an unknown line number means.
    /// </summary>
    public static void fu(int lineID)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnCallDialing(lineID);
        }
    }

    public static void fv(int lineID)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnCallRinging(lineID);
        }
    }

    /// <summary>
    /// fw is the only forwarder that returns a value. When a handler is stored, native code gets
    /// whatever RequestFreeLine returns; when none is stored, it gets 0 without any handler being
    /// asked.
    /// </summary>
    public static int fw()
    {
        if (HandlerThunk.mClassPtr == null)
        {
            return 0;
        }
        return HandlerThunk.mClassPtr.RequestFreeLine();
    }

    /// <summary>
    /// callerID is forwarded as the raw std.h pointer; this method neither converts it to a managed
    /// string nor keeps a copy.
    /// </summary>
    public static unsafe void fx(int lineID, std.h* callerID)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnCallIncoming(lineID, callerID);
        }
    }

    public static void fy(int lineID)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnCallEstablished(lineID);
        }
    }

    public static void fz(int lineID)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnCallBusy(lineID);
        }
    }

    public static void ga(int lineID)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnCallHangup(lineID);
        }
    }

    public static void gb(int lineID, [MarshalAs(UnmanagedType.U1)] bool isSuccess)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnCallTransfer(lineID, isSuccess);
        }
    }

    /// <summary>
    /// gc and gd hand the buffer pointer and its length to OnRTPReceive and OnRTPTransmit
    /// untouched; size is not compared with anything here, so the handler sees exactly what native
    /// code supplied.
    /// </summary>
    public static unsafe void gc(int lineID, byte* buf, int size)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnRTPReceive(lineID, buf, size);
        }
    }

    public static unsafe void gd(int lineID, byte* buf, int size)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            HandlerThunk.mClassPtr.OnRTPTransmit(lineID, buf, size);
        }
    }

    public static void ge(int lineID, uint @event, uint volume, uint duration)
    {
        if (HandlerThunk.mClassPtr != null)
        {
            // The cast keeps only the low 8 bits of event: 11 arrives as 11, while 267 (0x10B)
            // also arrives as 11. volume and duration pass through at full width.
            HandlerThunk.mClassPtr.OnDTMF(lineID, (byte)@event, volume, duration);
        }
    }

    /// <summary>
    /// Runs hm on the ResipPhone at b, then releases the memory with delete only when bit 0 of e is
    /// set, and returns b in both cases. With e = 1 or e = 3 the memory is released; with e = 0 or
    /// e = 2 only hm runs and the memory stays allocated.
    /// </summary>
    public static unsafe void* gf(ResipPhone* b, uint e)
    {
        hm(b);
        // Only the lowest bit of e is tested here; all higher bits are ignored.
        if ((e & 1u) != 0u)
        {
            delete((void*)b);
        }
        // The same address comes back even after delete, so when bit 0 of e was set the caller
        // must not read through the returned pointer.
        return (void*)b;
    }

    /// <summary>
    /// Returns b without reading the second argument, so nothing from _unnamed000 is copied into b.
    /// </summary>
    public static unsafe std.d* gg(std.d* b, std.d* _unnamed000)
    {
        return b;
    }

    /// <summary>
    /// gh has the same shape for std.g: it returns the first pointer and never reads the second.
    /// </summary>
    public static unsafe std.g* gh(std.g* b, std.g* _unnamed000)
    {
        return b;
    }

    /// <summary>
    /// Reads the byte at offset 4 of the sentry and reports any non-zero value as true: 0 gives
    /// false, while 1 or 255 give true. The byte is reached by raw pointer arithmetic rather than
    /// through a named field.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool gk(std.p.sentry* b)
    {
        return *((byte*)b + 4) != 0;
    }

    /// <summary>
    /// gm repeats gk for the std.r sentry, reading the same offset 4.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool gm(std.r.sentry* b)
    {
        return *((byte*)b + 4) != 0;
    }

    /// <summary>
    /// gp repeats the offset-4 read for the std.t sentry.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool gp(std.t.sentry* b)
    {
        return *((byte*)b + 4) != 0;
    }

    /// <summary>
    /// gx repeats the offset-4 read for the std.q sentry. If the layout of any of these four sentry
    /// types changes, the hard-coded offset in its reader has to change with it.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static unsafe bool gx(std.q.sentry* b)
    {
        return *((byte*)b + 4) != 0;
    }
}
