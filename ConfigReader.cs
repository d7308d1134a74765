using System; 
using System.Collections; using System.Collections.Specialized; 
using System.Configuration;
using System.Globalization;
using System.Xml;
using System.Web; using System.IO;
using System.Runtime.InteropServices;
using System.Reflection; 
using dc = System.Configuration.ConfigurationSettings;
using System.Xml.Serialization; 

/// <summary>
/// Static helper that reads settings from the application configuration file. Each lookup merges
/// the named section with prefixed keys from the general application settings, then converts the
/// text with XmlConvert, so values are read the same way on every culture.
/// </summary>
internal class ConfigReader {

        /// <summary>
        /// Binds the wide-character loader from kernel32. SetLastError keeps the Win32 error code
        /// for the caller, but the code shown never reads it.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "LoadLibraryExW", SetLastError = true)]
        private static extern IntPtr LoadLibraryExW 
                (
                [MarshalAs(UnmanagedType.LPWStr)] 
                    string lpFileName, 
                    IntPtr Null, 
                    uint Flags 
                ); 
        /// <summary>
        /// Releases the module handle that LoadLibraryExW returned. A nonzero result means the
        /// handle was freed.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "FreeLibrary", SetLastError = true)] 
        private static extern int FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Tri-state cache: -1 means not probed yet, 0 means not available, 1 means available. It
        /// is written only by DetectRuntime and read by IsRuntimeAvailable.
        /// </summary>
        internal static int RuntimeState = -1;
        /// <summary>
        /// Uses the same -1/1 convention as RuntimeState, but only the value 1 is ever stored here.
        /// </summary>
        internal static int HttpContextState = -1;

        /// <summary>
        /// Private constructor so the type is used only through its static members.
        /// </summary>
        private ConfigReader()
        {
        }


        /// <summary>
        /// Gets a value indicating whether the currently executing call occurs from within the context 
        /// of the web server.
        /// </summary>
        public static bool HasHttpContext
        { 
                get
                {
                        // Only a positive result is cached. While the field stays at -1, every
                        // call checks HttpContext.Current again. Once a context has been seen, the
                        // property keeps returning true for the life of the process.
                        if (HttpContextState == -1) 
                        {
                                // HttpContext.Current is per request, so a call made outside a
                                // request returns null here even inside a web host.
                                if (HttpContext.Current != null) 
                                { 
                                        HttpContextState = 1; 
                                } 
                        } 
                        // Any value other than 1 means no context, including the never-probed -1.
                        return HttpContextState == 1; 
                }
        }


        /// <summary>
        /// Indicates whether this call occurs in the context of the runtime library.
        /// </summary>
        public static bool IsRunningInWeb
        {
                get
                {
                        // The runtime check runs first, so the library probe happens before the
                        // context checks on the first call.
                        if (IsRuntimeAvailable == false) return false;
                        // Because HasHttpContext is sticky once true, this check alone cannot
                        // prove a request is in progress.
                        if (HasHttpContext == false) return false; 
                        // The live context is checked again so that a call outside a request still
                        // returns false.
                        return HttpContext.Current != null; 
                }
        }


        /// <summary>
        /// Gets a value indicating whether the currently executing call occurs from within the context 
        /// of the runtime.
        /// </summary> 
        public static bool IsRuntimeAvailable
        { 
                get
                {
                        // The probe runs only while the state is -1. DetectRuntime always leaves 0
                        // or 1 behind, so later calls skip it.
                        if (RuntimeState == -1) 
                        { 
                                // Two threads may both see -1 and both probe. The lock inside
                                // DetectRuntime makes them run one after the other, and both reach
                                // the same result.
                                DetectRuntime();
                        } 
                        // Any value other than 1 means the probe found nothing, so the result is
                        // false.
                        return RuntimeState == 1; 
                }
        } 

        // Probe for the presence of the runtime library. 
        // If it exists and can be loaded, the runtime is considered available. 
        internal static void DetectRuntime()
        {
                // Locking on the type object serializes the probe across all callers in the
                // AppDomain.
                lock(typeof(ConfigReader)) 
                {
                        // The state is reset to 0 before probing, so any early exit or exception
                        // leaves "not available" rather than -1.
                        RuntimeState = 0;
                        try
                        {
                                // HttpContext.Current can throw outside a hosted environment. That
                                // exception is swallowed so the file probe still runs.
                                try 
                                { 
                                        // A live request context is taken as proof on its own, and
                                        // no library is loaded.
                                        if (HttpContext.Current != null) 
                                        { 
                                                RuntimeState = 1;
                                                // The return inside the lock still releases it,
                                                // because the lock statement ends in a finally
                                                // block.
                                                return; 
                                        }
                                }
                                catch
                                {
                                }
 
                                // The path is built from the runtime directory of the running CLR.
                                // Concatenation relies on GetRuntimeDirectory ending with a
                                // separator.
                                string mscorsvrdll = RuntimeEnvironment.GetRuntimeDirectory() + StringDecoder.DecodeText("ᓊᓜᓙᓗᓎᓝᓈᓒᓜᓊᓙᓒᒗᓍᓕᓕ");
                                // If the file is absent there is nothing to load, and the state
                                // stays 0.
                                if (File.Exists(mscorsvrdll)) 
                                {
                                        // Flag 0x00000002 is LOAD_LIBRARY_AS_DATAFILE. The module
                                        // is mapped for its data only, so none of its code runs
                                        // and no entry point is called.
                                        IntPtr hmod = LoadLibraryExW(mscorsvrdll, IntPtr.Zero, 0x00000002); 
                                        // A null handle means the load failed. The same call is
                                        // tried once more before giving up.
                                        if (hmod == IntPtr.Zero)
                                        {
                                                hmod = LoadLibraryExW(mscorsvrdll, IntPtr.Zero, 0x00000002);
                                        } 
                                        // If both attempts failed, the state stays 0.
                                        if (hmod != IntPtr.Zero)
                                        { 
                                                // The handle is released at once. Only whether the
                                                // load succeeded matters, and the module is never
                                                // used.
                                                int result = FreeLibrary(hmod); 
                                                // The state is set to available only if FreeLibrary
                                                // also succeeds (nonzero), so a failed release
                                                // counts as "not available".
                                                if (result != 0)
                                                { 
                                                        RuntimeState = 1;
                                                }
                                        }
                                } 
                        }
                        catch 
                        { 
                                // any failure should just result in returning false 
                        }
                }
        }


