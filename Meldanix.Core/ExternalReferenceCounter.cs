/*
 * Keeps per-session reference counts for COM objects reached through OBAPILib, and for the
 * connection and query handles opened on them, so that each one is torn down when its last user
 * lets go. The counts are nested in three levels: one ObjectEntry per document type group owns
 * ConnectionEntry items keyed by connection handle, and each of those owns QueryEntry items keyed
 * by query handle. The first reference to a child also adds one reference to its parent. When a
 * child's count drops to zero, the child is removed and disposed (ending the query, disconnecting,
 * or releasing the COM object), and the parent is released once. Every public path enters through
 * the outer _syncLock.
 */
using System;
using System.Collections.Generic;
using OBAPILib;
using Meldanix;
using Meldanix.Data.Legacy;
namespace Meldanix.Core
{
    /// <summary>
    /// One instance lives in each session's cache. It is built by GetExternalReferenceCounter and
    /// disposed together with its remaining object entries.
    /// </summary>
    internal class ExternalReferenceCounter : IDisposable
    {
        bool _isDisposed = false;

        /// <summary>
        /// Returns null, after logging, when the session has no cache or the cache access throws.
        /// </summary>
        internal static ExternalReferenceCounter GetExternalReferenceCounter(Meldanix.Core.Session session)
        {
            object cacheObject = null;
            try
            {
                ServerCache cache = session.Cache;
                if (cache != null)
                {
                    // The factory runs only if no item is stored under this key, so every later
                    // call on the same session gets the same counter for the session's data
                    // source.
                    cache.TryAddItem(
                        CacheKey.RemoteConnectionCache, () => new ExternalReferenceCounter(session.DataSourceName), out cacheObject);
                }
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(-1, "Exception caught while accessing session cache.");
                Meldanix.Logging.ErrorViewerWriter.Write(ex);
            }
            // The `as` cast gives null if the item stored under this key is of another type, so
            // callers must check for null.
            return cacheObject as ExternalReferenceCounter;
        }
        /// <summary>
        /// P/Invoke declarations for the two ole32 calls that coCreateInstance uses to turn a
        /// ProgID into a live COM object. Both return a raw HRESULT as uint.
        /// </summary>
        private class Ole32Methods
        {
            [global::System.Runtime.InteropServices.DllImport("ole32.Dll")]
            internal static extern uint CoCreateInstance(
                [global::System.Runtime.InteropServices.InAttribute()] 
            ref Guid clsid,
                [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            object inner,
                [global::System.Runtime.InteropServices.InAttribute()] 
            uint context,
                [global::System.Runtime.InteropServices.InAttribute()]
            ref Guid uuid,
                [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IUnknown), global::System.Runtime.InteropServices.OutAttribute()]
            out object rReturnedComObject
            );

            [global::System.Runtime.InteropServices.DllImport("ole32.Dll")]
            internal static extern uint CLSIDFromProgID(
                [global::System.Runtime.InteropServices.InAttribute()]
            [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.LPWStr)]
            string progId,
                [global::System.Runtime.InteropServices.OutAttribute()]
            out Guid clsid);
        }


        #region QueryEntry
        /// <summary>
        /// Tracks how many holders share one query handle on a connection. When it is disposed or
        /// finalized, it ends the query through the API object.
        /// </summary>
        private sealed class QueryEntry: IDisposable
        {
            private OBAPILib.IOBAPI _apiObject;
            /// <summary>
            /// Changed only under _syncLock. The owning ConnectionEntry disposes the entry once
            /// this count returns to zero.
            /// </summary>
            private uint _refCount = 0;
            private bool _isDisposed = false;

            ~QueryEntry()
            {
                Dispose(false);
            }

            /// <summary>
            /// Dictionary key that compares on the query handle alone. The same handle number under
            /// two different connections gives two separate entries, because each connection keeps
            /// its own dictionary.
            /// </summary>
            internal struct Key : IEquatable<Key>
            {
                public bool Equals(Key other)
                {
                    return other.queryHandle == queryHandle;
                }

                public int queryHandle;
            }

            int _queryHandle = -1;
            private object _syncLock = new object();
            internal QueryEntry(OBAPILib.IOBAPI apiObject, int queryHandle)
            {
                _apiObject = apiObject;
                _queryHandle = queryHandle;
            }

