/*
 * Declares a parameterless, void callback delegate that is hidden from COM.
 */
using System.Runtime.InteropServices;

[ComVisible(false)]
internal delegate void NotifyHandler();
