using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Imaging;

internal class Win32Native
{
	
	
	protected internal class OutputDeviceInfo
	{
		internal byte[] Data = null;
		
		/// <summary>
		/// Returns the live buffer itself, so a native caps call can fill it in place and the
		/// properties then read the result.
		/// </summary>
		public static byte[] GetData(OutputDeviceInfo info)
		{
			return info.Data;
		}
		
		/// <summary>
		/// Must match the length of Data, because it is passed as the buffer size to the native
		/// caps call.
		/// </summary>
		internal uint Size
		{
			get { return 84u; }
		}
		
		internal ushort ManufacturerId
		{
			get { return System.BitConverter.ToUInt16(Data, 0); }
		}
		
		internal ushort ProductId
		{
			get { return System.BitConverter.ToUInt16(Data, 2); }
		}
		
		internal uint DriverVersion
		{
			get { return System.BitConverter.ToUInt32(Data, 4); }
		}
		
		internal uint Formats
		{
			get { return System.BitConverter.ToUInt32(Data, 72); }
		}
		
		internal ushort Channels
		{
			get { return System.BitConverter.ToUInt16(Data, 76); }
		}
		
		internal ushort Reserved
		{
			get { return System.BitConverter.ToUInt16(Data, 78); }
		}
		
		internal uint Support
		{
			get { return System.BitConverter.ToUInt16(Data, 80); }
		}
		
		internal OutputDeviceInfo()
		{
			// 84 bytes is the whole caps record: 2+2+4 header bytes, 64 bytes of name (32 UTF-16
			// units), then 4+2+2+4 bytes of formats, channels, reserved and support.
			Data = new byte[(long) 84u];
		}
		
		internal string Name
		{
			get
			{
				char[] chars = new char[32];
				for (int index = 0; index < 32; index++)
				{
					// The name starts at offset 8, and each unit takes 2 bytes, so unit 31 is read
					// from offset 70 and the name ends just before Formats at 72. All 32 units are
					// kept, including any padding after the name.
					chars[index] = (char) System.BitConverter.ToUInt16(Data, index * 2 + 8);
				}
				return new string(chars);
			}
		}
	}
	
	protected internal class InputDeviceInfo
	{
		internal byte[] Data = null;
		
		public static byte[] GetData(InputDeviceInfo info)
		{
			return info.Data;
		}
		
		internal uint Size
		{
			get { return 80u; }
		}
		
		internal ushort ManufacturerId
		{
			get { return System.BitConverter.ToUInt16(Data, 0); }
		}
		
		internal ushort ProductId
		{
			get { return System.BitConverter.ToUInt16(Data, 2); }
		}
		
		internal uint DriverVersion
		{
			get { return System.BitConverter.ToUInt32(Data, 4); }
		}
		
		internal uint Formats
		{
			get { return System.BitConverter.ToUInt32(Data, 72); }
		}
		
		internal ushort Channels
		{
			get { return System.BitConverter.ToUInt16(Data, 76); }
		}
		
		internal ushort Reserved
		{
			get { return System.BitConverter.ToUInt16(Data, 78); }
		}
		
		internal InputDeviceInfo()
		{
			// 80 bytes: the same layout as the output record but without the trailing 4-byte
			// support field, so the last field, Reserved, ends at offset 80.
			Data = new byte[(long) 80u];
		}
		
		internal string Name
		{
			get
			{
				char[] chars = new char[32];
				for (int index = 0; index < 32; index++)
				{
					chars[index] = (char) System.BitConverter.ToUInt16(Data, index * 2 + 8);
				}
				return new string(chars);
			}
		}
	}
	
	
	internal class MessageWindow:NativeWindow
	{
		
		internal event WindowMessageHandler MessageHandler;
		