        /// <summary>
        /// Gets the application directory.
        /// </summary> 
        public static string ApplicationDirectory
        {
                // Gives the folder the configuration file lives in for web calls, and the
                // AppDomain base directory otherwise.
                get
                {
                        // In a web host the configuration file is in the site root, so its folder
                        // is returned instead of ApplicationBase.
                        if (IsRunningInWeb) 
                        {
                                // GetDirectoryName returns null if ConfigurationFile is null or a
                                // root path.
                                return Path.GetDirectoryName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
                        }
                        else
                        { 
                                // For desktop hosts this is the folder the process was loaded
                                // from.
                                return AppDomain.CurrentDomain.SetupInformation.ApplicationBase; 
                        }
                }
        } 


        /// <summary>
        /// Gets a list of values using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns>
        public static string[] GetConfigValues(string name, string sectionName)
        { 
                // get the value from the configuration file 
                object nameValueSection = dc.GetConfig((sectionName == null || sectionName.Length == 0) ? Assembly.GetCallingAssembly().GetName().Name : sectionName);
                // The general settings are searched under the key built by BuildConfigKey. With no
                // section name that key uses the calling assembly's name. Because BuildConfigKey
                // reads GetCallingAssembly itself, the caller it sees here is this assembly, not
                // the caller of GetConfigValues.
                string[] appValues = dc.AppSettings.GetValues(BuildConfigKey(name, sectionName));

                // Stays null when the section is missing, is of another handler type, or lacks the
                // key.
                string[] nameValues = null;
                // dc.GetConfig returns null when no section of that name is declared.
                if (nameValueSection != null)
                {
                        // NameValueSectionHandler sections can hold several values per key.
                        // GetValues returns all of them, or null if the key is absent.
                        if (nameValueSection is NameValueCollection)
                        {
                                nameValues = ((NameValueCollection)nameValueSection).GetValues(name); 
                        } 
                        else if (nameValueSection is Hashtable)
                        { 
                                // A Hashtable section (for example from DictionarySectionHandler)
                                // holds one value per key. Non-string values become null through
                                // the "as" cast.
                                if (((Hashtable)nameValueSection)[name] != null)
                                {
                                        nameValues = new string[] {((Hashtable)nameValueSection)[name] as string};
                                }
                        } 
                }
 
                // With no match in the general settings, the section result is returned as it is,
                // which may be null.
                if (appValues == null) 
                {
                        return nameValues; 
                }

                // If the section has no match, only the general-settings values are returned.
                if (nameValues == null)
                { 
                        return appValues;
                } 
 
                // since we have two values, we piggyback the first one with the second one
 
                string[] value = new string[nameValues.Length + appValues.Length];
                // Section values come first and general-settings values after them. The
                // single-value getters take element 0, so a value in the section wins over one in
                // the general settings. Example: section {"5"} and general settings {"7","9"} give
                // {"5","7","9"}, and GetConfigInt returns 5.
                int index = 0;

                foreach (string s in nameValues)
                {
                        value[index++] = s; 
                } 

                foreach (string s in appValues) 
                {
                        value[index++] = s;
                }
 
                // The merged array is always new, so changing it does not affect either source
                // collection.
                return value;
        } 
 
        /// <summary>
        /// Gets a list of values using the name passed in. 
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param>
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns> 
        public static string[] GetConfigValues(string name)
        { 
                // A null section name makes the section lookup fall back to the calling assembly's
                // name.
                return GetConfigValues(name, null); 
        }


        /// <summary>
        /// Gets a list of values using the name passed in as an array of ints.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns>
        /// <exception cref="System.FormatException"/>
        public static int[] GetConfigInts(string name, string sectionName) 
        { 
                // get the value from the configuration file 
                object nameValueSection = dc.GetConfig((sectionName == null || sectionName.Length == 0) ? Assembly.GetCallingAssembly().GetName().Name : sectionName);
                // Same dual lookup as GetConfigValues. The search logic is repeated here and in
                // the other typed readers, so any change must be made in all four places.
                string[] appValues = dc.AppSettings.GetValues(BuildConfigKey(name, sectionName));

                string[] nameValues = null;
                if (nameValueSection != null)
                {
                        if (nameValueSection is NameValueCollection)
                        {
                                nameValues = ((NameValueCollection)nameValueSection).GetValues(name); 
                        } 
                        else if (nameValueSection is Hashtable)
                        { 
                                if (((Hashtable)nameValueSection)[name] != null)
                                {
                                        nameValues = new string[] {((Hashtable)nameValueSection)[name] as string};
                                }
                        } 
                }
 
                // Null is returned only when both sources miss. An empty array is never returned
                // unless a source yields a zero-length array.
                if (appValues == null && nameValues == null) 
                {
                        return null; 
                }

                // Each side adds 0 to the length when it is null. Example: 2 section values and 1
                // general value give an array of 3.
                int[] value = new int[(nameValues == null ? 0 : nameValues.Length) + (appValues == null ? 0 : appValues.Length)];
                int index = 0; 
 
                // Section values fill the low indexes, matching the order used by GetConfigValues.
                if (nameValues != null)
                {
                        foreach (string s in nameValues)
                        { 
                                // XmlConvert.ToInt32 uses XML Schema rules with no culture, so
                                // "1,000" or a value with a currency sign throws FormatException.
                                // A null entry (from a non-string Hashtable value) throws
                                // ArgumentNullException.
                                value[index++] = XmlConvert.ToInt32(s);
                        }
                }

                // Conversion stops at the first bad entry. The exception then escapes, and no
                // partial array is returned.
                if (appValues != null)
                {
                        foreach (string s in appValues)
                        { 
                                // Values above Int32.MaxValue throw OverflowException.
                                value[index++] = XmlConvert.ToInt32(s);
                        } 
                }
 
                return value;
        } 