            internal uint AddReference()
            {
                uint retCount = 0;
                lock (_syncLock)
                {
                    retCount = ++_refCount;
                }
                return retCount;
            }

            internal uint ReleaseReference()
            {
                uint retCount = 0;
                lock (_syncLock)
                {
                    retCount = --_refCount;
                }
                return retCount;
            }

            /// <summary>
            /// Errors from mzEndQuery are swallowed so that disposal and finalization can always
            /// finish. Setting the handle to -1 afterwards ensures the query is ended at most once.
            /// </summary>
            private void freeQuery()
            {
                if (_queryHandle > -1)
                {
                    try
                    {
                        _apiObject.mzEndQuery(_queryHandle);
                    }
                    catch
                    {
                    }
                    _queryHandle = -1;
                }
            }

            /// <summary>
            /// The disposing flag makes no difference here: both explicit disposal and the
            /// finalizer end the query.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    freeQuery();
                    _isDisposed = true;
                }
            }

            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
        }
        #endregion

        #region ConnectionEntry
        /// <summary>
        /// Counts one reference per direct holder of a connection handle, plus one for each
        /// distinct query open on it. A connection therefore stays open while any query on it is
        /// still referenced.
        /// </summary>
        private sealed class ConnectionEntry: IDisposable
        {
            private OBAPILib.IOBAPI _apiObject;
            private uint _refCount = 0;
            private bool _isDisposed = false;
            /// <summary>
            /// This lock is static, so every ConnectionEntry in the process shares one monitor
            /// rather than each having its own.
            /// </summary>
            private static object _syncLock = new object();

            ~ConnectionEntry()
            {
                Dispose(false);
            }
            private Dictionary<QueryEntry.Key, QueryEntry> _queryEntries = new Dictionary<QueryEntry.Key, QueryEntry>();
            private int _connectionHandle = -1;

            internal struct Key : IEquatable<Key>
            {
                public bool Equals(Key other)
                {
                    return (this.connectionHandle == other.connectionHandle);
                }

                public int connectionHandle;
            }

            internal ConnectionEntry(OBAPILib.IOBAPI apiObject, int connectionHandle)
            {
                _connectionHandle = connectionHandle;
                _apiObject = apiObject;
            }

            internal uint AddReference()
            {
                uint retCount = 0;
                lock (_syncLock)
                {
                    retCount = ++_refCount;
                }
                return retCount;
            }

            /// <summary>
            /// The count is decremented before the check. If queries remain, the exception leaves
            /// the count at zero with the entry still in place.
            /// </summary>
            internal uint ReleaseReference()
            {
                uint retCount = 0;
                lock (_syncLock)
                {
                    retCount = --_refCount;
                    if (retCount == 0 && _queryEntries.Count > 0)
                    {
                        throw new System.InvalidOperationException("The connection entry has zero reference count, but still has queries");
                    }
                }
                return retCount;
            }

            /// <summary>
            /// Example: the first call for handle 9 creates its QueryEntry, raises this
            /// connection's count by one and returns 1. A second call for handle 9 returns 2 and
            /// leaves the connection count unchanged.
            /// </summary>
            internal uint AddQueryReference(int queryHandle)
            {
                QueryEntry.Key key = new QueryEntry.Key();
                key.queryHandle = queryHandle;
                uint retCount = 0;
                lock (_syncLock)
                {
                    if (!_queryEntries.ContainsKey(key))
                    {
                        QueryEntry qe = new QueryEntry(_apiObject, queryHandle);
                        _queryEntries.Add(key, qe);
                        this.AddReference();
                    }
                    retCount = _queryEntries[key].AddReference();
                }
                return retCount;
            }

            /// <summary>
            /// Returns the query's remaining count. When the query reaches zero, it returns this
            /// connection's count instead. An unknown handle returns 0, which callers read as
            /// "connection released".
            /// </summary>
            internal uint ReleaseQueryReference(int queryHandle)
            {
                QueryEntry.Key key = new QueryEntry.Key();
                key.queryHandle = queryHandle;
                uint retCount = 0;
                lock (_syncLock)
                {
                    if (_queryEntries.ContainsKey(key))
                    {
                        QueryEntry qe = _queryEntries[key];
                        retCount = qe.ReleaseReference();
                        if (retCount == 0)
                        {
                            _queryEntries.Remove(key);
                            qe.Dispose();
                            // The query's slot on the connection is given back only after the
                            // query is removed and ended. That order keeps ReleaseReference from
                            // seeing a non-empty _queryEntries at zero.
                            retCount = this.ReleaseReference();
                        }
                    }
                }
                return retCount;
            }

            private void freeConnection()
            {
                if (_connectionHandle > -1)
                {
                    try
                    {
                        _apiObject.mzDisconnect(_connectionHandle);
                    }
                    catch
                    {
                    }
                    _connectionHandle = -1;
                }
            }

            /// <summary>
            /// On explicit disposal, every remaining query is ended and the dictionary is dropped.
            /// The disconnect runs on both paths. Errors from individual queries are swallowed so
            /// the rest still get closed.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (!_isDisposed)
                {
                    if (disposing)
                    {
                        foreach (QueryEntry qe in _queryEntries.Values)
                        {
                            try
                            {
                                qe.Dispose();
                            }
                            catch
                            {
                            }
                        }

                        _queryEntries.Clear();
                        _queryEntries = null;
                    }
                    freeConnection();
                    _isDisposed = true;
                }
            }

            #region IDisposable Members
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
        }
        #endregion


        #region ObjectEntry
        /// <summary>
        /// Owns the COM API object for one document type group and counts its holders. Each
        /// GetObject call adds one, and each distinct connection held through it adds one.
        /// </summary>
        private sealed class ObjectEntry : IDisposable
        {
            private long _documentTypeGroupID;

            public struct Key : IEquatable<Key>
            {
                public bool Equals(Key other)
                {
                    return (this.documentTypeGroupID == other.documentTypeGroupID);
                }

                public long documentTypeGroupID;
            }

            private Dictionary<ConnectionEntry.Key, ConnectionEntry> _connectionEntries = new Dictionary<ConnectionEntry.Key, ConnectionEntry>();
            private OBAPILib.IOBAPI _apiObject;
            private uint _refCount = 0;
            private bool _isDisposed = false;
            private object _syncLock = new object();

            internal ObjectEntry(long documentTypeGroupID, OBAPILib.IOBAPI apiObject)
            {
                _documentTypeGroupID = documentTypeGroupID;
                _apiObject = apiObject;
            }

            /// <summary>
            /// The finalizer runs the same full teardown as Dispose, including the nested
            /// connection entries.
            /// </summary>
            ~ObjectEntry()
            {
                Dispose();
            }

            internal OBAPILib.IOBAPI APIObject
            {
                get { return _apiObject; }
            }

            internal uint AddReference()
            {
                uint retCount = 0;
                lock (_syncLock)
                {
                    retCount = ++_refCount;
                }
                return retCount;
            }

            /// <summary>
            /// As in ConnectionEntry, the count stays decremented when the exception is thrown.
            /// </summary>
            internal uint ReleaseReference()
            {
                uint retCount = 0;
                lock (_syncLock)
                {
                    retCount = --_refCount;
                    if (retCount == 0 && _connectionEntries.Count > 0)
                    {
                        throw new System.InvalidOperationException("The object entry has zero reference count, but still has connections");
                    }
                }
                return retCount;
            }

            /// <summary>
            /// The apiObject given here is stored only when this connection handle is new. The
            /// returned value is the connection's count, not the object's.
            /// </summary>
            internal uint AddConnectionReference(long documentTypeID, OBAPILib.IOBAPI apiObject, int connectionHandle)
            {
                ConnectionEntry.Key key = new ConnectionEntry.Key();
                key.connectionHandle = connectionHandle;
                lock (_syncLock)
                {
                    if (!_connectionEntries.ContainsKey(key))
                    {
                        ConnectionEntry ce = new ConnectionEntry(apiObject, connectionHandle);
                        _connectionEntries.Add(key, ce);
                        this.AddReference();
                    }
                    return _connectionEntries[key].AddReference();
                }
            }

            /// <summary>
            /// Example: the object count is 1 (from this connection alone) and the connection count
            /// is 1. The release takes the connection to 0, which disconnects it, and then takes
            /// the object to 0. The result is 0, so the outer ReleaseConnection disposes this entry
            /// and frees the COM object.
            /// </summary>
            internal uint ReleaseConnectionReference(long documentTypeID, int connectionHandle)
            {
                ConnectionEntry.Key key = new ConnectionEntry.Key();
                key.connectionHandle = connectionHandle;

                uint retCount = 0;
                lock (_syncLock)
                {
                    if (_connectionEntries.ContainsKey(key))
                    {
                        ConnectionEntry ce = _connectionEntries[key];
                        retCount = ce.ReleaseReference();
                        if (retCount == 0)
                        {
                            _connectionEntries.Remove(key);
                            ce.Dispose();
                            retCount = this.ReleaseReference();
                        }
                    }
                }
                return retCount;
            }

            /// <summary>
            /// Creates the connection entry if needed, then delegates. The first query on a new
            /// connection therefore counts once on the connection and once on this object.
            /// </summary>
            internal uint AddQueryReference(long documentTypeID, OBAPILib.IOBAPI apiObject, int connectionHandle, int queryHandle)
            {
                ConnectionEntry.Key key = new ConnectionEntry.Key();
                key.connectionHandle = connectionHandle;
                lock (_syncLock)
                {
                    if (!_connectionEntries.ContainsKey(key))
                    {
                        ConnectionEntry ce = new ConnectionEntry(apiObject, connectionHandle);
                        _connectionEntries.Add(key, ce);
                        this.AddReference();
                    }
                    return _connectionEntries[key].AddQueryReference(queryHandle);
                }
            }

            /// <summary>
            /// A zero from the connection means its last query or holder is gone. In that case the
            /// connection is disconnected and this object's own count is returned.
            /// </summary>
            internal uint ReleaseQueryReference(long documentTypeID, int connectionHandle, int queryHandle)
            {
                ConnectionEntry.Key key = new ConnectionEntry.Key();
                key.connectionHandle = connectionHandle;

                uint retCount = 0;

                lock (_syncLock)
                {
                    if (_connectionEntries.ContainsKey(key))
                    {
                        ConnectionEntry ce = _connectionEntries[key];
                        retCount = ce.ReleaseQueryReference(queryHandle);
                        if (retCount == 0)
                        {
                            _connectionEntries.Remove(key);
                            ce.Dispose();
                            retCount = this.ReleaseReference();
                        }
                    }
                }
                return retCount;
            }

            /// <summary>
            /// Release errors are swallowed so disposal can finish even if the COM object is
            /// already gone.
            /// </summary>
            private void freeObject()
            {
                try
                {
                    Meldanix.Public.Utility.ReleaseComObject(_apiObject);
                }
                catch
                {
                }
            }

            #region IDisposable Members

            /// <summary>
            /// Disconnects every remaining connection (which ends its queries) before the COM
            /// object is released, because those calls still go through that object.
            /// </summary>
            public void Dispose()
            {
                if (!this._isDisposed)
                {
                    foreach (ConnectionEntry ce in _connectionEntries.Values)
                    {
                        try
                        {
                            ce.Dispose();
                        }
                        catch
                        {
                        }
                    }

                    _connectionEntries.Clear();
                    _connectionEntries = null;

                    freeObject();
                    _isDisposed = true;
                    GC.SuppressFinalize(this);
                }
            }

            #endregion
        }
        #endregion
        #region member attributes


        /// <summary>
        /// Guards _objectEntries and is held around each full add or release chain. GetObject takes
        /// it again inside AddRefObject; this works because Monitor locks are reentrant.
        /// </summary>
        private object _syncLock = new object();
        private string _dataSourceName = String.Empty;
        /// <summary>
        /// Maps a document type group ID to its entry. Entries are removed only when a release
        /// brings their count to zero, or on Dispose.
        /// </summary>
        private Dictionary<ObjectEntry.Key, ObjectEntry> _objectEntries = new Dictionary<ObjectEntry.Key, ObjectEntry>();
        #endregion

        #region object methods

        #region Construction
        /// <summary>
        /// Public constructor for the ExternalReferenceCounter class.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public ExternalReferenceCounter(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        ~ExternalReferenceCounter()
        {
            Dispose(false);
        }
        #endregion
        #region External reference management
        /// <summary>
        /// Returns the group's existing API object or creates one from the group's
        /// ExternalDataSourceName used as a ProgID. Either way, the caller gets one added reference
        /// that it must give back with ReleaseObject.
        /// </summary>
        internal IOBAPI GetObject(long documentTypeGroupID)
        {

            // The ProgID is looked up before the lock is taken, even when an existing object will
            // be reused.
            DocumentTypeGroup dtg = DocumentTypeGroup.GetDocumentTypeGroups(_dataSourceName).Find(documentTypeGroupID);
            string progId = dtg.ExternalDataSourceName;

            lock (_syncLock)
            {
                // findObject requires _syncLock, so the lookup and any creation happen under one
                // lock. Two threads therefore cannot create separate objects for the same group.
                IOBAPI api = findObject(documentTypeGroupID);
                if (api == null)
                {
                    api = this.coCreateInstance(progId) as OBAPILib.IOBAPI;
                    if (api == null)
                        throw new System.InvalidOperationException("Failed to create object: " + progId);
                }
                // The first call stores the newly created API object in a new ObjectEntry. Later
                // calls only raise that entry's count.
                this.AddRefObject(documentTypeGroupID, api);
                return api;
            }
        }

        private uint AddRefObject(long documentTypeGroupID, OBAPILib.IOBAPI apiObject)
        {
            ObjectEntry.Key objectKey = new ObjectEntry.Key();
            objectKey.documentTypeGroupID = documentTypeGroupID;
            uint refCount = 0;
            lock (_syncLock)
            {
                if (!_objectEntries.ContainsKey(objectKey))
                {
                    ObjectEntry oe = new ObjectEntry(documentTypeGroupID, apiObject);
                    _objectEntries.Add(objectKey, oe);
                }
                refCount = _objectEntries[objectKey].AddReference();
            }
            return refCount;
        }

        /// <summary>
        /// Returns the object's remaining count, or 0 for an unknown group. At zero the entry is
        /// removed and disposed, which closes any connections still under it and releases the COM
        /// object.
        /// </summary>
        internal uint ReleaseObject(long documentTypeGroupID)
        {
            ObjectEntry.Key objectKey = new ObjectEntry.Key();
            objectKey.documentTypeGroupID = documentTypeGroupID;
            uint returnValue = 0;
            lock (_syncLock)
            {
                if (_objectEntries.ContainsKey(objectKey))
                {
                    ObjectEntry oe = _objectEntries[objectKey];
                    returnValue = oe.ReleaseReference();
                    if (returnValue == 0)
                    {
                        _objectEntries.Remove(objectKey);
                        oe.Dispose();
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The document type is first resolved to its group, so all document types in one group
        /// share one object entry. If no entry exists yet, the given apiObject becomes the group's
        /// object, held only by this connection.
        /// </summary>
        internal uint AddRefConnection(long documentTypeID, OBAPILib.IOBAPI apiObject, int connectionHandle)
        {
            DocumentType dt = DocumentType.GetDocumentTypes(_dataSourceName).Find(documentTypeID);
            long documentTypeGroupID = dt.DocumentTypeGroupID;

            ObjectEntry.Key objectKey = new ObjectEntry.Key();
            objectKey.documentTypeGroupID = documentTypeGroupID;
            uint refCount = 0;
            lock (_syncLock)
            {
                if (!_objectEntries.ContainsKey(objectKey))
                {
                    ObjectEntry oe = new ObjectEntry(documentTypeGroupID, apiObject);
                    _objectEntries.Add(objectKey, oe);
                }
                // The returned count is the connection's count, not the object's.
                refCount = _objectEntries[objectKey].AddConnectionReference(documentTypeID, apiObject, connectionHandle);
            }
            return refCount;
        }

        /// <summary>
        /// The connectionID parameter is the connection handle key.
        /// </summary>
        internal uint ReleaseConnection(long documentTypeID, int connectionID)
        {
            DocumentType dt = DocumentType.GetDocumentTypes(_dataSourceName).Find(documentTypeID);
            long documentTypeGroupID = dt.DocumentTypeGroupID;
            ObjectEntry.Key objectKey = new ObjectEntry.Key();
            objectKey.documentTypeGroupID = documentTypeGroupID;
            uint returnValue = 0;
            lock (_syncLock)
            {
                if (_objectEntries.ContainsKey(objectKey))
                {
                    ObjectEntry oe = _objectEntries[objectKey];
                    returnValue = oe.ReleaseConnectionReference(documentTypeID, connectionID);
                    if (returnValue == 0)
                    {
                        _objectEntries.Remove(objectKey);
                        oe.Dispose();
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Resolves the group the same way as AddRefConnection. It creates the object and
        /// connection entries on demand, so a query can be the first and only reference that keeps
        /// both alive.
        /// </summary>
        internal uint AddRefQuery(long documentTypeID, OBAPILib.IOBAPI apiObject, int connectionHandle, int queryHandle)
        {
            long documentTypeGroupID = DocumentType.GetDocumentTypes(_dataSourceName).Find(documentTypeID).DocumentTypeGroupID;
            ObjectEntry.Key objectKey = new ObjectEntry.Key();
            objectKey.documentTypeGroupID = documentTypeGroupID;
            uint refCount = 0;
            lock (_syncLock)
            {
                if (!_objectEntries.ContainsKey(objectKey))
                {
                    ObjectEntry oe = new ObjectEntry(documentTypeGroupID, apiObject);
                    _objectEntries.Add(objectKey, oe);
                }
                refCount = _objectEntries[objectKey].AddQueryReference(documentTypeID, apiObject, connectionHandle, queryHandle);
            }

            return refCount;
        }

        /// <summary>
        /// A zero result means the query release cascaded all the way up, so the object entry is
        /// removed and disposed here.
        /// </summary>
        internal uint ReleaseQuery(long documentTypeID, int connectionHandle, int queryHandle)
        {
            long documentTypeGroupID = DocumentType.GetDocumentTypes(_dataSourceName).Find(documentTypeID).DocumentTypeGroupID;
            ObjectEntry.Key objectKey = new ObjectEntry.Key();
            objectKey.documentTypeGroupID = documentTypeGroupID;
            uint returnValue = 0;
            lock (_syncLock)
            {
                if (_objectEntries.ContainsKey(objectKey))
                {
                    ObjectEntry oe = _objectEntries[objectKey];
                    returnValue = oe.ReleaseQueryReference(documentTypeID, connectionHandle, queryHandle);
                    if (returnValue == 0)
                    {
                        _objectEntries.Remove(objectKey);
                        oe.Dispose();
                    }
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Resolves the ProgID to a CLSID, then creates an instance requesting IUnknown. It throws
        /// COMException carrying the HRESULT if either step fails.
        /// </summary>
        private object coCreateInstance(string progId)
        {
            Guid clsid;
            uint hr;
            hr = Ole32Methods.CLSIDFromProgID(progId, out clsid);
            // An HRESULT with its top (severity) bit set is a failure code. Comparing the unsigned
            // value with 0x80000000 tests that bit.
            if (hr >= 0x80000000)
                throw new global::System.Runtime.InteropServices.COMException("Failed to get clsid " + progId.ToString(), (int)hr);

            // This GUID is the standard interface ID of IUnknown, which matches the IUnknown
            // marshaling on the out parameter.
            Guid clsidIUnknown = new Guid("00000000-0000-0000-C000-000000000046");
            object o = null;
            hr = Ole32Methods.CoCreateInstance(ref clsid, null, 1, ref clsidIUnknown, out o);
            if (hr >= 0x80000000)
                throw new global::System.Runtime.InteropServices.COMException("Failed to create object " + progId.ToString(), (int)hr);
            return o;
        }

        /// <summary>
        /// Reads the dictionary without taking the lock itself; the caller must hold _syncLock.
        /// </summary>
        private OBAPILib.IOBAPI findObject(long documentTypeGroupID)
        {
            ObjectEntry.Key key = new ObjectEntry.Key();
            key.documentTypeGroupID = documentTypeGroupID;
            OBAPILib.IOBAPI ret = null;
            if (_objectEntries.ContainsKey(key))
            {
                ret = _objectEntries[key].APIObject;
            }
            return ret;
        }



        #endregion
        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes every object entry whether called from Dispose or from the finalizer. This
        /// cascades to their connections, queries and COM objects, and exceptions from any one
        /// entry are swallowed so the others are still released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                foreach (ObjectEntry oe in _objectEntries.Values)
                {
                    try
                    {
                        oe.Dispose();
                    }
                    catch
                    {
                    }
                }
                this._objectEntries.Clear();
                this._isDisposed = true;
            }
        }
        #endregion
        #endregion
    }

}