		/// <summary>
		/// Every message goes to the handler first. The default window procedure runs only when
		/// there is no handler or the handler leaves Handled false.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (MessageHandler != null)
			{
				bool handled = false;
				MessageHandler(this, ref m, ref handled);
				if (!handled)
				{
					base.WndProc(ref m);
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}
	
	internal delegate void WindowMessageHandler(System.Object Sender, ref Message msg, ref bool Handled);
	
	internal struct MemoryStatus
	{
		internal int Length;
		internal int MemoryLoad;
		internal int TotalPhysical;
		internal int AvailablePhysical;
		internal int TotalPageFile;
		internal int AvailablePageFile;
		internal int TotalVirtual;
		internal int AvailableVirtual;
	}
	private struct OsVersionInfo
	{
		public int StructSize;
		public int MajorVersion;
		public int MinorVersion;
		public int BuildNumber;
		public int PlatformId;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string ServicePackText;
		public short ServicePackMajor;
		public short ServicePackMinor;
		public short SuiteMask;
		public byte ProductType;
		public byte Reserved;
	}
	
	internal struct SystemInfo
	{
		internal uint ProcessorArchitecture;
		internal uint PageSize;
		internal uint MinimumAddress;
		internal uint MaximumAddress;
		internal uint ActiveProcessorMask;
		internal uint NumberOfProcessors;
		internal uint ProcessorType;
		internal uint AllocationGranularity;
		internal uint ProcessorLevel;
		internal uint ProcessorRevision;
	}
	
	internal Win32Native()
	{
	}
	
	[System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GlobalMemoryStatus")]
	internal static extern void GlobalMemoryStatus(ref MemoryStatus p0);
	[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetDiskFreeSpaceExA")]
	internal static extern long GetDiskFreeSpaceExA(string p0, out long p1, out long p2, out long p3);
	[System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "LoadLibrary")]
	internal static extern nint LoadLibrary(string p0);
	[System.Runtime.InteropServices.DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioOutDeviceID")]
	internal static extern int AudioOutDeviceID(string p0);
	[System.Runtime.InteropServices.DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioInDeviceID")]
	internal static extern int AudioInDeviceID(string p0);
	[System.Runtime.InteropServices.DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioInDeviceStr")]
	internal static extern string AudioInDeviceStr();
	[System.Runtime.InteropServices.DllImport("BRALERIX_Lib.dll", EntryPoint = "AudioOutDeviceStr")]
	internal static extern string AudioOutDeviceStr();
	[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetVersionEx")]
	private static extern bool GetVersionEx(ref OsVersionInfo p0);
	[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "waveOutMessage")]
	internal static extern long waveOutMessage(uint p0, uint p1, long p2, long p3);
	[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "waveOutGetDevCaps", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal static extern int waveOutGetDevCaps(uint p0, byte[] p1, uint p2);
	[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "waveInGetDevCaps", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
	internal static extern int waveInGetDevCaps(uint p0, byte[] p1, uint p2);
	[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "waveOutGetNumDevs")]
	internal static extern uint waveOutGetNumDevs();
	[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "waveInGetNumDevs")]
	internal static extern uint waveInGetNumDevs();
	[System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetSystemInfo")]
	private static extern void GetSystemInfo(ref SystemInfo p0);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true)]
	internal static extern nint SetParent(nint p0, nint p1);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow")]
	internal static extern nint FindWindow(string p0, string p1);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "IsWindowVisible")]
	internal static extern bool IsWindowVisible(nint p0);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowWindow", SetLastError = true)]
	internal static extern bool ShowWindow(nint p0, int p1);
	[System.Runtime.InteropServices.DllImport("BRALERIX_Lib.dll", EntryPoint = "RestoreWindow")]
	private static extern bool RestoreWindow();
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowPos")]
	internal static extern bool SetWindowPos(nint p0, nint p1, int p2, int p3, int p4, int p5, uint p6);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "MoveWindow")]
	private static extern bool MoveWindow(nint p0, int p1, int p2, int p3, int p4, bool p5);
	[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage")]
	internal static extern int SendMessage(int p0, int p1, int p2, int p3);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "RegisterHotKey", SetLastError = true)]
	internal static extern bool RegisterHotKey(nint p0, int p1, int p2, int p3);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "UnregisterHotKey", SetLastError = true)]
	internal static extern bool UnregisterHotKey(nint p0, int p1);
	[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GlobalAddAtom")]
	internal static extern int GlobalAddAtom(string p0);
	[System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GlobalDeleteAtom")]
	internal static extern int GlobalDeleteAtom(int p0);
	[System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessageTimeout")]
	private static extern long SendMessageTimeout(nint p0, int p1, int p2, string p3, int p4, int p5, out long p6);
	[System.Runtime.InteropServices.DllImport("shell32.dll", EntryPoint = "SHChangeNotify")]
	private static extern void SHChangeNotify(int p0, uint p1, nint p2, nint p3);
	[System.Runtime.InteropServices.DllImport("winmm.dll", EntryPoint = "mciSendStringA")]
	private static extern int mciSendString(string p0, string p1, int p2, int p3);
	[System.Runtime.InteropServices.DllImport("GDI32.dll", EntryPoint = "BitBlt")]
	private static extern bool BitBlt(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8);
	[System.Runtime.InteropServices.DllImport("GDI32.dll", EntryPoint = "CreateCompatibleBitmap")]
	private static extern int CreateCompatibleBitmap(int p0, int p1, int p2);
	[System.Runtime.InteropServices.DllImport("GDI32.dll", EntryPoint = "CreateCompatibleDC")]
	private static extern int CreateCompatibleDC(int p0);
	[System.Runtime.InteropServices.DllImport("GDI32.dll", EntryPoint = "DeleteDC")]
	private static extern bool DeleteDC(int p0);
	[System.Runtime.InteropServices.DllImport("GDI32.dll", EntryPoint = "DeleteObject")]
	private static extern bool DeleteObject(int p0);
	[System.Runtime.InteropServices.DllImport("GDI32.dll", EntryPoint = "GetDeviceCaps")]
	private static extern int GetDeviceCaps(int p0, int p1);
	[System.Runtime.InteropServices.DllImport("GDI32.dll", EntryPoint = "SelectObject")]
	private static extern int SelectObject(int p0, int p1);
	[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetDesktopWindow")]
	private static extern int GetDesktopWindow();
	[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "GetWindowDC")]
	private static extern int GetWindowDC(int p0);
	[System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "ReleaseDC")]
	private static extern int ReleaseDC(int p0, int p1);
	
	internal string GetOperatingSystemName()
	{
		OsVersionInfo versionInfo = new OsVersionInfo();
		// GetVersionEx reads StructSize to know which layout to fill, so it must be set before the
		// call.
		versionInfo.StructSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(OsVersionInfo));
		// On failure, return the same result as an unrecognised version.
		if (!GetVersionEx(ref versionInfo))
		{
			return StringDecoder.DecodeText("");
		}
		
		System.OperatingSystem osVersion = System.Environment.OSVersion;

		// Only major versions 4 and 5 are mapped. Any other version, and any unmatched product
		// type, falls through to the final return.
		if (osVersion.Version.Major == 4)
		{
			if (versionInfo.ProductType == 1)
			{
				return StringDecoder.DecodeText("ᒉᓀᓘᓛᓔᓜᓝᓊᓝᓒᓘᓗ");
			}
			else if (versionInfo.ProductType == 3)
				{
				return StringDecoder.DecodeText("ᒉᒼᓎᓛᓟᓎᓛ");
			}
			return StringDecoder.DecodeText("");
		}
		else if (osVersion.Version.Major == 5)
			{
			if (versionInfo.ProductType == 1)
			{
				// SuiteMask bits are tested one at a time and the first match wins, so the order
				// of these checks decides the result when several bits are set.
				if ((versionInfo.SuiteMask & 512) == 512)
				{
					return StringDecoder.DecodeText("ᒉᒱᓘᓖᓎᒉᒮᓍᓒᓝᓒᓘᓗ");
				}
				else
				{
					return StringDecoder.DecodeText("ᒉᒹᓛᓘᓏᓎᓜᓜᓒᓘᓗᓊᓕ");
				}
			}
			else if (versionInfo.ProductType == 3)
				{
				// For this product type, only minor version 0 is named. Other minor values fall
				// through to the final return.
				if (osVersion.Version.Minor == 0)
				{
					if ((versionInfo.SuiteMask & 128) == 128)
					{
						return StringDecoder.DecodeText("ᒉᒭᓊᓝᓊᓌᓎᓗᓝᓎᓛᒉᒼᓎᓛᓟᓎᓛ");
					}
					else if ((versionInfo.SuiteMask & 02) == 02)
					{
						return StringDecoder.DecodeText("ᒉᒪᓍᓟᓊᓗᓌᓎᓍᒉᒼᓎᓛᓟᓎᓛ");
					}
					else
					{
						return StringDecoder.DecodeText("ᒉᒼᓎᓛᓟᓎᓛ");
					}
				}
			}
			else
			{
				if ((versionInfo.SuiteMask & 128) == 128)
				{
					return StringDecoder.DecodeText("ᒉᒭᓊᓝᓊᓌᓎᓗᓝᓎᓛᒉᒮᓍᓒᓝᓒᓘᓗ");
				}
				else if ((versionInfo.SuiteMask & 02) == 02)
				{
					return StringDecoder.DecodeText("ᒉᒮᓗᓝᓎᓛᓙᓛᓒᓜᓎᒉᒮᓍᓒᓝᓒᓘᓗ");
				}
				else if ((versionInfo.SuiteMask & 1024) == 1024)
				{
					return StringDecoder.DecodeText("ᒉᓀᓎᓋᒉᒮᓍᓒᓝᓒᓘᓗ");
				}
				else
				{
					return StringDecoder.DecodeText("ᒉᒼᓝᓊᓗᓍᓊᓛᓍᒉᒮᓍᓒᓝᓒᓘᓗ");
				}
			}
		}
		
		return StringDecoder.DecodeText("");
	}
	
	internal  long MeasureSettingsBroadcast()
	{
		// Stays -1 if the send throws, so callers can tell an exception from a returned status.
		long result = - 1L;
		long startTicks = System.DateTime.Now.Ticks;
		try
		{
			// 0xFFFF (HWND_BROADCAST) sends the message to every top-level window. 26 is
			// WM_SETTINGCHANGE.
			nint broadcastHandle = (System.IntPtr) 65535;
			int message = 26;
			int wParam = 0;
			string area = StringDecoder.DecodeText("ᒮᓗᓟᓒᓛᓘᓗᓖᓎᓗᓝ");
			// 11 combines SMTO_BLOCK (1), SMTO_ABORTIFHUNG (2) and SMTO_NOTIMEOUTIFNOTHUNG (8).
			// The 5000 ms timeout applies to each window, not to the whole broadcast.
			int flags = 11;
			int timeout = 5000;
			long messageResult = 0L;
			result = SendMessageTimeout(broadcastHandle, message, wParam, area, flags, timeout, out messageResult);
			// Ticks are 100 ns units, so dividing by 10000 gives milliseconds. For example,
			// 25,000,000 ticks become 2500 ms.
			object[] parts = new object[]{StringDecoder.DecodeText("ᒻᓎᓏᓛᓎᓜᓑᒉᒽᓒᓖᓎᒉ"), (System.DateTime.Now.Ticks - startTicks) / 10000L, StringDecoder.DecodeText("ᓖᓜᒉᒕᒉᒻᓎᓜᓙᓘᓗᓜᓎᒉᒦᒉ"), result};
			Logger.Log(string.Concat(parts));
		}
		catch (System.Exception exception)
		{
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓏᓛᓎᓜᓑᒽᓑᓎᒻᓎᓐᓒᓜᓝᓛᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
		}
		return result;
	}
	internal  void NotifyAssociationChanged()
	{
		// SHCNE_ASSOCCHANGED (0x08000000) with flag 0x2000 (SHCNF_FLUSHNOWAIT). Both item pointers
		// must be zero for this event.
		SHChangeNotify(134217728, 8192u, (System.IntPtr) 0, (System.IntPtr) 0);
	}
	internal  void SendMciCommandOne()
	{
		// A null return buffer means any reply text from the command is not collected.
		mciSendString(StringDecoder.DecodeText("ᓜᓎᓝᒉᒬᒭᒪᓞᓍᓒᓘᒉᓍᓘᓘᓛᒉᓘᓙᓎᓗ"), null, 127, 0);
	}
	internal  void SendMciCommandTwo()
	{
		mciSendString(StringDecoder.DecodeText("ᓜᓎᓝᒉᒬᒭᒪᓞᓍᓒᓘᒉᓍᓘᓘᓛᒉᓌᓕᓘᓜᓎᓍ"), null, 127, 0);
	}
	internal  void SaveScreenshot(string fileName)
	{
		int windowDc = GetWindowDC(GetDesktopWindow());
		int memoryDc = CreateCompatibleDC(windowDc);
		// Device caps 8 and 10 are the horizontal and vertical resolution in pixels, so the bitmap
		// covers the whole primary screen.
		int bitmapHandle = CreateCompatibleBitmap(windowDc, GetDeviceCaps(windowDc, 8), GetDeviceCaps(windowDc, 10));
		// The bitmap must be selected into the memory DC before BitBlt, or the copy has nowhere to
		// land.
		SelectObject(memoryDc, bitmapHandle);
		
		// 13369376 is SRCCOPY (0xCC0020), a plain pixel copy from the screen DC.
		BitBlt(memoryDc, 0, 0, GetDeviceCaps(windowDc, 8), GetDeviceCaps(windowDc, 10), windowDc, 0, 0, 13369376);
		this.SaveBitmapHandle(bitmapHandle, fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
		// Handles are released only after the save, because the save still reads from the bitmap
		// handle.
		ReleaseScreenshotHandles(bitmapHandle, windowDc, memoryDc);
	}
	internal  void ReleaseScreenshotHandles(int bitmapHandle, int windowDc, int memoryDc)
	{
		// A window DC must be released against the same window it came from. DeleteDC applies only
		// to the DC that CreateCompatibleDC made.
		ReleaseDC(GetDesktopWindow(), windowDc);
		DeleteDC(memoryDc);
		DeleteObject(bitmapHandle);
	}
	internal  void SaveBitmapHandle(int bitmapHandle, string fileName, System.Drawing.Imaging.ImageFormat format)
	{
		// The new Bitmap copies the pixels, so it stays usable after the GDI bitmap handle is
		// deleted.
		System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(System.Drawing.Image.FromHbitmap(new System.IntPtr(bitmapHandle)), System.Drawing.Image.FromHbitmap(new System.IntPtr(bitmapHandle)).Width, System.Drawing.Image.FromHbitmap(new System.IntPtr(bitmapHandle)).Height);
		bitmap.Save(fileName, format);
	}

    internal  class HiddenWindow : MessageWindow, IDisposable
    {
        internal  HiddenWindow()
        {
            System.Windows.Forms.CreateParams createParams = new System.Windows.Forms.CreateParams();
            // Default CreateParams carry no visible style and no parent, so the window exists only
            // to receive messages. Mono's window creation needs a caption, even an empty one.
            createParams.Caption = "";
            CreateHandle(createParams);
        }
        public  void Dispose()
        {
            // After DestroyHandle the Handle is zero, so a second Dispose does nothing.
            if (Handle != (IntPtr) 0)
            {
                DestroyHandle();
            }
        }
    }
}