        /// <summary>
        /// Gets a list of values using the name passed in as an array of ints.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static int[] GetConfigInts(string name)
        { 
                return GetConfigInts(name, null); 
        }


        /// <summary>
        /// Gets a list of values using the name passed in as an array of bools.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static bool[] GetConfigBools(string name, string sectionName) 
        { 
                // get the value from the configuration file 
                object nameValueSection = dc.GetConfig((sectionName == null || sectionName.Length == 0) ? Assembly.GetCallingAssembly().GetName().Name : sectionName);
                // Same dual lookup as GetConfigValues, converted to bools below.
                string[] appValues = dc.AppSettings.GetValues(BuildConfigKey(name, sectionName));

                string[] nameValues = null;
                if (nameValueSection != null)
                {
                        if (nameValueSection is NameValueCollection)
                        {
                                nameValues = ((NameValueCollection)nameValueSection).GetValues(name); 
                        } 
                        else if (nameValueSection is Hashtable)
                        { 
                                if (((Hashtable)nameValueSection)[name] != null)
                                {
                                        nameValues = new string[] {((Hashtable)nameValueSection)[name] as string};
                                }
                        } 
                }
 
                // Null means that neither source has the key.
                if (appValues == null && nameValues == null) 
                {
                        return null; 
                }

                // The array length is the sum of both sources, and a null source counts as 0.
                bool[] value = new bool[(nameValues == null ? 0 : nameValues.Length) + (appValues == null ? 0 : appValues.Length)];
                int index = 0; 
 
                if (nameValues != null)
                {
                        foreach (string s in nameValues)
                        { 
                                // XmlConvert.ToBoolean accepts only "true", "false", "1" and "0"
                                // (surrounding whitespace is allowed). Any other spelling, such as
                                // "yes" or "True", throws FormatException.
                                value[index++] = XmlConvert.ToBoolean(s);
                        }
                }

                if (appValues != null)
                {
                        foreach (string s in appValues)
                        { 
                                // The same strict XML boolean rules apply to the general-settings
                                // values.
                                value[index++] = XmlConvert.ToBoolean(s);
                        } 
                }
 
                return value;
        } 

        /// <summary>
        /// Gets a list of values using the name passed in as an array of bools.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static bool[] GetConfigBools(string name)
        { 
                return GetConfigBools(name, null); 
        }


        /// <summary>
        /// Gets a list of values using the name passed in as an array of decimals.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static decimal[] GetConfigDecimals(string name, string sectionName) 
        { 
                // get the value from the configuration file 
                object nameValueSection = dc.GetConfig((sectionName == null || sectionName.Length == 0) ? Assembly.GetCallingAssembly().GetName().Name : sectionName);
                // Same dual lookup as GetConfigValues, converted to decimals below.
                string[] appValues = dc.AppSettings.GetValues(BuildConfigKey(name, sectionName));

                string[] nameValues = null;
                if (nameValueSection != null)
                {
                        if (nameValueSection is NameValueCollection)
                        {
                                nameValues = ((NameValueCollection)nameValueSection).GetValues(name); 
                        } 
                        else if (nameValueSection is Hashtable)
                        { 
                                if (((Hashtable)nameValueSection)[name] != null)
                                {
                                        nameValues = new string[] {((Hashtable)nameValueSection)[name] as string};
                                }
                        } 
                }
 
                // Null means that neither source has the key.
                if (appValues == null && nameValues == null) 
                {
                        return null; 
                }

                // The array length is the sum of both sources, and a null source counts as 0.
                decimal[] value = new decimal[(nameValues == null ? 0 : nameValues.Length) + (appValues == null ? 0 : appValues.Length)];
                int index = 0; 
 
                if (nameValues != null)
                {
                        foreach (string s in nameValues)
                        { 
                                // XmlConvert.ToDecimal always uses '.' as the decimal point and
                                // allows no thousands separators or exponent. For example, "1.5"
                                // parses on every culture, while "1,5" throws.
                                value[index++] = XmlConvert.ToDecimal(s);
                        }
                }

                if (appValues != null)
                {
                        foreach (string s in appValues)
                        { 
                                // The same invariant decimal rules apply to the general-settings
                                // values.
                                value[index++] = XmlConvert.ToDecimal(s);
                        } 
                }
 
                return value;
        } 

        /// <summary>
        /// Gets a list of values using the name passed in as an array of decimals.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A list of values using the name passed in. Null if no
        /// no value matching the name is found in the file.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static decimal[] GetConfigDecimals(string name)
        { 
                return GetConfigDecimals(name, null); 
        }


        /// <summary>
        /// Gets a value using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/>
        public static string GetConfigValue(string name, string defaultValue, string sectionName) 
        { 
                // This may merge values from both sources. Only the first one is used below.
                string[] values = GetConfigValues(name, sectionName);
                // The default is returned only when the key is missing everywhere. An empty string
                // in the file is still returned as found.
                if (values == null) 
                {
                        return defaultValue;
                }

                // Element 0 comes from the section if the key is there, otherwise from the general
                // settings.
                return values[0];
        } 
 
        /// <summary>
        /// Gets a value using the name passed in. 
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param>
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static string GetConfigString(string name, string defaultValue)
        { 
                // The method name differs from the three-argument overload, but it returns the
                // same first value.
                return GetConfigValue(name, defaultValue, null); 
        }

