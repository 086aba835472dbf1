/*
 * Handles the viewer's posted actions. It reads the form fields, stores the unlock flag on the
 * handler, and dispatches on the "action" field to cleanup, lock or unlock. Cleanup releases
 * security tokens, cached images, the session privileges entry and a media file stream. It then
 * sends one service request, but only when a document ID is known, optionally together with an
 * unlock. Lock and unlock pass a numeric document ID straight to the service layer, and only
 * cleanup writes a response body.
 */
using System;
using System.Web;

using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Extensions;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Applications.Web.Locking.Extensions;
using Meldanix.Applications.Web.Security;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Controls.Web.GenericViewer;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services.Client;
using Meldanix.Types;

using Microsoft.Extensions.Logging;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// This handler is used to take care of some simple actions for the document viewer
    ///     such as deleting temp files when cleaning up or locking/unlocking documents
    /// It's pretty straightforward in what it does; it was just easier to send all of it to a handler
    ///     rather than try to make everything work server-side
    /// </summary>
    public class GVCDocActions : MeldanixBaseHandler
    {
        #region properties
        /// <summary>
        /// Assigned from the request on every call before dispatch and read only by
        /// CleanupDocument, so it must be set before that method runs.
        /// </summary>
        private bool unlockDocument
        {
            get;
            set;
        }
        #endregion

        #region private variables
        /// <summary>
        /// Singleton shared by every handler instance; cleanup removes a viewing instance's cached
        /// images through it.
        /// </summary>
        private static ImageCache _imageCache = ImageCache.Instance;
        #endregion

        protected override void ProcessHandlerRequest(HttpContext context)
        {
            var documentId = context.Request.Form["DocumentId"];
            var docGuid = context.Request.Form["DocGuid"];
            var imageCacheID = context.Request.Form["ImageCacheID"];
            var documentToken = context.Request.Form["documentToken"];
            var viewerToken = context.Request.Form["viewerToken"];
            var mediaToken = context.Request.Form["mediaToken"];

            // A missing field is null, which Convert.ToBoolean turns into false, so cleanup does
            // not unlock by default; text other than "true" or "false" in any case throws.
            unlockDocument = System.Convert.ToBoolean(context.Request.Form["unlockDocument"]);

            var action = context.Request.Form["action"];

            // A missing or unrecognised action matches no case, so nothing is done and no response
            // body is written.
            switch (action)
            {
                case "CleanupDocument":
                    CleanupDocument(documentId, docGuid, imageCacheID, documentToken, viewerToken, mediaToken, context);
                    break;

                case "LockDocument":
                    // Convert.ToInt64 turns a missing field into 0, so this locks ID 0;
                    // non-numeric text throws instead.
                    var docIdToLock = System.Convert.ToInt64(documentId);
                    LockDocument(docIdToLock);
                    break;

                case "UnlockDocument":
                    var docIdToUnlock = System.Convert.ToInt64(documentId);
                    UnlockDocument(docIdToUnlock);
                    break;
            }
        }

        /// <summary>
        /// Each step runs only when its value is non-empty, so the client may send any subset. The
        /// document ID can come from the form or from the document token, and the token wins
        /// because it is applied later.
        /// </summary>
        private void CleanupDocument(String documentId,
                                     String docGuid,
                                     String imageCacheID,
                                     String documentToken,
                                     String viewerToken,
                                     String mediaToken,
                                     HttpContext context)
        {
            // Stays null unless an ID is supplied or recovered from a token; while it is null the
            // cleanup request is never executed.
            long? docId = null;

            // Create a transaction request
            IRequest request = MeldanixWebBase.Soa.CreateRequest("ONBASE\\CLIENT", "DocumentProcess\\Cleanup");

            #region cleanup stuff
            //
            // remove image token -- this will also remove the IFF files
            if (StringUtils.IsNotNullOrEmpty(imageCacheID))
            {
                SecurityTokenMap.Remove(imageCacheID);
            }

            //
            // set the document ID so we can remove any locks
            if (StringUtils.IsNotNullOrEmpty(documentId))
            {
                docId = System.Convert.ToInt64(documentId);
            }

            // Remove document
            if (StringUtils.IsNotNullOrEmpty(docGuid))
            {
                request.AddParameter("DocGuid", docGuid);
            }

            //
            // remove document -- associated IFF(s) should be removed
            if (StringUtils.IsNotNullOrEmpty(documentToken))
            {
                _imageCache.RemoveItemsForDocumentViewingInstance(documentToken);
                // Overrides any ID parsed from DocumentId, e.g. form "5" with a token mapped to 9
                // leaves docId at 9. The token is removed as it is read, so a second cleanup with
                // the same token cannot recover the ID.
                docId = (long)SecurityTokenMap.RetrieveAndRemove(documentToken);
            }

            //
            // remove the viewer
            if (StringUtils.IsNotNullOrEmpty(viewerToken))
            {
                SecurityTokenMap.Remove(viewerToken);
            }

            //
            // remove the session variable for the document ...
            if (HttpContext.Current.Session["priv_" + docGuid] != null &&
                    ((DocumentPrivileges)HttpContext.Current.Session["priv_" + docGuid]).DocumentId == docId)
            {
                // Privileges are keyed by docGuid and removed only when they belong to the same
                // document as docId, so an entry for a different document under that key is left
                // in place.
                HttpContext.Current.Session.Remove("priv_" + docGuid);
            }

            // Without a resolved ID the request built above, including any DocGuid parameter, is
            // dropped unsent.
            if (docId.HasValue)
            {
                request.AddParameter("DocumentId", docId.Value);

                if (unlockDocument)
                {
                    // With the unlock flag set, the cleanup and the unlock are executed in a
                    // single call rather than as separate requests.
                    MeldanixWebBase.Soa.ExecuteWithAddedUnlockRequest(request, docId.Value);
                }
                else
                {
                    MeldanixWebBase.Soa.ExecuteRequest(request);
                }
            }

            // remove media token
            if (StringUtils.IsNotNullOrEmpty(mediaToken))
            {
                // The token is consumed here, and the handle supplies only its stream ID, as text,
                // to a transfer stream that is created and then disposed at once.
                MediaFileHandle mFileHandle = ((MediaFileHandle)SecurityTokenMap.RetrieveAndRemove(mediaToken));

                var fileStreamReader = new FileTransferStream(MeldanixWebBase.Soa.ServiceClient, ServiceClientConfiguration.Instance.Url, System.Convert.ToString(mFileHandle.FileStreamID));
                fileStreamReader.Dispose();
            }

            // Written even when no request was executed, so "Success" only means that no step
            // threw.
            context.Response.Write("Success");
            #endregion
        }

        private void LockDocument(long docId)
        {
            // lock document
            MeldanixWebBase.Soa.ExecuteWithInsertedLockRequest(docId);
        }

        private void UnlockDocument(long docId)
        {
            // unlock document
            MeldanixWebBase.Soa.ExecuteWithAddedUnlockRequest(docId);
        }
    }
}
