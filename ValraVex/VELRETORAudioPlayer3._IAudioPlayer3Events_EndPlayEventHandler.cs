/*
 * Handler type for the parameterless EndPlay notification, hidden from COM.
 */
namespace ValraVex
{
    using System.Runtime.InteropServices;
    
    
    [ComVisible(false)]
    public delegate void _IAudioPlayer3Events_EndPlayEventHandler();
}
