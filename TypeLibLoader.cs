using System.Runtime.InteropServices;

internal sealed partial class TypeLibLoader {
    /// <summary>
    /// Loads a type library file (oleaut32); 2 registers nothing. A failure throws its HRESULT as an
    /// exception.
    /// </summary>
    [DllImport("oleaut32.dll", CharSet = CharSet.Unicode, PreserveSig = false)]
    private static extern void LoadTypeLibEx(string path, int regKind, [MarshalAs(UnmanagedType.Interface)] out object typeLibrary);
}
