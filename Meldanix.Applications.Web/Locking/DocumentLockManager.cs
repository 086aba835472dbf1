using System;
using System.Collections.Generic;
using System.Web;
using Meldanix.Logging;

namespace Meldanix.Applications.Web.Locking
{
    public static class DocumentLockManager
    {
        const String DOCUMENTID_LOCKCOUNTS_KEY = "DOCUMENTID_LOCKCOUNTS";

        static Dictionary<Int64, Int64> DocumentIDLockCounts
        {
            get
            {
                if (HttpContext.Current.Handler is System.Web.SessionState.IReadOnlySessionState)
                    throw new Exception(String.Format("LockManager is attempting to modify SessionState in a ReadOnly handler: {0}", HttpContext.Current.Handler));

                object dicObject = HttpContext.Current.Session[DOCUMENTID_LOCKCOUNTS_KEY];
                if (dicObject == null)
                {
                    dicObject = new Dictionary<Int64, Int64>();
                    HttpContext.Current.Session.Add(DOCUMENTID_LOCKCOUNTS_KEY, dicObject);
                }

                return (Dictionary<Int64, Int64>)dicObject;
            }
        }

        /// <summary>
        /// This should be called anytime you acquire a document level lock
        /// to track the lock count per document for the current user session
        /// </summary>
        /// <param name="documentID"></param>
        public static void LockAcquired(Int64 documentID)
        {
            Int64 lockCount = 0;
            if (DocumentIDLockCounts.TryGetValue(documentID, out lockCount))
            {
                lockCount++;
                DocumentIDLockCounts[documentID] = lockCount;
            }
            else
            {
                DocumentIDLockCounts.Add(documentID, 1);
            }
        }

        /// <summary>
        /// This should be called anytime you release a document level lock
        /// to track the lock count per document for the current user session.
        /// Only when the lock count goes to 0 can you actually release the acquired document lock.
        /// </summary>
        /// <param name="documentID"></param>
        /// <returns>true if the document lock should be released, false otherwise</returns>
        public static Boolean ReleaseLock(Int64 documentID)
        {
            Int64 lockCount = 0;

            if (DocumentIDLockCounts.TryGetValue(documentID, out lockCount))
            {
                lockCount--;
                if (lockCount > 0)
                {
                    DocumentIDLockCounts[documentID] = lockCount;
                }
                else
                {
                    DocumentIDLockCounts.Remove(documentID);
                }
            }
            else
            {
                WarningLogWriter.Write("Attempting to release a lock with docID: {0} which we don't have locked.", documentID);
            }

            return (lockCount <= 0);
        }
    }
}
