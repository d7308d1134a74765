/*
 * Describes a file-search record in the default sequential layout, where ANSI marshaling copies
 * the name strings into fixed inline buffers of 260 and 14 characters.
 */
using System.Runtime.InteropServices;

internal struct FileFindData
{
    internal int FileAttributes;
    internal System.Runtime.InteropServices.FILETIME CreationTime;
    internal System.Runtime.InteropServices.FILETIME LastAccessTime;
    internal System.Runtime.InteropServices.FILETIME LastWriteTime;
    /// <summary>
    /// The file size is split into high and low 32-bit halves, so SizeHigh 1 with SizeLow 0 means
    /// 4,294,967,296 bytes.
    /// </summary>
    internal int SizeHigh;
    internal int SizeLow;
    internal int Reserved0;
    internal int Reserved1;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=260)]
    internal string FileName;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst=14)]
    internal string AlternateFileName;
}
