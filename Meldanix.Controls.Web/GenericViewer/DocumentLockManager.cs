/*
 * Keeps per-session reference counts of locked documents in ASP.NET application state, in one
 * table shared by all sessions and keyed by session id and then by document id. AddLockItem and
 * RemoveLockItem run under the application-state lock, raising or lowering a document's count and
 * pruning entries that become empty. LockItemExists reads the entry for the session given to the
 * constructor. ClearAllLocksForSession empties the document counts of whichever session id it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.Controls.Web.GenericViewer
{
    internal class DocumentLockManager
    {
        /// <summary>
        /// Count stored for a document the first time a session locks it.
        /// </summary>
        private static long InitialValue_One = 1;

        private string _sessionId;
        private HttpApplicationState _applicationState;

        /// <summary>
        /// Creates the shared table under the "__lockedDocuments" key while the application lock is
        /// held, so two requests cannot both create it. The lookup after UnLock returns whatever
        /// table is stored at that moment.
        /// </summary>
        private Dictionary<string, Dictionary<long, long>> AllDocumentLocks
        {
            get
            {
                try
                {
                    _applicationState.Lock();
                    if (_applicationState["__lockedDocuments"] == null)
                    {
                        _applicationState["__lockedDocuments"] = new Dictionary<string, Dictionary<long, long>>();
                    }
                }
                finally
                {
                    _applicationState.UnLock();
                }

                return _applicationState["__lockedDocuments"] as Dictionary<string, Dictionary<long, long>>;
            }
        }

        /// <summary>
        /// Null rather than an empty dictionary when the session has no entry, so callers test for
        /// null before indexing.
        /// </summary>
        private Dictionary<long, long> ThisSessionsLocks
        {
            get
            {
                if (AllDocumentLocks.ContainsKey(_sessionId))
                {
                    return AllDocumentLocks[_sessionId];
                }
                else
                {
                    return null;
                }
            }
        }

        internal DocumentLockManager(HttpApplicationState applicationState, string sessionId)
        {
            _applicationState = applicationState;
            _sessionId = sessionId;
        }

        /// <summary>
        /// Adds a lock item for the current session. Creates an entry for the session if it doesn't already exist.
        /// </summary>
        internal long AddLockItem(long documentId)
        {
            long retVal = 0;
            try
            {
                _applicationState.Lock();

                // Example: the first call for document 7 stores 1 and returns 1. A second call
                // increments the stored count in place and returns 2.
                if (LockItemExists(documentId))
                {
                    retVal = ++ThisSessionsLocks[documentId];
                }
                else
                {
                    // A session with no entry gets a new inner dictionary that already holds this
                    // document.
                    if (!AllDocumentLocks.ContainsKey(_sessionId))
                    {
                        Dictionary<long, long> sessionDocuments = new Dictionary<long, long>();
                        sessionDocuments.Add(documentId, InitialValue_One);
                        AllDocumentLocks.Add(_sessionId, sessionDocuments);
                    }
                    else
                    {
                        ThisSessionsLocks.Add(documentId, InitialValue_One);
                    }

                    retVal = 1;
                }
            }
            finally
            {
                _applicationState.UnLock();
            }

            return retVal;
        }

        /// <summary>
        /// Removes a lock item for the current session. Removes the session information if there are no more locked documents for the session.
        /// </summary>
        internal long RemoveLockItem(long documentId)
        {
            long retVal = 0;
            try
            {
                _applicationState.Lock();
                // Unlocking a document this session has no entry for throws ArgumentException. The
                // finally block still releases the application lock.
                if (!LockItemExists(documentId))
                {
                    throw new ArgumentException(string.Format("The user tried to unlock document ({0}), which was not locked by that user.", documentId));
                }

                // Example: a count of 2 drops to 1 and the entry stays. A count of 1 drops to 0,
                // which removes the document, then the session once it holds no documents, then
                // the whole table once no session remains.
                retVal = --ThisSessionsLocks[documentId];
                if (retVal <= 0)
                {
                    ThisSessionsLocks.Remove(documentId);
                    if (!(ThisSessionsLocks.Count > 0))
                    {
                        AllDocumentLocks.Remove(_sessionId);
                        if (AllDocumentLocks.Count == 0)
                        {
                            _applicationState.Remove("__lockedDocuments");
                        }
                    }
                }
            }
            finally
            {
                _applicationState.UnLock();
            }

            return retVal;
        }

        /// <summary>
        /// Returns true if current session has a line item for documentId
        /// </summary>
        internal bool LockItemExists(long documentId)
        {
            // Takes no application lock itself. AddLockItem and RemoveLockItem call it while
            // already holding that lock.
            bool retVal = false;

            if (ThisSessionsLocks != null)
            {
                retVal = ThisSessionsLocks.ContainsKey(documentId);
            }

            return retVal;
        }

        /// <summary>
        /// Clear locks that were owned by a particular session.
        /// </summary>
        internal void ClearAllLocksForSession(string sessionId)
        {
            try
            {
                _applicationState.Lock();
                Dictionary<long, long> sessionLocks;
                // Acts on the sessionId argument, not the constructor's session. The session key
                // stays with an empty dictionary, so LockItemExists then returns false and a later
                // AddLockItem adds to that same dictionary.
                if (AllDocumentLocks.TryGetValue(sessionId, out sessionLocks))
                {
                    sessionLocks.Clear();
                }
            }
            finally
            {
                _applicationState.UnLock();
            }
        }
    }
}