        /// <summary>
        /// Gets a value using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/>
        public static int GetConfigInt(string name, int defaultValue, string sectionName) 
        { 
                // The whole list is read as strings and only the first entry is converted, so bad
                // later entries do not raise an error here.
                string[] values = GetConfigValues(name, sectionName);
                // Only a missing key gives the default. A value that is present but cannot be
                // parsed throws instead.
                if (values == null) 
                {
                        return defaultValue;
                }

                // Parsed with XML Schema integer rules, independent of the current culture.
                return XmlConvert.ToInt32(values[0]);
        } 
 
        /// <summary>
        /// Gets a value using the name passed in. 
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param>
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static int GetConfigInt(string name, int defaultValue)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetConfigInt(name, defaultValue, null); 
        }

        /// <summary>
        /// Gets a value using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/>
        public static bool GetConfigBool(string name, bool defaultValue, string sectionName) 
        { 
                // The whole list is read as strings and only the first entry is converted.
                string[] values = GetConfigValues(name, sectionName);
                // Only a missing key gives the default. A value that is present but cannot be
                // parsed throws instead.
                if (values == null) 
                {
                        return defaultValue;
                }

                // Only "true", "false", "1" and "0" are accepted.
                return XmlConvert.ToBoolean(values[0]);
        } 
 
        /// <summary>
        /// Gets a value using the name passed in. 
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param>
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static bool GetConfigBool(string name, bool defaultValue)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetConfigBool(name, defaultValue, null); 
        }


        /// <summary>
        /// Gets a value using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/>
        public static decimal GetConfigDecimal(string name, decimal defaultValue, string sectionName) 
        { 
                // The whole list is read as strings and only the first entry is converted.
                string[] values = GetConfigValues(name, sectionName);
                // Only a missing key gives the default. A value that is present but cannot be
                // parsed throws instead.
                if (values == null) 
                {
                        return defaultValue;
                }

                // Always parsed with '.' as the decimal point, whatever the current culture.
                return XmlConvert.ToDecimal(values[0]);
        } 
 
        /// <summary>
        /// Gets a value using the name passed in. 
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param>
        /// <param name="defaultValue">Default value of the key whose values to retrieve in case the 
        /// value passed in was not in the file.</param>
        /// <returns>The value using the name passed in.</returns> 
        /// <exception cref="System.FormatException"/> 
        public static decimal GetConfigDecimal(string name, decimal defaultValue)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetConfigDecimal(name, defaultValue, null); 
        }


        /// <summary>
        /// Gets a list of values using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        public static string[] GetRequiredValues(string name, string sectionName) 
        { 
                // Null here means the key is absent from both the section and the general
                // settings.
                string[] values = GetConfigValues(name, sectionName);
                // The message is formatted with the key name and the section name. The section
                // name may be null, which String.Format renders as empty.
                if (values == null) 
                {
                        // ApplicationException is thrown, not a configuration exception, so
                        // callers must catch this type.
                        throw new ApplicationException(String.Format(StringDecoder.DecodeText("ᒬᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓗᓍᒉᓜᓎᓝᓝᓒᓗᓐᒉᒐᓤᒙᓦᒐᒉᓒᓗᒉᒥᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜᒧᒉᓘᓛᒉᓌᓞᓜᓝᓘᓖᒉᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉᓜᓎᓌᓝᓒᓘᓗᒉᒐᓤᒚᓦᒐ"), name, sectionName));
                } 

                // At least one value is present, as long as neither source yielded a zero-length
                // array.
                return values; 
        } 

        /// <summary>
        /// Gets a list of values using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        public static string[] GetRequiredValues(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredValues(name, null); 
        }


        /// <summary>
        /// Gets a list of values using the name passed in as an int array.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/>
        public static int[] GetRequiredInts(string name, string sectionName) 
        { 
                // Conversion errors (FormatException) surface before the missing-key check can
                // run.
                int[] values = GetConfigInts(name, sectionName);
                // Null means that neither source has the key.
                if (values == null) 
                {
                        // The same message text is used for every Required* reader.
                        throw new ApplicationException(String.Format(StringDecoder.DecodeText("ᒬᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓗᓍᒉᓜᓎᓝᓝᓒᓗᓐᒉᒐᓤᒙᓦᒐᒉᓒᓗᒉᒥᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜᒧᒉᓘᓛᒉᓌᓞᓜᓝᓘᓖᒉᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉᓜᓎᓌᓝᓒᓘᓗᒉᒐᓤᒚᓦᒐ"), name, sectionName));
                } 

                return values; 
        } 

        /// <summary>
        /// Gets a list of values using the name passed in as an int array.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/> 
        public static int[] GetRequiredInts(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredInts(name, null); 
        }


        /// <summary>
        /// Gets a list of values using the name passed in as an bool array.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/>
        public static bool[] GetRequiredBools(string name, string sectionName) 
        { 
                // Conversion errors surface before the missing-key check can run.
                bool[] values = GetConfigBools(name, sectionName);
                // Null means that neither source has the key.
                if (values == null) 
                {
                        throw new ApplicationException(String.Format(StringDecoder.DecodeText("ᒬᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓗᓍᒉᓜᓎᓝᓝᓒᓗᓐᒉᒐᓤᒙᓦᒐᒉᓒᓗᒉᒥᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜᒧᒉᓘᓛᒉᓌᓞᓜᓝᓘᓖᒉᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉᓜᓎᓌᓝᓒᓘᓗᒉᒐᓤᒚᓦᒐ"), name, sectionName));
                } 

                return values; 
        } 

        /// <summary>
        /// Gets a list of values using the name passed in as an bool array.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/> 
        public static bool[] GetRequiredBools(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredBools(name, null); 
        }


        /// <summary>
        /// Gets a list of values using the name passed in as an decimal array.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/>
        public static decimal[] GetRequiredDecimals(string name, string sectionName) 
        { 
                // Conversion errors surface before the missing-key check can run.
                decimal[] values = GetConfigDecimals(name, sectionName);
                // Null means that neither source has the key.
                if (values == null) 
                {
                        throw new ApplicationException(String.Format(StringDecoder.DecodeText("ᒬᓘᓞᓕᓍᒉᓗᓘᓝᒉᓏᓒᓗᓍᒉᓜᓎᓝᓝᓒᓗᓐᒉᒐᓤᒙᓦᒐᒉᓒᓗᒉᒥᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜᒧᒉᓘᓛᒉᓌᓞᓜᓝᓘᓖᒉᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉᓜᓎᓌᓝᓒᓘᓗᒉᒐᓤᒚᓦᒐ"), name, sectionName));
                } 

                return values; 
        } 

        /// <summary>
        /// Gets a list of values using the name passed in as an decimal array.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A list of values using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/> 
        public static decimal[] GetRequiredDecimals(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredDecimals(name, null); 
        }


        /// <summary>
        /// Gets a single value using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose valueis to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose value to retrieve is not found.</exception>
        public static string GetRequiredString(string name, string sectionName) 
        { 
                // Throws if the key is missing, so element 0 below is reached only when a value
                // exists.
                string[] values = GetRequiredValues(name, sectionName);

                // The first value wins, and a value in the section takes precedence over one in
                // the general settings.
                return values[0]; 
        }

        /// <summary>
        /// Gets a single value using the name passed in.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        public static string GetRequiredString(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredString(name, null); 
        }


        /// <summary>
        /// Gets a single value using the name passed in as an int.
        /// </summary>
        /// <param name="name">Name of the key whose valueis to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose value to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/>
        public static int GetRequiredInt(string name, string sectionName) 
        { 
                // Every entry is converted, so a bad later value throws even though only the first
                // is returned.
                int[] values = GetRequiredInts(name, sectionName);

                // Element 0 is the first converted value.
                return values[0]; 
        }

        /// <summary>
        /// Gets a single value using the name passed in as an int.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/> 
        public static int GetRequiredInt(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredInt(name, null); 
        }


        /// <summary>
        /// Gets a single value using the name passed in as an bool.
        /// </summary>
        /// <param name="name">Name of the key whose valueis to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose value to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/>
        public static bool GetRequiredBool(string name, string sectionName) 
        { 
                // Every entry is converted, so a bad later value throws even though only the first
                // is returned.
                bool[] values = GetRequiredBools(name, sectionName);

                // Element 0 is the first converted value.
                return values[0]; 
        }

        /// <summary>
        /// Gets a single value using the name passed in as an bool.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/> 
        public static bool GetRequiredBool(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredBool(name, null); 
        }


        /// <summary>
        /// Gets a single value using the name passed in as an decimal.
        /// </summary>
        /// <param name="name">Name of the key whose valueis to retrieve.</param> 
        /// <param name="sectionName">Name of the section to retrieve the key from. 
        /// This parameter can be left null and if so the assembly name is retrieved from the calling assembly. If
        /// the key is not found in the section passed in, the application settings section is searched to see if
        /// it is there.
        /// </param>
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose value to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/>
        public static decimal GetRequiredDecimal(string name, string sectionName) 
        { 
                // Every entry is converted, so a bad later value throws even though only the first
                // is returned.
                decimal[] values = GetRequiredDecimals(name, sectionName);

                // Element 0 is the first converted value.
                return values[0]; 
        }

        /// <summary>
        /// Gets a single value using the name passed in as an decimal.
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>The single value using the name passed in.</returns> 
        /// <exception cref="System.ApplicationException">Thrown when the key whose values to retrieve is not found.</exception>
        /// <exception cref="System.FormatException"/> 
        public static decimal GetRequiredDecimal(string name)
        { 
                // With no section name, the calling assembly's name is used as the section name.
                return GetRequiredDecimal(name, null); 
        }


        // <summary>
        // Formats the value name given the name and the section name.
        // </summary> 
        // <param name="name">Name of the value whose name to format.</param>
        // <param name="sectionName">Name of the section whose name to format.</param> 
        // <returns>A new name based on the values passed in.</returns>
        public static string BuildConfigKey(string name, string sectionName) 
        {
                // Null and empty are treated alike, and both use the calling assembly's name as
                // the prefix.
                if (sectionName == null || sectionName.Length == 0)
                {
                        // GetCallingAssembly reports whoever called BuildConfigKey. When
                        // ConfigReader itself is the caller, that is this assembly.
                        return String.Format(StringDecoder.DecodeText("ᓤᒙᓦᒗᓤᒚᓦ"), Assembly.GetCallingAssembly().GetName().Name, name);
                } 
                else
                { 
                        // Slashes in nested section names become dots, so the prefix is a flat
                        // key. For example, "a/b" becomes "a.b".
                        return String.Format(StringDecoder.DecodeText("ᓤᒙᓦᒗᓤᒚᓦ"), sectionName.Replace('/', '.'), name); 
                }
        } 

}

