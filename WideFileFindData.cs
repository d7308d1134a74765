/*
 * Describes the same file-search record as FileFindData, but with Unicode marshaling. The 260- and
 * 14-character name buffers therefore hold UTF-16 characters, so the struct is wider than the ANSI
 * form.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Unicode)]
internal struct WideFileFindData
{
    internal int FileAttributes;
    internal System.Runtime.InteropServices.FILETIME CreationTime;
    internal System.Runtime.InteropServices.FILETIME LastAccessTime;
    internal System.Runtime.InteropServices.FILETIME LastWriteTime;
    internal int SizeHigh;
    internal int SizeLow;
    internal int Reserved0;
    internal int Reserved1;
    /// <summary>
    /// Strings longer than the buffer are cut off when marshaled.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
    internal string FileName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=14)]
    internal string AlternateFileName;
}
