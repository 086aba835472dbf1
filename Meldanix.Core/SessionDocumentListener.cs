using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents a listener that just listens to Document events.
    /// This is meant to be subclassed.
    /// </summary>
    /// <example>
    /// Here is a typical usage of a SessionDocumentChangeListener:
    /// 
    /// <code>
    /// class MyDocumentChangeListener : SessionDocumentChangeListener
    /// {
    ///     public MyDocumentChangeListener(Session session, IEnumerable&lt;long&gt; docIdsToWatch)
    ///          : base(session, docIdsToWatch) { }
    /// }
    /// </code>
    /// </example>
    /// <seealso cref="SessionPollingDocumentChangeListener"/>
    public class SessionDocumentChangeListener : IDisposable
    {
		protected readonly Session _session;
        /// <summary>
        /// The watch set is copied when the listener is built and is not updated afterwards.
        /// </summary>
        private readonly HashSet<long> _docIdsToWatch;
        private bool _isDisposed;
        /// <summary>
        /// Protected so subclasses can read or clear the modified IDs; an ID is added at most once
        /// however many events arrive.
        /// </summary>
        protected readonly HashSet<long> _documentIdsModified = new HashSet<long>();

        /// <summary>
        /// Initializes a new instance of <see cref="SessionDocumentChangeListener" />.
        /// </summary>
        /// <param name="session">The server session under which events will be monitored.</param>
        /// <param name="docIdsToWatch">The document IDs that should be watched for changes.</param>
        public SessionDocumentChangeListener( Session session, IEnumerable<long> docIdsToWatch )
		{
            _session = session;
            _docIdsToWatch = new HashSet<long>( docIdsToWatch );

			// Registering in the constructor means events can arrive before a subclass constructor
			// has finished.
			EventManager.AddEventHandler( _session, new DocumentEventHandler( OnDocumentEvent ) );
		}

        /// <summary>
        /// Watches nothing by default; a subclass must override OnDocumentEventImpl to react to
        /// anything.
        /// </summary>
        protected SessionDocumentChangeListener( Session session )
            :this(session, Enumerable.Empty<long>())
        {
        }

        private void OnDocumentEvent( Session session, Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties )
        {
            OnDocumentEventImpl( document, eventType, flags, properties );
        }

        /// <summary>
        /// Called on any document event. If the document ID is contained in <see cref="DocIds" />, then the ID in <see cref="DocIdsModified" /> will be set.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="eventType"></param>
        /// <param name="flags"></param>
        /// <param name="properties"></param>
        protected virtual void OnDocumentEventImpl( Document document, EventManager.DocumentEventType eventType, EventManager.DocumentEventFlags flags, EventManager.DocumentEventProperties properties )
        {
            // Every document event type counts as a modification.
            if(_docIdsToWatch.Contains(document.ID))
            {
                _documentIdsModified.Add( document.ID );
            }
        }

        /// <summary>
        /// Gets the document IDs this instance is listening to change on.
        /// </summary>
        public HashSet<long> DocIds
        {
            get { return _docIdsToWatch; }
        }

        /// <summary>
        /// Gets the document IDs that were modified and are not yet disposed.
        /// </summary>
        public HashSet<long> DocIdsModified
        {
            get { return _documentIdsModified; }
        }

        /// <summary>
        /// Gets the session managing this document event listener
        /// </summary>
        public Session Session
        {
            get { return _session; }
        }


        #region IDisposable methods
        /// <summary>
        /// Cleans up any resources being used, including removing this class from event tracking.
        /// </summary>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Allows sub classes to cleanup any additional resources they may have.
        /// </summary>
        /// <param name="disposing">Indicates if the object is being disposed of.</param>
        protected virtual void Dispose( bool disposing )
        {
            if ( !_isDisposed )
            {
                if ( disposing )
                {
                    // A new delegate over the same method and target compares equal, so removal
                    // finds the one registered in the constructor.
                    EventManager.RemoveEventHandler( _session, new DocumentEventHandler( OnDocumentEvent ) );
                    _isDisposed = true;
                }
                // A finalizer-driven call, with disposing false, only sets the flag and leaves the
                // handler registered.
                _isDisposed = true;
            }
        }
        #endregion
    }
}
