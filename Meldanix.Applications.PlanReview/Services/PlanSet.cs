using Meldanix.PDF;
using System;
using Meldanix.Core;
using Meldanix.Applications.PlanReview.Data;
using Meldanix.Logging;
using System.IO;
using Meldanix.Data.Legacy;
using System.Linq;
using System.Collections.Generic;
using static Meldanix.Applications.PlanReview.Data.PlanDoc;
using Meldanix.Localization;

namespace Meldanix.Applications.PlanReview.Services
{
    public static class PlanSet
    {
        private const int MAX_COMMENT_LENGTH_IN_BOOKMARK = 30;

        /// <summary>
        /// public container for the returned result of merging documents into plan set.
        /// </summary>
        public class MergeResult
        {
            public PlanSetCreateStatus Status;
            public PlanSetErrors Errors = new PlanSetErrors();
        }

        /// <summary>
        /// Merges a list of review documents into a plan set pdf.
        /// </summary>
        /// <param name="session">session connected to database</param>
        /// <param name="documentsAndComments">documents and comments to merge into plan set</param>
        /// <param name="projectID">id of the project to save plan set to</param>
        /// <returns>List of errors encountered while creating the plan set</returns>
        public static MergeResult MergeReviewDocumentsIntoPlanSet(Session session, ProjectDocumentsAndComments documentsAndComments,
                                                                    long projectID)
        {
            bool success = false; // did anything actually happen, e.g. were approved documents present
            PlanSetErrors errors = new PlanSetErrors();
            DocumentMergeErrors mergeErrors = errors.MergeErrors;

            using (IDisposable pdfLibrary = PDFLibrary.GetPDFLibrary())
            {
                PDFLibrary.SetBehavior(PlanReviewMgr.EDIT_BYPASS_KEY); // force page burnin to bypass field markup checks

                using (PDFDocument pMaster = new PDFDocument())
                {
                    ProjectDocumentsAndComments docsAndComments = documentsAndComments;
                    PlanDocList planDocuments = docsAndComments.Documents;

                    Dictionary<long, DocInfo> docInfoMap = MergeDocumentsIntoMasterPDF(session,
                        pMaster, planDocuments, true, mergeErrors);
                    if (docInfoMap.Sum(kvp => kvp.Value.PageCount) > 0)
                    {
                        try
                        {
                            Dictionary<long, int> documentPageStartMap = new Dictionary<long, int>();
                            int docStartPage = 0;
                            foreach (PlanDoc planDoc in planDocuments)
                            {
                                long planDocumentId = planDoc.ID;
                                if (docInfoMap.ContainsKey(planDocumentId))
                                {
                                    documentPageStartMap[planDocumentId] = docStartPage;
                                    docStartPage += docInfoMap[planDocumentId].PageCount;
                                }
                            }

                            // get document level comments from all documents

                            //COM–2-219
                            PdfBookmarkSet commentSetBookmarks = new PdfBookmarkSet();
                            PDFCommentSet documentComments = new PDFCommentSet();

                            foreach (ProjectCommentWithUserAndResolved userComment in docsAndComments.Comments)
                            {
                                // plan doc ids are guaranteed to exist in the doc dict since the list is based on
                                // a query joining up project docs.
                                PlanDoc planDoc = docsAndComments.CommentToDocumentMap[userComment.Comment.ID];

                                // check to see if the doc in question was merged into the plan set
                                if (docInfoMap.ContainsKey(planDoc.ID) && docInfoMap[planDoc.ID].PageCount > 0)
                                {
                                    string commentIdentifier = userComment.Comment.GetCommentIdentifier();

                                    int actualRevisionPageCount = docInfoMap[planDoc.ID].PageCount;
                                    if (userComment.UserComment.PageNumber <= actualRevisionPageCount)
                                    {
                                        int totalPageIndex = documentPageStartMap[planDoc.ID] + (int)userComment.PageIndex;

                                        //FRA256 add bookmark for comment
                                        string bookMarkKey = planDoc.BookmarkName;
                                        PdfBookmarkItem pdfBookmarkItem = commentSetBookmarks.Find(bookMarkKey);
                                        if (pdfBookmarkItem == null)
                                        {
                                            //COMMENT – 2-222 – start
                                            // Add if pdfBookmarkItem is NOT FOUND
                                            pdfBookmarkItem = commentSetBookmarks.Add(bookMarkKey, totalPageIndex);
                                            //COMMENT – 2-222 – End
                                        }

                                        // Create an Item on the Bookmark based on the comment
                                        //COMMENT – 2-222 – start
                                        string pdfCommentBookMarkLabel = string.Format(
                                           Strings.GetString("STR_RC_PLANREVIEWDOC_PLANSETBOOKMARK_COMMENT"), commentIdentifier, TruncateWithEllipsis(userComment.UserComment.Text, MAX_COMMENT_LENGTH_IN_BOOKMARK));

                                        pdfBookmarkItem.AddChild(pdfCommentBookMarkLabel, totalPageIndex);

                                        //COMMENT – 2-220 – start
                                        documentComments.Add(totalPageIndex, GetTextForPDFComment(userComment, commentIdentifier));
                                    }
                                    else
                                    {
                                        errors.CommentErrors.Add(planDoc.ItemNum, planDoc.BookmarkName,
                                            docInfoMap[planDoc.ID].RevisionNumber, commentIdentifier,
                                            userComment.UserComment.RevisionID + 1, userComment.UserComment.PageNumber);
                                    }
                                }
                            }
                            //COMMENT – 2-220 – start
                            pMaster.AddBookmarkSet((PdfBookmark)null, commentSetBookmarks);
                            pMaster.AddCommentSet(documentComments);

                            SaveAndAddPlanSetToProject(session, pMaster, projectID, PlanDocumentTypes.ReviewCycleDocuments);
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            errors.UnExpectedError = HandlePlanSetCreationError(ex);
                        }
                    }
                }
            }

            MergeResult result = new MergeResult();
            if (errors.ContainsErrors())
            {
                result.Status = success ? PlanSetCreateStatus.CreatedPlanSetWithErrors : PlanSetCreateStatus.CreatePlanSetFailed;
                result.Errors = errors;
            }
            else
            {
                result.Status = success ? PlanSetCreateStatus.Success : PlanSetCreateStatus.NoDocumentsAvailableToCreatePlanSet;
            }
            return result;
        }
        /// <summary>
        /// Merges a list of approved documents into a plan set pdf.
        /// </summary>
        /// <param name="session">session connected to database</param>
        /// <param name="planDocIDs">list of plan document ids to merge into plan set</param>
        /// <param name="projectID">id of the project to save plan set to</param>
        /// <returns>List of errors encountered while creating the plan set</returns>
        public static MergeResult MergeApprovedDocumentsIntoPlanSet(Session session, IEnumerable<long> planDocIDs,
                                                                    long projectID)
        {
            bool success = false; // did anything actually happen, e.g. were approved documents present
            PlanSetErrors errors = new PlanSetErrors();
            DocumentMergeErrors mergeErrors = errors.MergeErrors;

            using (IDisposable pdfLibrary = PDFLibrary.GetPDFLibrary())
            {
                PDFLibrary.SetBehavior(PlanReviewMgr.EDIT_BYPASS_KEY); // force page burnin to bypass field markup checks

                using (PDFDocument pMaster = new PDFDocument())
                {
                    PlanDocumentDataAccess dalReviewDoc = new PlanDocumentDataAccess(session);
                    // sort documents by bookmark name
                    PlanDocList planDocuments = dalReviewDoc.GetListOfPlanDocumentsByPlanDocIDs(projectID, planDocIDs);
                    planDocuments.Sort(new PlanDocCompareByBookmarkName());

                    Dictionary<long, DocInfo> docInfoMap = MergeDocumentsIntoMasterPDF(session,
                        pMaster, planDocuments, false, mergeErrors);
                    if (docInfoMap.Sum(kvp => kvp.Value.PageCount) > 0)
                    {
                        try
                        {
                            // create document bookmarks - each bookmark entry will point to the 1st page of the document
                            PdfBookmarkSet bookMarks = new PdfBookmarkSet();
                            Dictionary<long, int> documentPageStartMap = new Dictionary<long, int>();
                            int docStartPage = 0;
                            foreach (PlanDoc planDoc in planDocuments)
                            {
                                long planDocumentId = planDoc.ID;
                                if (docInfoMap.ContainsKey(planDocumentId))
                                {
                                    documentPageStartMap[planDocumentId] = docStartPage;
                                    bookMarks.Add(planDoc.BookmarkName, docStartPage);
                                    docStartPage += docInfoMap[planDocumentId].PageCount;
                                }
                            }
                            pMaster.AddBookmarkSet(Strings.GetString("STR_RC_PLANREVIEW_BOOKMARK_PLANSETS"), bookMarks);

                            // create comment bookmarks
                            PlanCommentDataAccess dalReviewCommentForDocument = new PlanCommentDataAccess(session);
                            List<ProjectCommentWithUserAndResolved> comments =
                                dalReviewCommentForDocument.GetOpenCommentsForApprovalDocuments(projectID, planDocIDs);
                            if (comments.Count > 0)
                            {
                                bookMarks = new PdfBookmarkSet();

                                //COMMENT – 2-218 – Start
                                PDFCommentSet documentComments = new PDFCommentSet();
                                //COMMENT – 2-218 – End

                                foreach (var openComment in comments)
                                {
                                    if (documentPageStartMap.ContainsKey(openComment.Comment.PlanDocID))
                                    {
                                        string commentIdentifier = openComment.Comment.GetCommentIdentifier();

                                        PlanDoc planDoc = planDocuments.First(d => (d.ID == openComment.Comment.PlanDocID));
                                        int actualRevisionPageCount = docInfoMap[planDoc.ID].PageCount;
                                        // do some basic error checking
                                        if (openComment.UserComment.PageNumber <= actualRevisionPageCount)
                                        {
                                            int totalPageIndex = documentPageStartMap[openComment.Comment.PlanDocID] + (int)openComment.PageIndex;

                                            // COMMENT – 2-219 – start
                                            string commentBookMarkLabel = string.Format(
                                            Strings.GetString("STR_RC_PLANREVIEWDOC_PLANSETBOOKMARK_COMMENT"), commentIdentifier, TruncateWithEllipsis(openComment.UserComment.Text, MAX_COMMENT_LENGTH_IN_BOOKMARK));

                                            // COMMENT – 2-222 – start
                                            bookMarks.Add(commentBookMarkLabel, totalPageIndex);
                                            // COMMENT – 2-222 – End

                                            // COMMENT – 2-218 – Start
                                            documentComments.Add(totalPageIndex, GetTextForPDFComment(openComment, commentIdentifier));
                                            // COMMENT – 2-218 – end
                                        }
                                        else
                                        {
                                            errors.CommentErrors.Add(planDoc.ItemNum, planDoc.BookmarkName,
                                                docInfoMap[planDoc.ID].RevisionNumber, commentIdentifier,
                                                openComment.UserComment.RevisionID + 1, openComment.UserComment.PageNumber);
                                        }
                                    }
                                }
                                pMaster.AddBookmarkSet(Strings.GetString("STR_RC_PLANREVIEW_BOOKMARK_STIPULATIONS"), bookMarks);
                                // COMMENT – 2-218 – Start
                                pMaster.AddCommentSet(documentComments);
                                // COMMENT – 2-218 – End
                            }

                            SaveAndAddPlanSetToProject(session, pMaster, projectID, PlanDocumentTypes.ApprovedDocuments);
                            success = true;
                        }
                        catch (Exception ex)
                        {
                            errors.UnExpectedError = HandlePlanSetCreationError(ex);
                        }
                    }
                }
            }

            MergeResult result = new MergeResult();
            if (errors.ContainsErrors())
            {
                result.Status = success ? PlanSetCreateStatus.CreatedPlanSetWithErrors : PlanSetCreateStatus.CreatePlanSetFailed;
                result.Errors = errors;
            }
            else
            {
                result.Status = success ? PlanSetCreateStatus.Success : PlanSetCreateStatus.NoDocumentsAvailableToCreatePlanSet;
            }
            return result;
        }

