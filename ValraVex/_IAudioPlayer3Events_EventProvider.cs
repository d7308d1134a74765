namespace ValraVex
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    /// <summary>
    /// Attaches handlers to the component's connection point: each handler gets its own sink and
    /// its own cookie, and removing a handler unadvises the first sink that holds it.
    /// </summary>
    internal sealed class _IAudioPlayer3Events_EventProvider : _IAudioPlayer3Events_Event, IDisposable
    {
        
        private IConnectionPointContainer m_ConnectionPointContainer;
        
        private IConnectionPoint m_ConnectionPoint;
        
        private ArrayList m_aEventSinkHelpers;
        
        public _IAudioPlayer3Events_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }
        
        private void Advise(_IAudioPlayer3Events_SinkHelper sink)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    Guid eventsGuid = typeof(_IAudioPlayer3Events).GUID;
                    this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out this.m_ConnectionPoint);
                    this.m_aEventSinkHelpers = new ArrayList();
                }
                this.m_ConnectionPoint.Advise(sink, out sink.m_dwCookie);
                this.m_aEventSinkHelpers.Add(sink);
            }
        }
        
        private void Unadvise(Predicate<_IAudioPlayer3Events_SinkHelper> holdsHandler)
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    return;
                }
                foreach (_IAudioPlayer3Events_SinkHelper sink in this.m_aEventSinkHelpers)
                {
                    if (holdsHandler(sink))
                    {
                        this.m_aEventSinkHelpers.Remove(sink);
                        this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                        break;
                    }
                }
                if ((this.m_aEventSinkHelpers.Count == 0))
                {
                    this.Dispose();
                }
            }
        }
        
        public event _IAudioPlayer3Events_EndArrayPlayEventHandler EndArrayPlay
        {
            add { _IAudioPlayer3Events_SinkHelper sink = new _IAudioPlayer3Events_SinkHelper(); sink.m_EndArrayPlayDelegate = value; this.Advise(sink); }
            remove { this.Unadvise(sink => value.Equals(sink.m_EndArrayPlayDelegate)); }
        }
        
        public event _IAudioPlayer3Events_TimerEventHandler Timer
        {
            add { _IAudioPlayer3Events_SinkHelper sink = new _IAudioPlayer3Events_SinkHelper(); sink.m_TimerDelegate = value; this.Advise(sink); }
            remove { this.Unadvise(sink => value.Equals(sink.m_TimerDelegate)); }
        }
        
        public event _IAudioPlayer3Events_RequestOnLoadArrayEventHandler RequestOnLoadArray
        {
            add { _IAudioPlayer3Events_SinkHelper sink = new _IAudioPlayer3Events_SinkHelper(); sink.m_RequestOnLoadArrayDelegate = value; this.Advise(sink); }
            remove { this.Unadvise(sink => value.Equals(sink.m_RequestOnLoadArrayDelegate)); }
        }
        
        public event _IAudioPlayer3Events_EndPlayEventHandler EndPlay
        {
            add { _IAudioPlayer3Events_SinkHelper sink = new _IAudioPlayer3Events_SinkHelper(); sink.m_EndPlayDelegate = value; this.Advise(sink); }
            remove { this.Unadvise(sink => value.Equals(sink.m_EndPlayDelegate)); }
        }
        
        /// <summary>
        /// Unadvises every sink still attached and releases the connection point; the next add
        /// looks it up again.
        /// </summary>
        public void Dispose()
        {
            lock (this)
            {
                if ((this.m_ConnectionPoint == null))
                {
                    return;
                }
                foreach (_IAudioPlayer3Events_SinkHelper sink in this.m_aEventSinkHelpers)
                {
                    this.m_ConnectionPoint.Unadvise(sink.m_dwCookie);
                }
                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                this.m_aEventSinkHelpers = null;
            }
        }
    }
}
