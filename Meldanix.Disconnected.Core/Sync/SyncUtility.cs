/*
 * Gives the sync code three kinds of helpers: ServiceConnection extensions that build and run
 * requests, cache cleanup, and field-application queries. Requests are built with CreateRequest,
 * which attaches the connection's session ID, and then passed to Execute. Execute sends them as
 * one RequestList and validates each response before returning. DeleteStaleDocument and
 * CompletelyDeleteDocument remove cached document data through OnBaseDataContext.Current, so a
 * context must be active, for example one from CreateContextForSynchronization. The two delete
 * methods call each other: a signature image document is fully deleted while its signed document
 * is removed.
 */
namespace Meldanix.Disconnected.Core.Sync
{
    using Meldanix.Disconnected.Core;
    using Meldanix.Disconnected.Core.Data.Obsolete;
    using Meldanix.Disconnected.Core.DataContexts;
    using Meldanix.Disconnected.Core.Signature;
    using Meldanix.Public;
    using Meldanix.Services.Client;
    using Meldanix.Types;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Linq.Expressions;

    public static class SyncUtility
    {
        /// <summary>
        /// Compiled once and reused on every call, so the query is not rebuilt each time. It
        /// returns a document when a reference record for the given field application points at it
        /// through LocalItemNum, its RemoteType is 1, and its RemoteID is not zero.
        /// </summary>
        private static readonly Func<OnBaseDataContext, long, IEnumerable<DocumentDataObject>> FindCurrentFieldApplicationDocuments = System.Data.Linq.CompiledQuery.Compile((OnBaseDataContext context, long fieldApplicationID) =>
                                                                                                                                                                                                 from doc in context.Documents
                                                                                                                                                                                                 from refRecord in context.ReferenceRecords
                                                                                                                                                                                                 where refRecord.FieldAppID == fieldApplicationID
                                                                                                                                                                                                 where doc.LocalID == refRecord.LocalItemNum
                                                                                                                                                                                                 where (int)doc.RemoteType == 1
                                                                                                                                                                                                 where doc.RemoteID != 0L
                                                                                                                                                                                                 select doc);

        internal static Request CreateRequest(this ServiceConnection sc, string serviceProvider, string serviceClass, string serviceMethod)
        {
            Request request = new Request
            {
                AuthenticationToken = new AuthenticationToken()
            };
            ((IParameterized)request.AuthenticationToken).AddParameter("sessionID", sc.SessionID);
            request.ServiceProvider = serviceProvider;
            // The class and method names are joined with a backslash, so "A" and "B" give "A\B".
            request.Name = $"{serviceClass}\\{serviceMethod}";
            return request;
        }

        internal static IAsyncResult BeginExecute(this ServiceConnection sc, Request request, AsyncCallback callback, object state)
        {
            // A single request is wrapped in a list because the connection's own BeginExecute
            // takes a RequestList.
            RequestList requestList = new RequestList();
            requestList.Add(request);
            return sc.BeginExecute(requestList, callback, state);
        }

        private static Response EndExecute2(this ServiceConnection sc, IAsyncResult result)
        {
            // Only the first entry is read, since this is used for requests sent one at a time
            // through the single-request BeginExecute.
            return sc.EndExecute(result)[0] as Response;
        }

        internal static Response Execute(this ServiceConnection sc, Request request)
        {
            // The begin call is paired at once with its end call, which turns the asynchronous API
            // into a synchronous one.
            Response response = sc.EndExecute2(sc.BeginExecute(request, null, null));
            // Validate runs before the response is returned, so callers get only responses that
            // passed validation.
            response.Validate();
            return response;
        }

        internal static ResponseList Execute(this ServiceConnection sc, Request request, params Request[] otherRequests)
        {
            RequestList requests = new RequestList();
            requests.Add(request);
            foreach (Request otherRequest in otherRequests)
            {
                requests.Add(otherRequest);
            }

            // All requests go out in one batch, and the responses come back in the same list.
            var responses = sc.EndExecute(sc.BeginExecute(requests, null, null));
            foreach (Response response in responses)
            {
                response.Validate();
            }

            return responses; // Type is different from the previous Execute to avoid multiple response arrays out/ref variables.
        }

