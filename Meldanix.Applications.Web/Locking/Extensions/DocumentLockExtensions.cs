/*
 * Adds SoaAccessor extensions that send a document lock or unlock in the same request list as the
 * caller's own requests. The lock variants insert the lock request at the head of the list,
 * execute the list and parse the lock status through SOA. They then return that status wrapped
 * with the caller's response or response list. The unlock variants first ask DocumentLockManager
 * whether the session's lock count for the document has reached zero, and append an unlock request
 * only in that case.
 */
using System;
using System.Runtime.CompilerServices;
using Meldanix.Public;
using MeldanixWebUtility = Meldanix.Applications.Web.Utilities;

namespace Meldanix.Applications.Web.Locking.Extensions
{
    public class DocumentLockStatusResponse : DocumentLockStatus
    {
        public IResponse OriginalResponse { get; private set; }

        public DocumentLockStatusResponse(DocumentLockStatus documentLockStatus, IResponse response) : base(documentLockStatus)
        {
            OriginalResponse = response;
        }
    }

    public class DocumentLockStatusResponseList : DocumentLockStatus
    {
        public IResponseList OriginalResponseList { get; private set; }

        public DocumentLockStatusResponseList(DocumentLockStatus documentLockStatus, IResponseList responseList) : base(documentLockStatus)
        {
            OriginalResponseList = responseList;
        }
    }

    public static class DocumentLockExtensions
    {
        /// <summary>
        /// Wraps the single request in a new list, then picks its response back out by Guid, so the
        /// lock response itself is not handed back.
        /// </summary>
        public static DocumentLockStatusResponse ExecuteWithInsertedLockRequest(this MeldanixWebUtility.SoaAccessor soa, IRequest originalIRequest, Int64 documentID)
        {
            var requestList = soa.CreateRequestList();
            requestList.Add(originalIRequest);
            var results = soa.ExecuteWithInsertedDocumentLockRequest(requestList, documentID);
            return new DocumentLockStatusResponse(results.Item1, results.Item2.GetResponse(originalIRequest.Guid));
        }

        public static DocumentLockStatusResponseList ExecuteWithInsertedLockRequest(this MeldanixWebUtility.SoaAccessor soa, IRequestList originalRequestList, Int64 documentID)
        {
            var results = soa.ExecuteWithInsertedDocumentLockRequest(originalRequestList, documentID);
            return new DocumentLockStatusResponseList(results.Item1, results.Item2);
        }

        /// <summary>
        /// Sends a list that holds only the lock request and returns just the parsed status.
        /// </summary>
        public static DocumentLockStatus ExecuteWithInsertedLockRequest(this MeldanixWebUtility.SoaAccessor soa, Int64 documentID)
        {
            var requestList = soa.CreateRequestList();
            return soa.ExecuteWithInsertedDocumentLockRequest(requestList, documentID).Item1;
        }

        public static IResponse ExecuteWithAddedUnlockRequest(this MeldanixWebUtility.SoaAccessor soa, IRequest originalIRequest, Int64 documentID)
        {
            var requestList = soa.CreateRequestList();
            requestList.Add(originalIRequest);
            return soa.ExecuteDocumentUnlock(requestList, documentID).GetResponse(originalIRequest.Guid);
        }

        public static IResponseList ExecuteWithAddedUnlockRequest(this MeldanixWebUtility.SoaAccessor soa, IRequestList originalIRequestList, Int64 documentID)
        {
            return soa.ExecuteDocumentUnlock(originalIRequestList, documentID);
        }

        /// <summary>
        /// The list is executed even when the lock count keeps the unlock request out; in that case
        /// it holds no requests at all.
        /// </summary>
        public static void ExecuteWithAddedUnlockRequest(this MeldanixWebUtility.SoaAccessor soa, Int64 documentID)
        {
            var requestList = soa.CreateRequestList();
            soa.ExecuteDocumentUnlock(requestList, documentID);
        }

        #region Helpers

        static Tuple<DocumentLockStatus, IResponseList> ExecuteWithInsertedDocumentLockRequest(this MeldanixWebUtility.SoaAccessor soa, IRequestList requestList, Int64 documentID)
        {
            var lockRequest = SOA.CreateLockRequest(soa, documentID);
            // The caller's list is changed in place: after this call it also holds the lock
            // request at index 0, ahead of the caller's requests.
            requestList.Insert(0, lockRequest);

            var results = soa.ExecuteRequestList(requestList);
            return Tuple.Create(SOA.ParseLockResponse(results.GetResponse(lockRequest.Guid), documentID), results);
        }

        static IResponseList ExecuteDocumentUnlock(this MeldanixWebUtility.SoaAccessor soa, IRequestList requestList, Int64 documentID)
        {
            IResponseList responseList = null;
            // With two recorded locks on a document, the first call lowers the count to one and
            // sends no unlock. The second call removes the entry and appends the unlock after the
            // caller's requests. A document with no recorded lock also returns true, after a
            // warning, so the unlock is sent.
            if (DocumentLockManager.ReleaseLock(documentID))
            {
                var request = soa.CreateRequest("OnBase\\Client", "DocumentLockManager\\Unlock");
                request.AddParameter("documentID", documentID);
                requestList.Add(request);

                responseList = soa.ExecuteRequestList(requestList);
            }
            else
            {
                responseList = soa.ExecuteRequestList(requestList);
            }

            return responseList;
        }

        #endregion
    }
}