        /// <summary>
        /// Append all specified documents to the master PDF.
        /// </summary>
        /// <param name="session">session connected to database</param>
        /// <param name="pMaster">document to which pages will be added</param>
        /// <param name="planDocList">ordered list of documents to add; pages added in same order as the list</param>
        /// <param name="burnMarkups">flag to burn markups on the latest revision</param>
        /// <param name="errors">error records, if any</param>
        // return revision number and page count for the merged documents
        private static Dictionary<long, DocInfo> MergeDocumentsIntoMasterPDF(Session session, PDFDocument pMaster,
            PlanDocList planDocList, bool burnMarkups, DocumentMergeErrors errors)
        {
            Dictionary<long, DocInfo> docInfoDictionary = new Dictionary<long, DocInfo>();
            foreach (PlanDoc planDoc in planDocList)
            {
                Document doc = null;
                long documentID = planDoc.ItemNum;
                try
                {
                    doc = Document.FromID(session, documentID);
                    if (doc == null)
                    {
                        HandleDocumentNotFoundMergeError(errors, planDoc);
                        continue;
                    }

                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.FullControl))
                    {
                        Rendition defaultRendition = doc.DefaultRenditionOfLatestRevision;
                        // make sure we can handle this format
                        if (defaultRendition.FileType.FileTypeID != FileTypes.PDF ||
                            string.Compare(defaultRendition.FileExtension, Common.Core.ExtensionString.pdf, ignoreCase: true) != 0)
                        {
                            HandleUnsupportedDocumentType(errors, planDoc, doc);
                            continue;
                        }

                        PageData pageData = new DocumentDataProvider(session).GetDocument(defaultRendition, ContentType.PDF);
                        using (pageData)
                        {
                            using (PDFDocument pDoc = new PDFDocument(pageData.Stream))
                            {
                                if (burnMarkups)
                                {
                                    MarkupCollection markups = Markup.GetMarkupsByID(session, documentID, defaultRendition.RevisionID);
                                    if (markups.Count > 0)
                                    {
                                        DocumentData.BurnMarkupsForDocument(session, markups, pDoc);
                                    }
                                }

                                docInfoDictionary[planDoc.ID] = new DocInfo(doc.LatestRevisionID + 1, pDoc.PageCount);

                                pDoc.FlattenSignatures();

                                pMaster.Append(pDoc, false, false);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    HandleDocumentMergeError(errors, ex, documentID, doc);
                }
            }
            return docInfoDictionary;
        }

        // an object to provide page count for document merge (for error tracking)
        class DocInfo
        {
            public long RevisionNumber { get; set; }
            public int PageCount { get; set; }

            public DocInfo(long revisionNumber, int pageCount)
            {
                RevisionNumber = revisionNumber;
                PageCount = pageCount;
            }
        }

        private static void SaveAndAddPlanSetToProject(Session session, PDFDocument pMaster, long projectId,
            PlanDocumentTypes planDocType)
        {
            // save the temporary merged to disk
            string tempFile = null;
            try
            {
                tempFile = pMaster.Save(PDFDocument.PDFContentType.PDF);

                // store the file as a document, and attach it as a reference document  -- no need to tag files as markup generated

                using (Stream tempFileStream = File.OpenRead(tempFile))
                {
                    PlanReviewMgr.CreateStoreDocumentToProject(session, projectId, tempFileStream,
                        "PDF", planDocType, 0, null, null, true);

                }
            }
            finally
            {
                if (tempFile.IsNotNullOrEmpty())
                    File.Delete(tempFile);
            }
        }

        private static void HandleDocumentNotFoundMergeError(
            DocumentMergeErrors errors, PlanDoc planDoc)
        {
            var documentID = planDoc.ItemNum;
            var name = GetDocumentName(planDoc, null);
            ErrorViewerWriter.WriteMessage($"{nameof(MergeDocumentsIntoMasterPDF)}: Document {{0}} not found.", new object[] { documentID });
            // record errors by document (not just ID)
            errors.AddDocumentNotFoundError(name, documentID);
        }

        private static void HandleUnsupportedDocumentType(
            DocumentMergeErrors errors, PlanDoc planDoc, Document document)
        {
            var name = GetDocumentName(planDoc, document);
            ErrorViewerWriter.WriteMessage($"{nameof(MergeDocumentsIntoMasterPDF)}: Document {{0}} is not a PDF.", new object[] { name });
            errors.AddUnSupportedDocTypeError(name, planDoc.ItemNum);
        }

        private static void HandleDocumentMergeError(
            DocumentMergeErrors errors, Exception ex, long documentId, Document document)
        {
            var name = GetDocumentName(null, document);
            ErrorViewerWriter.Write(ex);
            ErrorViewerWriter.WriteMessage($"{nameof(MergeDocumentsIntoMasterPDF)}: Document {{0}} failed to load.",
                new object[] { documentId });
            // record errors by document (not just ID)
            errors.AddDocuementMergeError(name, documentId);
        }

        public static string GetDocumentName(PlanDoc planDoc, Document document)
        {
            if (planDoc != null && planDoc.ExternalIdentifier.IsNotNullOrEmpty())
            {
                return planDoc.ExternalIdentifier;
            }
            else if (document != null)
            {
                return document.NameLocalized;
            }
            else
            {
                return Strings.GetString("STR_RC_UNKNOWN");
            }
        }

        static string HandlePlanSetCreationError(Exception ex)
        {
            ErrorViewerWriter.Write(ex);
            ErrorViewerWriter.WriteMessage("MergeDocumentsIntoMasterPDF: Exception occurred on creation of plan set document.");
            return Strings.GetString("STR_RC_COULDNOTCREATENEWPLANSET");
        }


        private static string GetTextForPDFComment(
            ProjectCommentWithUserAndResolved comment,
            string commentIdentifier)
        {
            //COMMENT – 2-218 – Start
            if (comment.ResolvedComment == null || comment.ResolvedComment.Text.IsNullOrEmpty())
            {
                return string.Format(
                    Strings.GetString("STR_RC_PLANREVIEWDOC_PLANSETCOMMENT", Strings.StringEscapeType.XML),
                    commentIdentifier,
                    comment.UserComment.Text);
            }
            else
            {
                return string.Format(
                    Strings.GetString("STR_RC_PLANREVIEWDOC_PLANSETCOMMENT_RESOLVED", Strings.StringEscapeType.XML),
                    commentIdentifier,
                    comment.UserComment.Text,
                    comment.ResolvedComment.Text);
            }
            //COMMENT – 2-218 – end
        }

        /// <summary>
        /// Truncates the text to the specified maximum length and adds an ellipsis if the text exceeds the maximum length.
        /// </summary>
        /// <param name="text">The text to truncate.</param>
        /// <param name="maxLength">The maximum allowed length before truncation.</param>
        /// <returns>The truncated text with an ellipsis if the text exceeds the maximum length; otherwise, the original text.</returns>
        private static string TruncateWithEllipsis(string text, int maxLength)
        {
            if (text.Length > maxLength)
            {
                return text.Substring(0, maxLength) + "...";
            }
            return text;
        }
    }
}
