/*
 * Declares a dispatch-only COM event interface. An object that implements it receives callbacks
 * for status text, progress, command state, downloads, title, property changes, navigation and the
 * secure-lock icon. Because the interface is IDispatch-based, calls are matched by DispId and not
 * by the order of the methods, so changing an id breaks delivery of that event. PreserveSig keeps
 * each signature exactly as declared, with no HRESULT translation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[ComImport()]
[Guid("34A715A0-6587-11D0-924A-0020AFC7AC4D")]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
internal interface IBrowserEvents
{
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(102)]
	void StatusTextChange([In, MarshalAs(UnmanagedType.BStr)] string Text);

	/// <summary>
	/// Progress is reported as a value out of ProgressMax.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(108)]
	void ProgressChange([In] int Progress, [In] int ProgressMax);

	[DispId(105), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
	void CommandStateChange([In] int Command, [In] bool Enable);

	[DispId(106), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
	void DownloadBegin();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(104)]
	void DownloadComplete();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(113)]
	void TitleChange([In, MarshalAs(UnmanagedType.BStr)] string Text);

	[DispId(112), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
	void PropertyChange([In, MarshalAs(UnmanagedType.BStr)] string szProperty);

	/// <summary>
	/// The URL, flags, target, post data and headers arrive as VARIANTs by reference. Cancel is
	/// passed both ways, so any value the handler writes goes back to the caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(250)]
	void BeforeNavigate2([In, MarshalAs(UnmanagedType.IDispatch)] object pDisp, [In, MarshalAs(UnmanagedType.Struct)] ref object URL, [In, MarshalAs(UnmanagedType.Struct)] ref object Flags, [In, MarshalAs(UnmanagedType.Struct)] ref object TargetFrameName, [MarshalAs(UnmanagedType.Struct), In] ref object PostData, [MarshalAs(UnmanagedType.Struct), In] ref object Headers, [In, Out] ref bool Cancel);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(269)]
	void SetSecureLockIcon([In] int SecureLockIcon);
}