/// <summary>
/// Edits one section of an XML configuration file on disk. Every read and write reloads the file,
/// and every write saves it at once.
/// </summary>
class XmlConfigSection {

        /// <summary>
        /// Holds the section path. Segments separated by '/' become nested XML elements.
        /// </summary>
        internal string SectionNameStore = null;
        /// <summary>
        /// The handler type written into the section declaration. It defaults to
        /// NameValueSectionHandler, so the section holds add/remove entries.
        /// </summary>
        internal Type HandlerTypeStore = typeof(NameValueSectionHandler);
        /// <summary>
        /// When true, keys are stored in the general application settings with a section prefix,
        /// instead of in a separate section element.
        /// </summary>
        internal bool PrefixEnabledStore = false;
        /// <summary>
        /// When null or empty, the running AppDomain's configuration file is used.
        /// </summary>
        internal string FilePathStore = null;

        /// <summary>
        /// Only the name is set here. The prefix mode, file path and handler type keep their
        /// defaults until changed.
        /// </summary>
        public XmlConfigSection (string name)  
        {
                SectionNameStore = name; 
        }

        public string SectionName { get { return SectionNameStore; } }
        /// <summary>
        /// Protected so that subclasses can declare a different handler before CreateConfigSection
        /// writes it.
        /// </summary>
        protected Type SectionHandlerType { get { return HandlerTypeStore; } set { HandlerTypeStore = value; } }
        public bool UsesAssemblyPrefix { get { return PrefixEnabledStore; } set { PrefixEnabledStore = value; } }
        public string FilePath { get { return FilePathStore; } set { FilePathStore = value; } }

 
        /// <summary> 
        /// Gets a list of values using the name passed in. 
        /// </summary> 
        /// <param name="name">Name of the key whose values to retrieve.</param>
        /// <returns>A list of values using the name passed in. Null if no no value matching 
        /// the name is found in the section.</returns>
        public virtual string[] GetValues(string name)
        { 
                // In prefix mode the key is made into the same flattened form that ConfigReader
                // looks up.
                if (PrefixEnabledStore)
                {
                        name = ConfigReader.BuildConfigKey(name, SectionNameStore); 
                }
 
                // get the value from the configuration file 
                XmlNode currNode = OpenConfigNode();
                // Collects matches in document order, so duplicate keys come back in file order.
                ArrayList nodeValues = new ArrayList(); 

                // The key is inserted directly into an XPath expression, so a key containing a
                // quote character breaks the query.
                foreach (XmlNode node in currNode.SelectNodes(String.Format(CultureInfo.InvariantCulture,
                        StringDecoder.DecodeText("ᓊᓍᓍᓄᒉᒩᓔᓎᓢᒉᒦᒉᒐᓤᒙᓦᒐᓆ"), name)))
                {
                        // Elements without the value attribute are skipped and never produce a
                        // null entry.
                        if (node.Attributes[StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ")] != null) 
                        {
                                nodeValues.Add(node.Attributes[StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ")].InnerText); 
                        } 
                }
 
                // Always returns an array, which is empty when nothing matches. Unlike
                // ConfigReader, this method never returns null.
                return nodeValues.ToArray(typeof(string)) as string[];
        }


        /// <summary> 
        /// Gets a single value using the name passed in. 
        /// </summary>
        /// <param name="name">Name of the key whose values to retrieve.</param> 
        /// <returns>A single value using the name passed in. Null if none is found.</returns>
        public virtual string GetValue(string name)
        {
                // Goes to disk through GetValues on every call.
                string[] values = GetValues(name);
                // The Length check is needed because GetValues returns an empty array, not null,
                // on a miss.
                if (values != null && values.Length > 0) 
                {
                        return values[0]; 
                } 

                return null; 
        }


        /// <summary> 
        /// Sets a list of values in the file.
        /// </summary> 
        /// <param name="name">Name of the key whose values to set.</param>
        /// <param name="values">Values of those keys to set in the file.</param> 
        public virtual void SetValues(string name, string[] values)
        {
                // Order matters: every existing entry for the key is removed before the new values
                // are added, so the file never keeps old values. Each step saves the file
                // separately, so the file is saved at least twice.
                RemoveValue(name);
                AddValues(name, values); 
        }
 

        /// <summary> 
        /// Sets a single value in the file.
        /// </summary>
        /// <param name="name">Name of the key whose value to set.</param>
        /// <param name="value">Value of that key to set in the file.</param> 
        public virtual void SetValue(string name, string value)
        { 
                // A null value deletes the key instead of writing an empty attribute.
                if (value == null) 
                {
                        RemoveValue(name); 
                        return;
                }

                // The key is built the same way as in GetValues, so a value written here can be
                // read back.
                string fullName = PrefixEnabledStore ? ConfigReader.BuildConfigKey(name, SectionNameStore) : name;
                XmlNode currNode = OpenConfigNode(); 
                // Only the first matching entry is updated. Any later duplicates are left as they
                // are.
                XmlNode node = currNode.SelectSingleNode(String.Format(StringDecoder.DecodeText("ᓊᓍᓍᓄᒉᒩᓔᓎᓢᒉᒦᒉᒐᓤᒙᓦᒐᒉᓆ"), fullName)); 
                XmlAttribute attrib = null;
                // If no entry exists yet, a new one is created with the key attribute and appended
                // to the end of the section.
                if (node == null) 
                {
                        node = currNode.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᓊᓍᓍ"));

                        attrib = currNode.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓔᓎᓢ")); 
                        attrib.Value = fullName;
                        node.Attributes.Append(attrib); 
                        currNode.AppendChild(node); 
                }
                // An existing entry may lack the value attribute, so the attribute is created if
                // needed.
                attrib = node.Attributes[StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ")]; 
                if (attrib == null)
                {
                        attrib = currNode.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ"));
                        node.Attributes.Append(attrib); 
                }
                attrib.Value = value; 
                // The whole document is written back, including any section declaration
                // OpenConfigNode created.
                currNode.OwnerDocument.Save(FilePath == null || FilePath.Length == 0 ? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile : FilePath);
        }


        /// <summary> 
        /// Sets the value in the file.
        /// </summary> 
        /// <param name="name">Name of the key whose value to set.</param>
        /// <param name="value">Value of that key to set in the file.</param>
        public virtual void AddValue(string name, string value)
        {
                // A null value is silently ignored, so nothing is written or saved.
                if (value == null) 
                {
                        return; 
                } 

                // Unlike SetValue, there is no search for an existing entry, so repeated calls add
                // duplicate keys.
                string fullName = PrefixEnabledStore ? ConfigReader.BuildConfigKey(name, SectionNameStore) : name;
                XmlNode parentNode = OpenConfigNode(); 
                XmlNode node = parentNode.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᓊᓍᓍ"));
                XmlAttribute attrib = null;

                attrib = parentNode.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓔᓎᓢ")); 
                attrib.Value = fullName;
                node.Attributes.Append(attrib); 
                // The new element is attached before its value attribute is set. It is still saved
                // complete, because saving happens last.
                parentNode.AppendChild(node); 

                attrib = parentNode.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓟᓊᓕᓞᓎ")); 
                attrib.Value = value;
                node.Attributes.Append(attrib);

                // Every call reloads and saves the whole file on its own.
                parentNode.OwnerDocument.Save(FilePath == null || FilePath.Length == 0 ? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile : FilePath);
        } 
 
        /// <summary>
        /// Sets a list of values in the file. 
        /// </summary>
        /// <param name="name">Name of the key whose values to set.</param>
        /// <param name="values">Values of those keys to set in the file.</param>
        public virtual void AddValues(string name, string[] values) 
        {
                // A null array does nothing. An empty array adds nothing and saves nothing.
                if (values == null) 
                { 
                        return;
                } 

                // Each value reloads and saves the file, so n values cost n full round trips. Null
                // entries are skipped by AddValue.
                foreach (string s in values)
                {
                        AddValue(name, s); 
                }
        } 
 
        /// <summary>
        /// Removes a list of values in the file per name. 
        /// </summary>
        /// <param name="name">Name of the key whose values to remove.</param>
        public virtual void RemoveValue(string name)
        { 
                // The key is built the same way as in GetValues, so the same entries are matched.
                string fullName = PrefixEnabledStore ? ConfigReader.BuildConfigKey(name, SectionNameStore) : name;
                XmlNode currNode = OpenConfigNode();
 
                // The matches are copied into a separate list first, so removing children while
                // looping does not skip any of them.
                ArrayList matches = new ArrayList();
                foreach (XmlNode node in currNode.SelectNodes(String.Format(StringDecoder.DecodeText("ᓊᓍᓍᓄᒉᒩᓔᓎᓢᒉᒦᒉᒐᓤᒙᓦᒐᒉᓆ"), fullName)))
                { 
                        matches.Add(node); 
                }
                foreach (XmlNode node in matches)
                { 
                        currNode.RemoveChild(node); 
                }
 
                // The file is saved even when nothing matched. This may still change it, because
                // OpenConfigNode can add the section declaration.
                currNode.OwnerDocument.Save(FilePath == null || FilePath.Length == 0 ? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile : FilePath);
        }

 
        // <summary>
        // Adds a remove key to the file. 
        // </summary> 
        // <param name="name">Name of the key to add the remove to.</param>
        public virtual void AddRemoveKey(string name) 
        {
                // Writes a remove entry, which tells a NameValueSectionHandler to drop an
                // inherited key when it reads the section.
                string fullName = PrefixEnabledStore ? ConfigReader.BuildConfigKey(name, SectionNameStore) : name;
                XmlNode parentNode = OpenConfigNode();
                XmlNode node = parentNode.SelectSingleNode(String.Format(StringDecoder.DecodeText("ᓛᓎᓖᓘᓟᓎᓄᒉᒩᓔᓎᓢᒉᒦᒉᒐᓤᒙᓦᒐᒉᓆ"), fullName));
                XmlAttribute attrib = null; 
 
                // If a remove entry already exists for the key, the method returns without saving,
                // so repeated calls do not duplicate it.
                if (node != null)
                { 
                        return;
                }

                node = parentNode.OwnerDocument.CreateElement(StringDecoder.DecodeText("ᓛᓎᓖᓘᓟᓎ"));
 
                attrib = parentNode.OwnerDocument.CreateAttribute(StringDecoder.DecodeText("ᓔᓎᓢ")); 
                attrib.Value = fullName; 
                node.Attributes.Append(attrib);
                // Inserted as the first child, so the removal is read before any add entries for
                // the same key.
                parentNode.InsertBefore(node, parentNode.FirstChild); 

                parentNode.OwnerDocument.Save(FilePath == null || FilePath.Length == 0 ? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile : FilePath);
        }

        // <summary> 
        // Gets the node of the section.
        // </summary> 
        protected XmlNode OpenConfigNode() 
        { 
                // Each call builds a new document, so no state is kept between operations.
                XmlDocument doc = new XmlDocument();
                // A null resolver stops DTDs and external entities in the file from being fetched.
                doc.XmlResolver = null;

                // get the value from the configuration file 
                string file = FilePath == null || FilePath.Length == 0 ? AppDomain.CurrentDomain.SetupInformation.ConfigurationFile : FilePath;
                // A missing file is not an error. The document starts empty, and the section tree
                // is built from scratch.
                if (File.Exists(file)) 
                {
                        doc.Load(file);
                }

                // The declaration must exist before the section is found, and both steps create
                // any elements that are missing.
                CreateConfigSection(doc);
                // The returned node belongs to the new document, and callers save through its
                // OwnerDocument.
                return this.FindSectionNode(doc); 
        }
 

        // <summary>
        // Returns the section node to protected read and write and create nodes to.
        // </summary>
        // <param name="doc">The XML document to return the root section node from.</param> 
        // <returns>The XmlNode section created.</returns>
        protected XmlNode FindSectionNode(XmlDocument doc) 
        { 
                // Walks to the element that holds this section's entries, creating any missing
                // elements along the way.
                XmlNode node = null;
                XmlNode currNode = null; 
                // In prefix mode this split is not used.
                string[] sections = this.SectionName.Split('/');

                // This assumes CreateConfigSection has already made the root element. Otherwise
                // currNode would be null here.
                currNode = doc.SelectSingleNode(StringDecoder.DecodeText("ᒘᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗ"));
                // In prefix mode all entries go into the general settings element, which is placed
                // first so that it comes before other sections.
                if (PrefixEnabledStore) 
                {
                        node = currNode.SelectSingleNode(StringDecoder.DecodeText("ᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜ")); 
                        if (node == null) 
                        {
                                node = doc.CreateElement(StringDecoder.DecodeText("ᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜ")); 
                                currNode.InsertBefore(node, currNode.FirstChild);
                        }

                        return node;
                } 

                // Each path segment becomes a child element. For example, "a/b" gives a root, then
                // an element a, then an element b.
                foreach (string val in sections)
                { 
                        // The segment is used as an XPath step, so it must be a valid XML name.
                        node = currNode.SelectSingleNode(val);
                        if (node == null)
                        {
                                node = doc.CreateElement(val);
                                currNode.AppendChild(node);
                        }
                        currNode = node;
                } 
 
                return currNode;
        } 


        // <summary>
        // Creates the XML configuration file definition for this section handler.
        // </summary> 
        // <param name="doc">The .NET XML Document to create the config section in.</param>
        protected virtual void CreateConfigSection(XmlDocument doc) 
        { 
                // Writes the declaration that lets the configuration system load this section,
                // plus the elements it needs.
                XmlNode node = null;
                XmlNode currNode = null; 
                XmlAttribute attrib = null;
                string sectionName = this.SectionName;

                // get the node that initially must be set for the handler 
                node = doc.SelectSingleNode(StringDecoder.DecodeText("ᒘᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗ"));
                // An empty or new document gets a root element appended.
                if (node == null) 
                { 
                        node = doc.CreateElement(StringDecoder.DecodeText("ᓌᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗ"));
                        doc.AppendChild(node); 
                }

                // In prefix mode no declaration is needed, because the general settings are built
                // in. Only that element is made sure to exist.
                if (PrefixEnabledStore)
                { 
                        currNode = node.SelectSingleNode(StringDecoder.DecodeText("ᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜ"));
                        if (currNode == null) 
                        { 
                                currNode = doc.CreateElement(StringDecoder.DecodeText("ᓊᓙᓙᒼᓎᓝᓝᓒᓗᓐᓜ"));
                                // Inserted first so that it comes before any sections.
                                node.InsertBefore(currNode, node.FirstChild); 
                        }
                        return;
                }
 
                // The declarations element is placed as the first child, since the configuration
                // system expects declarations before the sections they describe.
                currNode = node.SelectSingleNode(StringDecoder.DecodeText("ᓌᓘᓗᓏᓒᓐᒼᓎᓌᓝᓒᓘᓗᓜ"));
                if (currNode == null) 
                { 
                        currNode = doc.CreateElement(StringDecoder.DecodeText("ᓌᓘᓗᓏᓒᓐᒼᓎᓌᓝᓒᓘᓗᓜ"));
                        node.InsertBefore(currNode, node.FirstChild); 
                }

                // we do not have a section handler for this node, itterate into the section node and add this section as the last node.
                if (this.SectionName.IndexOf('/') > -1) 
                {
                        string[] subSections = this.SectionName.Split('/'); 
 
                        // The loop stops one short of the last segment, which becomes the section
                        // itself. For example, "a/b/c" gives groups a and b and a section c.
                        for (int itter = 0; itter < subSections.Length - 1; itter++)
                        { 
                                string s = subSections[itter];
                                // An existing group with the same name is reused, so repeated
                                // calls do not nest duplicates.
                                node = currNode.SelectSingleNode(String.Format(
                                        StringDecoder.DecodeText("ᓜᓎᓌᓝᓒᓘᓗᒰᓛᓘᓞᓙᓄᒉᒩᓗᓊᓖᓎᒉᒦᒉᒐᓤᒙᓦᒐᒉᓆ"), s));
                                if (node == null)
                                {
                                        node = doc.CreateElement(StringDecoder.DecodeText("ᓜᓎᓌᓝᓒᓘᓗᒰᓛᓘᓞᓙ")); 

                                        attrib = doc.CreateAttribute(StringDecoder.DecodeText("ᓗᓊᓖᓎ")); 
                                        attrib.Value = s; 
                                        node.Attributes.Append(attrib);
                                        currNode.AppendChild(node); 
                                }
                                currNode = node;
                        }

                        // Only the last segment is used as the name of the section declaration.
                        sectionName = subSections[subSections.Length - 1];
                } 
 
                // An existing declaration is left untouched, even if its handler type differs from
                // SectionHandlerType.
                node = currNode.SelectSingleNode(String.Format(
                        StringDecoder.DecodeText("ᓜᓎᓌᓝᓒᓘᓗᓄᒉᒩᓗᓊᓖᓎᒉᒦᒉᒐᓤᒙᓦᒐᒉᓆ"), sectionName)); 
                if (node == null)
                {
                        node = doc.CreateElement(StringDecoder.DecodeText("ᓜᓎᓌᓝᓒᓘᓗ"));

                        attrib = doc.CreateAttribute(StringDecoder.DecodeText("ᓗᓊᓖᓎ")); 
                        attrib.Value = sectionName;
                        node.Attributes.Append(attrib); 
 
                        attrib = doc.CreateAttribute(StringDecoder.DecodeText("ᓝᓢᓙᓎ"));
                        Type type = this.SectionHandlerType; 
                        // Written as the type's full name, a separator, and the assembly's full
                        // name, so the configuration system can load the handler from its exact
                        // assembly.
                        attrib.Value = String.Format(StringDecoder.DecodeText("ᓤᒙᓦᒕᓤᒚᓦ"), type.FullName, type.Assembly.FullName);
                        node.Attributes.Append(attrib);

                        // The new declaration is appended after any existing declarations in the
                        // same group.
                        currNode.AppendChild(node); 
                }
        } 

} 
