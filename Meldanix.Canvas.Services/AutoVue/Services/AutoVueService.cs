/*
 * Handles viewer requests for a canvas provider: looking up a rendition's file type, appending or
 * removing markups, listing the markups of a revision, locking and unlocking a markup, computing
 * which markups need refreshing, and deleting a markup. Each service method reads its inputs from
 * the request, through GetRequestProperty, GetRequestElementList or SoaRequest, and writes its
 * results to SoaResponse as named parameters. AddModifyMarkups and GetMarkups evict the document
 * from ItemCacher before loading it, so that they see current revision data. GetMarkups returns
 * each markup's ID as MarkupItemNumber, which is the key the lock, release and delete methods
 * take.
 */
using System;
using Meldanix.Canvas.Services;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Canvas;
using Meldanix.Core.Compatibility;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Canvas.Services.AutoVue.Services
{
    /// <summary>
    /// The attribute binds the class to CanvasProvider under the given path, and each ServiceMethod
    /// string names the operation that callers invoke.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "AutoVue\\AutoVueBase")]
    public class AutoVueService : ServiceClassBase
    {
        /// <summary>
        /// Searches the revision whose ID matches RevNum for the rendition whose ID matches RendId,
        /// and returns that rendition's file type as a FileType element. If RendId is absent it
        /// defaults to -1, and unless a rendition has that ID, no FileType parameter is added.
        /// </summary>
        [ServiceParameter("DocId", true, ServiceParameterDirection.In), ServiceParameter("RevNum", true, ServiceParameterDirection.In), ServiceParameter("RendId", true, ServiceParameterDirection.In), ServiceParameter("FileType", true, ServiceParameterDirection.Out), ServiceMethod("GetFileTypeInfo")]
        private void GetFileTypeInfo()
        {
            long docId = base.GetRequestProperty("DocId", -1L);
            long revNum = base.GetRequestProperty("RevNum", -1L);
            long rendId = base.GetRequestProperty("RendId", -1L);
            // When DocId or RevNum is missing, the method returns before loading anything, and the
            // declared FileType output is never set.
            if (docId == -1L || revNum == -1L)
            {
                return;
            }
            Document document = Document.FromID(base.Session, docId);
            // The updateRendition document-type privilege checks are overridden only for the
            // duration of this using block, which covers the whole revision and rendition scan.
            using (base.Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.updateRendition))
            {
                foreach (Revision revision in document.Revisions)
                {
                    // The break after a match leaves only the inner rendition loop, so the outer
                    // loop goes on to examine the remaining revisions.
                    if (revision.ID != revNum)
                    {
                        continue;
                    }
                    foreach (Rendition rendition in revision.Renditions)
                    {
                        if (rendition.ID != rendId)
                        {
                            continue;
                        }
                        FileType fileType = rendition.FileType;
                        Element element = new Element("FileType");
                        element.SetProperty("CommandLine", fileType.CommandLine);
                        element.SetProperty("FileTypeId", fileType.ID);
                        // Flags carries the file type's UseExternalViewer value.
                        element.SetProperty("Flags", fileType.UseExternalViewer);
                        base.SoaResponse.AddParameter("FileType", element);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles each element of MarkupPropsList separately. Each element supplies a document, a
        /// page, a file path, an owner and a target revision. The Action string then decides
        /// whether the element's markup page data is attached or the document's markups are
        /// detached. A null Action still parses each element and loads its document, but changes
        /// nothing.
        /// </summary>
        [ServiceParameter("MarkupPropsList", true, ServiceParameterDirection.In), ServiceParameter("Action", true, ServiceParameterDirection.In), ServiceParameter("MarkupID", false, ServiceParameterDirection.Out), ServiceMethod("AddModifyMarkups")]
        private void AddModifyMarkups()
        {
            string action = null;
            if (base.SoaRequest["Action"] != null)
            {
                action = Convert.ToString(base.SoaRequest["Action"]);
            }
            // A missing list ends the call with no MarkupID in the response.
            if (base.SoaRequest["MarkupPropsList"] == null)
            {
                return;
            }
            foreach (Element requestElement in base.GetRequestElementList("MarkupPropsList"))
            {
                long documentId = Convert.ToInt64(requestElement["documentId"]);
                long pageId = Convert.ToInt64(requestElement["pageId"]);
                string filePath = Convert.ToString(requestElement["filePath"]);
                long userId = Convert.ToInt64(requestElement["userId"]);
                string userName = Convert.ToString(requestElement["userName"]);
                Convert.ToInt64(requestElement["layerId"]);
                long revisionIdToPlaceMarkupOn = Convert.ToInt64(requestElement["revisionId"]);
                MarkupType markupType = (MarkupType)Convert.ToInt64(requestElement["markupType"]);
                // Evicting the cached copy first makes GetDocument read current state, including
                // MaximumRevisionID.
                ItemCacher.RemoveDocument(base.Session, documentId);
                Document document = DocumentHelper.GetDocument(base.Session, documentId, false, false);
                // A revisionId of -1 means the latest revision: with MaximumRevisionID 4, the
                // markup goes onto revision 4.
                if (revisionIdToPlaceMarkupOn == -1L)
                {
                    revisionIdToPlaceMarkupOn = document.MaximumRevisionID;
                }
                Guard.VerifyArgumentNotNull(document, "No document exists for ID: " + documentId);
                if (action == null)
                {
                    continue;
                }
                // The comparison uses culture-sensitive CompareTo. An Action other than the two
                // names handled here does nothing for the element.
                if (action.CompareTo("AppendMarkup") == 0)
                {
                    // markupPageData arrives base64-encoded. Its decoded bytes are wrapped as edt
                    // page data, which is disposed once the attach finishes.
                    using (PageData page = PageData.CreatePageDataOnBytes(Convert.FromBase64String(Convert.ToString(requestElement.GetProperty("markupPageData"))), ExtensionString.edt))
                    {
                        DocumentType.GetDocumentTypes(base.Session.DataSourceName).Find(86L);
                        FileType fileType = FileType.FromID(base.Session.DataSourceName, 55L);
                        long markupId = 0L;
                        // A positive userId that differs from the session user attributes the
                        // markup to that user and writes an audit entry recording that the session
                        // owner modified the layer. Otherwise, including when userId is 0 or
                        // equals the session user's ID, the markup is attributed to the session
                        // user and no audit entry is written.
                        if (userId > 0 && userId != base.Session.User.ID)
                        {
                            markupId = Markup.AttachMarkup(base.Session, documentId, page, pageId, 0L, fileType, filePath, revisionIdToPlaceMarkupOn, markupType, userId);
                            Document markupDocument = Document.FromID(base.Session, documentId);
                            LogTransactionItem.DocModMarkupLayerModifiedbySessionOwner logItem = AuditEntry.NewEntry<LogTransactionItem.DocModMarkupLayerModifiedbySessionOwner>(base.Session);
                            logItem.Document = markupDocument;
                            // The message joins the localized fragments in this order: PART1, the
                            // session user's name, PART2, PART1 again and the target userName, and
                            // then PART3 with no space before it.
                            logItem.Message = Strings.GetString("STR_RC_PLANREVIEW_SENTENCE_PART1") + " " + base.Session.User.Name + " " + Strings.GetString("STR_RC_PLANREVIEW_SENTENCE_PART2") + " " + Strings.GetString("STR_RC_PLANREVIEW_SENTENCE_PART1") + " " + userName + Strings.GetString("STR_RC_PLANREVIEW_SENTENCE_PART3");
                            logItem.Save();
                        }
                        else
                        {
                            markupId = Markup.AttachMarkup(base.Session, documentId, page, pageId, 0L, fileType, filePath, revisionIdToPlaceMarkupOn, markupType, base.Session.User.ID);
                        }
                        // AddParameter runs once per appended element, so a list with several
                        // AppendMarkup elements adds MarkupID once for each.
                        base.SoaResponse.AddParameter("MarkupID", markupId);
                    }
                }
                else if (action.CompareTo("RemoveMarkup") == 0)
                {
                    // RemoveMarkup passes only the document ID, with zero for the other two
                    // arguments, so the element's page and revision values are not used here.
                    Markup.DetachMarkup(base.Session, documentId, 0L, 0L);
                }
            }
        }

        /// <summary>
        /// Passes the document ID and the collection and context type strings to ElementProvider
        /// and returns its string result unchanged. Absent inputs default to -1 and empty strings.
        /// </summary>
        [ServiceParameter("DocumentId", true, ServiceParameterDirection.In), ServiceParameter("ContextType", true, ServiceParameterDirection.In), ServiceParameter("CollectionType", true, ServiceParameterDirection.In), ServiceParameter("MarkupDataElementColl", true, ServiceParameterDirection.Out), ServiceMethod("GetMarkupsElementCollection")]
        private void GetMarkupsElementCollection()
        {
            long documentId = base.GetRequestProperty("DocumentId", -1L);
            string collectionType = base.GetRequestProperty("CollectionType", string.Empty);
            string contextType = base.GetRequestProperty("ContextType", string.Empty);
            string value = string.Empty;
            value = ElementProvider.GetElements<LightElement, LightElementList>(base.Session, collectionType, documentId, contextType);
            base.SoaResponse.AddParameter("MarkupDataElementColl", value);
        }

        /// <summary>
        /// Returns every markup of the document whose MinDocRevNum equals the requested revision,
        /// or equals the latest revision when RevisionId is -1. Each markup is returned with its
        /// base64 page data, owner, layer, ID and page data hash.
        /// </summary>
        [ServiceParameter("DocumentId", true, ServiceParameterDirection.In), ServiceParameter("RevisionId", true, ServiceParameterDirection.In), ServiceParameter("PageId", true, ServiceParameterDirection.In), ServiceParameter("MarkupCollection", true, ServiceParameterDirection.Out), ServiceMethod("GetMarkups")]
        private void GetMarkups()
        {
            ElementList elementList = new ElementList("Markups");
            long documentId = base.GetRequestProperty("DocumentId", -1L);
            long revisionId = base.GetRequestProperty("RevisionId", -1L);
            _ = base.GetRequestProperty("PageId", -1L);
            ItemCacher.RemoveDocument(base.Session, documentId);
            Document document = DocumentHelper.GetDocument(base.Session, documentId, false, false);
            Guard.VerifyArgumentNotNull(document, "No document exists for ID: " + documentId);
            if (revisionId == -1L)
            {
                revisionId = document.MaximumRevisionID;
            }
            foreach (Markup markup in Markup.GetMarkupsByID(base.Session, documentId))
            {
                // The match is exact: when revision 3 is requested, a markup whose MinDocRevNum is
                // 2 is skipped.
                if (markup.MinDocRevNum != revisionId)
                {
                    continue;
                }
                using (PageData data = markup.Data)
                {
                    UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo(base.Session.DataSourceName).Find(markup.UserId);
                    // The buffer is sized to the stream length, and that length is cast to int for
                    // the single Read call.
                    byte[] markupBytes = new byte[data.Stream.Length];
                    data.Stream.Read(markupBytes, 0, (int)data.Stream.Length);
                    Element element = new Element("Markup");
                    element.SetProperty("MarkupData", Convert.ToBase64String(markupBytes));
                    // UserId and UserName come from the cached user record found for
                    // markup.UserId.
                    element.SetProperty("UserId", userInfo.ID);
                    element.SetProperty("UserName", userInfo.Name);
                    element.SetProperty("LayerId", markup.Layer);
                    element.SetProperty("MarkupItemNumber", markup.ID);
                    element.SetProperty("PageDataHash", markup.PageDataHash);
                    elementList.Add(element);
                }
            }
            // The Markups list is added even when it is empty, so callers always receive
            // MarkupCollection.
            base.SoaResponse.AddParameter("MarkupCollection", elementList);
        }

        /// <summary>
        /// Asks Markup to lock the markup with the given item number. The response carries whether
        /// the lock was obtained and the user name that Markup reports through its out parameter.
        /// </summary>
        [ServiceParameter("DocumentId", true, ServiceParameterDirection.In), ServiceParameter("MarkupItemNumber", true, ServiceParameterDirection.In), ServiceParameter("LockAcquiredSuccessfully", false, ServiceParameterDirection.Out), ServiceParameter("LockAcquiredUserName", false, ServiceParameterDirection.Out), ServiceMethod("AcquireLockOnUserMarkup")]
        private void AcquireLockOnUserMarkup()
        {
            base.GetRequestProperty("DocumentId", -1L);
            long markupItemNumber = base.GetRequestProperty("MarkupItemNumber", -1L);
            bool lockAcquiredSuccessfully = false;
            string lockAcquiredUserName = string.Empty;
            Markup.AcquireLockOnUserMarkup(base.Session, markupItemNumber, out lockAcquiredSuccessfully, out lockAcquiredUserName);
            base.SoaResponse.AddParameter("LockAcquiredSuccessfully", lockAcquiredSuccessfully);
            base.SoaResponse.AddParameter("LockAcquiredUserName", lockAcquiredUserName);
        }

        /// <summary>
        /// Releases the lock on the given markup and reports the success flag that Markup returns.
        /// </summary>
        [ServiceParameter("MarkupItemNumber", true, ServiceParameterDirection.In), ServiceParameter("DocumentId", true, ServiceParameterDirection.In), ServiceParameter("LockReleasedSuccessfully", true, ServiceParameterDirection.Out), ServiceMethod("ReleaseLockOnUserMarkup")]
        private void ReleaseLockOnUserMarkup()
        {
            long markupItemNumber = base.GetRequestProperty("MarkupItemNumber", -1L);
            base.GetRequestProperty("DocumentId", -1L);
            bool lockReleasedSuccessfully = false;
            Markup.ReleaseLockOnUserMarkup(base.Session, markupItemNumber, out lockReleasedSuccessfully);
            base.SoaResponse.AddParameter("LockReleasedSuccessfully", lockReleasedSuccessfully);
        }

        /// <summary>
        /// Sends the client's markup element list, together with the document and revision, to
        /// Markup. The response is the list of markups to refresh that Markup produces.
        /// </summary>
        [ServiceParameter("MarkupDataElementList", true, ServiceParameterDirection.In), ServiceParameter("DocumentId", true, ServiceParameterDirection.In), ServiceParameter("RevisionId", true, ServiceParameterDirection.In), ServiceParameter("MarkupsToRefreshElementList", true, ServiceParameterDirection.Out), ServiceMethod("RefreshMarkups")]
        private void RefreshMarkups()
        {
            ElementList requestElementList = base.GetRequestElementList("MarkupDataElementList");
            long documentId = base.GetRequestProperty("DocumentId", -1L);
            long revisionId = base.GetRequestProperty("RevisionId", -1L);
            Markup.GetModifiedMarkupsForRefreshAction(base.Session, documentId, revisionId, requestElementList, out ElementList markupsToRefresh);
            base.SoaResponse.AddParameter("MarkupsToRefreshElementList", markupsToRefresh);
        }

        /// <summary>
        /// This method reads its document ID under the key DocumentID, unlike the DocumentId key
        /// used by the other methods.
        /// </summary>
        [ServiceParameter("DocumentID", true, ServiceParameterDirection.In), ServiceParameter("MarkupItemNumber", true, ServiceParameterDirection.In), ServiceMethod("DeleteMarkup")]
        private void DeleteMarkup()
        {
            long documentId = base.GetRequestProperty("DocumentID", -1L);
            long markupItemNumber = base.GetRequestProperty("MarkupItemNumber", -1L);
            bool lockReleasedSuccessfully = false;
            // The lock is released before the delete call, and the delete runs whatever the
            // release result is.
            Markup.ReleaseLockOnUserMarkup(base.Session, markupItemNumber, out lockReleasedSuccessfully);
            Markup.DeleteMarkup(base.Session, documentId, markupItemNumber);
        }
    }
}
