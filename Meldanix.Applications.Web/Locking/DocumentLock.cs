/*
 * Turns a document-lock service response into a read-only status and builds the localized message
 * shown when the lock is refused. SOA creates the lock request for a document. When SOA parses the
 * response and the lock was granted, it records the lock in the per-session, per-document count
 * kept by DocumentLockManager before returning the status. That count is what later lets an unlock
 * be held back until every matching lock has been released.
 */
using System;
using Meldanix.Public;
using MeldanixWebUtility = Meldanix.Applications.Web.Utilities;

namespace Meldanix.Applications.Web.Locking
{

    public class DocumentLockStatus
    {
        public Boolean IsAlreadyLocked { get; private set; }
        public Boolean IsLockedByDocLock { get; private set; }

        public Boolean IsLockGranted { get; private set; }
        public String LockedUserName { get; private set; }

        /// <summary>
        /// Fresh instances come only from ParseResponse; subclasses are built through the protected
        /// copy constructor.
        /// </summary>
        private DocumentLockStatus()
        { }

        /// <summary>
        /// Copies every field so that a subclass can wrap an already parsed status together with
        /// extra data.
        /// </summary>
        protected DocumentLockStatus(DocumentLockStatus documentLockStatus)
        {
            IsAlreadyLocked = documentLockStatus.IsAlreadyLocked;
            IsLockGranted = documentLockStatus.IsLockGranted;
            LockedUserName = documentLockStatus.LockedUserName;
            IsLockedByDocLock = documentLockStatus.IsLockedByDocLock;
        }

        public static DocumentLockStatus ParseResponse(IResponse lockResponse)
        {
            var wasLockGranted = Convert.ToBoolean(lockResponse.Parameters.Values["isLockGranted"]);
            var wasLockedByDocLock = Convert.ToBoolean(lockResponse.Parameters.Values["isLockedByDocLock"].ToString());
            var wasAlreadyLocked = Convert.ToBoolean(lockResponse.Parameters.Values["isAlreadyLocked"]);
            var lockedUserName = Convert.ToString(lockResponse.Parameters.Values["lockedUserName"]);

            return new DocumentLockStatus()
            {
                IsAlreadyLocked = wasAlreadyLocked,
                IsLockGranted = wasLockGranted,
                LockedUserName = lockedUserName,
                IsLockedByDocLock = wasLockedByDocLock
            };
        }

        /// <summary>
        /// Returns an empty string when the lock was granted. Otherwise a lock held by DocLock
        /// takes the system-lock text first. Failing that, the another-user text is filled with the
        /// locked user's name, or with the localized unknown string when there is no name. Callers
        /// may pass other string keys for both messages.
        /// </summary>
        public String ConstructLockMessage(String systemLockStringConstant = "STR_RC_LOCKED_BY_SYSTEM", String anotherUserStringConstant = "STR_RC_DOCUMENT_LOCKED_BY_ANOTHER_USER")
        {
            var message = String.Empty;
            if (!IsLockGranted)
            {
                if (IsLockedByDocLock)
                {
                    message = Meldanix.Localization.Strings.GetString(systemLockStringConstant);
                }
                else if (StringUtils.IsNotNullOrEmpty(LockedUserName))
                {
                    message = Meldanix.Localization.Strings.GetString(anotherUserStringConstant, LockedUserName);
                }
                else
                {
                    var unknown = Meldanix.Localization.Strings.GetString("STR_RC_UNKNOWN");
                    message = Meldanix.Localization.Strings.GetString(anotherUserStringConstant, unknown);
                }
            }

            return message;
        }
    }

    public static class SOA
    {
        public static IRequest CreateLockRequest(MeldanixWebUtility.SoaAccessor soa, Int64 documentID)
        {
            var lockRequest = soa.CreateRequest("OnBase\\Client", "DocumentLockManager\\Lock");
            lockRequest.AddParameter("documentID", documentID);

            return lockRequest;
        }

        /// <summary>
        /// Only a granted lock is counted. DocumentLockManager throws when the current handler has
        /// read-only session state, so a granted lock must be parsed inside a handler whose session
        /// is writable.
        /// </summary>
        public static DocumentLockStatus ParseLockResponse(IResponse lockResponse, Int64 documentID)
        {
            var wasLockGranted = Convert.ToBoolean(lockResponse.Parameters.Values["isLockGranted"]);
            if (wasLockGranted)
            {
                DocumentLockManager.LockAcquired(documentID);
            }

            return DocumentLockStatus.ParseResponse(lockResponse);
        }
    }
}