        /// <summary>
        /// Deletes the given document from the document cache appropriately depending on if it is also referenced in another field application. Meant for use by the document sync process only.
        /// </summary>
        internal static void DeleteStaleDocument(DocumentDataObject docToRemove)
        {
            // The current field application's reference record is removed first. The check below
            // then counts only references from other field applications.
            OnBaseDataContext.Current.DeleteObjectsReferenceRecordForCurrentFieldApplication(docToRemove);

            var isReferencedInOtherFieldApps = OnBaseDataContext.Current.IsObjectReferencedByAnyFieldApplicationOtherThanTheCurrentFieldApplication(docToRemove);

            if (isReferencedInOtherFieldApps)
            {
                // Another field application still uses the document, so its keywords, notes, pages
                // and other data are kept.
                return;
            }

            // remove doc keywords
            foreach (var kw in OnBaseDataContext.Current.DocumentKeywords.Where(dk => dk.DocumentID == docToRemove.LocalID))
            {
                OnBaseDataContext.Current.DeleteUnchanged(kw);
            }

            foreach (var note in OnBaseDataContext.Current.Notes.Where(n => n.DocumentID == docToRemove.LocalID))
            {
                OnBaseDataContext.Current.DeleteUnchanged(note);
            }

            // remove doc pages
            foreach (var page in OnBaseDataContext.Current.DocumentPages.Where(dp => dp.DocumentID == docToRemove.LocalID))
            {
                // Each page row is deleted and its stored file is deleted as well through
                // StorageProvider, using the page's FileID.
                OnBaseDataContext.Current.DeleteUnchanged(page);
                StorageProvider.Delete(OnBaseDataContext.Current.CurrentUser, page.FileID);
            }

            foreach (var folioDoc in OnBaseDataContext.Current.FolioDocuments.Where(fd => fd.DocumentID == docToRemove.LocalID))
            {
                OnBaseDataContext.Current.DeleteUnchanged(folioDoc);
            }

            foreach (var sig in OnBaseDataContext.Current.SignatureInstances.Where(sig => sig.SignedDocumentID == docToRemove.LocalID))
            {
                // The signature image is a document of its own and goes through the full delete,
                // which repeats this cleanup for it. If GetByID finds no document, the null check
                // in CompletelyDeleteDocument makes this a no-op.
                CompletelyDeleteDocument(OnBaseDataContext.Current.GetByID<DocumentDataObject>(sig.SignatureImageDocumentID));
                OnBaseDataContext.Current.DeleteUnchanged(sig);
            }

            // remove doc
            OnBaseDataContext.Current.DeleteUnchanged(OnBaseDataContext.Current.FromID<DocumentDataObject>(docToRemove.LocalID));
        }

        /// <summary>
        /// This will delete any update events, references, pages, notes, index values, etc. Use for completely deleting a document.  DeleteStaleDocument is intended for just removing the current FA information about the document, but may leave the document around if it is still in the cache in another field application.
        /// </summary>
        /// <param name="docToRemove">The document to CompletelyDeleteDocument</param>
        public static void CompletelyDeleteDocument(DocumentDataObject docToRemove)
        {
            // A null document is ignored, which also covers signature images that could not be
            // found.
            if (docToRemove == null)
            {
                return;
            }

            // Update events are removed before the shared cleanup, so they are deleted even when
            // DeleteStaleDocument returns early because another field application still references
            // the document.
            foreach (var uev in OnBaseDataContext.Current.UpdateEvents.Where(ue => ue.DocumentId == docToRemove.LocalID))
            {
                OnBaseDataContext.Current.DeleteUnchanged(uev);
            }

            DeleteStaleDocument(docToRemove);
        }

        [Obsolete]
        internal static IEnumerable<ReferenceRecord> GetCurrentFieldAppRecords(long id)
        {
            // ToList runs the query at once, so the records are loaded before the method returns.
            return OnBaseDataContext.Current.ReferenceRecords
                .Where(refRecord => refRecord.FieldAppID == id)
                .ToList();
        }

        internal static IEnumerable<DocumentDataObject> GetCurrentFieldAppDocuments(long id)
        {
            // Runs the compiled query against the current context, so a context must be active.
            return FindCurrentFieldApplicationDocuments(OnBaseDataContext.Current, id);
        }

        public static IDisposable CreateContextForSynchronization(long id, UserInfoDataObject ui, bool createBackupForSync)
        {
            // The arguments are passed in a different order, with user then id. The caller owns
            // the returned object.
            return OnBaseDataContextManager.CreateContextForSynchronization(ui, id, createBackupForSync);
        }

        internal static bool HasUpdateEvents(long id)
        {
            // Returns whether any update event recorded for this field application ID exists.
            return OnBaseDataContext.Current.UpdateEvents.Where(ev => ev.FieldApplicationID == id).HasItems();
        }
    }
}
