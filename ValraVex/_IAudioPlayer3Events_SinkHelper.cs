/*
 * Receives _IAudioPlayer3Events calls and forwards each one to a single stored delegate of the
 * matching type. The delegate fields are public and start null. A notification that arrives while
 * its field is null is ignored, so a call made before any handler is set has no effect.
 */
namespace ValraVex
{
    using System;
    using System.Runtime.InteropServices;
    
    
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IAudioPlayer3Events_SinkHelper : ValraVex._IAudioPlayer3Events
    {
        
        public ValraVex._IAudioPlayer3Events_EndPlayEventHandler m_EndPlayDelegate;
        
        public ValraVex._IAudioPlayer3Events_RequestOnLoadArrayEventHandler m_RequestOnLoadArrayDelegate;
        
        public ValraVex._IAudioPlayer3Events_TimerEventHandler m_TimerDelegate;
        
        public ValraVex._IAudioPlayer3Events_EndArrayPlayEventHandler m_EndArrayPlayDelegate;
        
        /// <summary>
        /// Set to 0 by the constructor and neither read nor changed elsewhere in this class.
        /// </summary>
        public int m_dwCookie;
        
        public void EndPlay()
        {
            // The null check lets a notification with no handler return quietly instead of
            // throwing NullReferenceException.
            if ((this.m_EndPlayDelegate != null))
            {
                this.m_EndPlayDelegate();
            }
        }
        
        public void RequestOnLoadArray()
        {
            if ((this.m_RequestOnLoadArrayDelegate != null))
            {
                this.m_RequestOnLoadArrayDelegate();
            }
        }
        
        public void Timer(object a, ref System.Array b)
        {
            if ((this.m_TimerDelegate != null))
            {
                // Passing b by reference means a handler that replaces LevelArray hands the new
                // array back through this method's own ref parameter.
                this.m_TimerDelegate(a, ref b);
            }
        }
        
        public void EndArrayPlay()
        {
            if ((this.m_EndArrayPlayDelegate != null))
            {
                this.m_EndArrayPlayDelegate();
            }
        }
        
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create a sink.
        /// </summary>
        internal _IAudioPlayer3Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_EndPlayDelegate = null;
            this.m_RequestOnLoadArrayDelegate = null;
            this.m_TimerDelegate = null;
            this.m_EndArrayPlayDelegate = null;
        }
    }
}
