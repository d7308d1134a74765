internal sealed partial class TypeLibLoader {
    /// <summary>
    /// The private constructor leaves only the static LoadTypeLibrary for use.
    /// </summary>
    private TypeLibLoader() {
    }

    /// <summary>
    /// Loads the type library at path and converts it into an in-memory interop assembly. Any
    /// failure in loading or conversion returns null instead of throwing.
    /// </summary>
    public static System.Reflection.Assembly LoadTypeLibrary(string path) {
        try {
            object typeLibrary = null;
            LoadTypeLibEx(path, 2, out typeLibrary);
            if (typeLibrary == null) {
                return null;
            }
            System.Runtime.InteropServices.TypeLibConverter converter = new System.Runtime.InteropServices.TypeLibConverter();
            TypeLibLoader.ResourceLoader sink = new TypeLibLoader.ResourceLoader();
            // The assembly file name is a fixed prefix plus the library's file name, and its
            // namespace is the file name without extension.
            System.Reflection.Emit.AssemblyBuilder builder = converter.ConvertTypeLibToAssembly(typeLibrary, string.Concat(StringDecoder.DecodeText("ᒲᓗᓝᓎᓛᓘᓙᒗ"), System.IO.Path.GetFileName(path)), System.Runtime.InteropServices.TypeLibImporterFlags.None, sink, null, null, System.IO.Path.GetFileNameWithoutExtension(path), null);
            return builder;
        } catch (System.Exception) {
            return null;
        }
    }

    /// <summary>
    /// Ignores all importer events and resolves no references, so the converter gets null for every
    /// referenced type library.
    /// </summary>
    internal class ResourceLoader : System.Runtime.InteropServices.ITypeLibImporterNotifySink {
        public void ReportEvent(System.Runtime.InteropServices.ImporterEventKind eventKind, int eventCode, string eventMsg) {
        }

        public System.Reflection.Assembly ResolveRef(object typeLib) {
            return null;
        }

        public ResourceLoader() {
        }
    }
}
