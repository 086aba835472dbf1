/*
 * Serves the document viewer's remote calls. Each service method reads its request parameters,
 * resolves a rendition through DocumentHelper and writes named values into SoaResponse. Page
 * content is fetched through DocumentDataProvider and wrapped in a StreamedFile that is added to
 * StreamService's pool; the client receives only the pooled file id. The static serializers at the
 * end turn pages, page data, keywords and script hooks into Elements. The image and thumbnail
 * serializers read a per-call Hashtable that the service method fills, and the image serializer
 * also writes results back into it. Building document properties and viewing an IDOL current page
 * each save a DocModViewed audit entry, and the lock services call TryLock on the document.
 */
using System;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Configuration;
using System.Globalization;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.IDOL;
using Meldanix.Core.License;
using Meldanix.Core.Canvas.Viewer;
using Meldanix.Core.Canvas;
using DocumentProperties = Meldanix.Core.DocumentProperties;
using DocModViewed = Meldanix.Core.Audit.LogTransactionItem.DocModViewed;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using FullTextUtilities = Meldanix.FullText.Utilities;
using Meldanix.Common;
using Meldanix.Common.DataCapture;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.IDOL;
using Meldanix.Common.Core.Model;
using Meldanix.Drawing;
using Meldanix.Localization;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Meldanix.Logging;
using Meldanix.FullText;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Containes the services related to the Document Viewer
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\Viewer")]
    public class Viewer : ServiceClassBase
    {
        public const int MAX_BINARY_THRESHOLD = 1048576; // 1 M;

        #region IDOL specific services

        /// <summary>
        /// Service used to get pseudo IDOL view page data
        /// </summary>
        [ServiceMethod("GetIDOLPageData"),
        ServiceParameter("AutonomyID", true),
        ServiceParameter("HighlightTerm", true),
        ServiceParameter("currentPage"),
        ServiceParameter("client"),
        ServiceParameter("navigation"),
        ServiceParameter("flags"),
        ServiceParameter("pageData", ServiceParameterDirection.Response),
        ServiceParameter("page", ServiceParameterDirection.Response),
        ServiceParameter("lastPageWithHit", ServiceParameterDirection.Response),
        ServiceParameter("totalPagesWithHits", ServiceParameterDirection.Response),
        ServiceParameter("totalPages", ServiceParameterDirection.Response),
        ServiceParameter("warning", ServiceParameterDirection.Response),
        ServiceParameter("hitCoordinates", ServiceParameterDirection.Response),
        RequiredClientPrivilege(Meldanix.ClientPrivilege.View)]
        void GetIDOLPageData()
        {
            // Every IDOL service calls this check first, before it reads any request parameter or
            // builds a pseudo IDOL view.
            FullTextUtilities.ValidateServerInstall(Session);

            string autonomyId = GetRequestProperty("AutonomyID", string.Empty);
            string highlightText = GetRequestProperty("HighlightTerm", string.Empty);
            // Numeric request values arrive as long and are narrowed with explicit casts. When the
            // client omits them, currentPage becomes 0, and navigation and flags become the enum
            // member whose value is 0.
            int currentPage = (int)GetRequestProperty("currentPage", 0L);
            HighlightNavigation navigation = (HighlightNavigation)GetRequestProperty("navigation", 0L);
            IntegrationFlags flags = (IntegrationFlags)GetRequestProperty("flags", 0L);
            string client = GetRequestProperty("client", "");

            HighlightParameters highlightParams = new HighlightParameters { Client = client, RequestedPage = currentPage, 
                Navigation = navigation, ViewText = highlightText 
            };
            // The view is bound to the session, the AutonomyID and the flags. The same instance
            // later supplies DocumentID for the audit entry, so it has to stay in scope until the
            // end of the method.
            ICompatibilityView pseudoIdolView = new PseudoIDOLView(Session, autonomyId, flags);

            HighlightResult highlightResult = pseudoIdolView.Highlight(highlightParams);

            // Highlight reports a failure in the result instead of throwing it. The exception is
            // written to the viewer error log keyed by this request's Guid and becomes the service
            // error, and no page parameters are added.
            if (highlightResult.Exception != null)
            {
                ErrorViewerWriter.Write(highlightResult.Exception, SoaRequest.Guid.ToString());
                SoaResponse.Error = new ServiceError(highlightResult.Exception);
                return;
            }

            // When there is no page data there is nothing to stream. The call returns with neither
            // response parameters nor an error, so a missing pageData is how the client sees an
            // empty result.
            if (highlightResult.PageData == null)
            {
                    return;
            }

            // Last page in the document that contains a hit.
            // If the pseudo IDOL view plugin returned this value, then set it into the SOA response
            if (highlightResult.LastPageWithHit != null)
            {
                SoaResponse.AddParameter("lastPageWithHit", (long)highlightResult.LastPageWithHit);
            }

            // Total number of pages in the document that contain hits for the search terms.
            // If the pseudo IDOL view plugin returned this value, then set it into the SOA response
            if (highlightResult.TotalPagesWithHits != null)
            {
                SoaResponse.AddParameter("totalPagesWithHits", (long)highlightResult.TotalPagesWithHits);
            }

            // Total number of pages in the document.
            // If the pseudo IDOL view plugin returned this value, then set it into the SOA response
            if (highlightResult.TotalPages != null)
            {
                SoaResponse.AddParameter("totalPages", (long)highlightResult.TotalPages);
            }

            //Highlight coordinates for the text
            if (highlightResult.Coordinates != null && highlightResult.Coordinates.Count > 0)
            {
                // Each rectangle becomes Left,Top,Width,Height followed by a semicolon, and the
                // final semicolon is removed. Hits at (10,20,30,40) and (50,60,70,80) give
                // "10,20,30,40;50,60,70,80". The Count > 0 test guarantees there is a character to
                // remove.
                StringBuilder highlightCoordinate = new StringBuilder(32);
                foreach (Rectangle rectangle in highlightResult.Coordinates)
                {
                    highlightCoordinate.AppendFormat("{0},{1},{2},{3};", rectangle.Left, rectangle.Top, rectangle.Width, rectangle.Height);

                }
                highlightCoordinate.Remove(highlightCoordinate.Length - 1, 1);
                SoaResponse.AddParameter("hitCoordinates", highlightCoordinate.ToString());
            }

            // The page stream goes into the shared stream pool, and only its id travels in the pd
            // element. The client fetches the bytes separately by that id, so the stream must not
            // be disposed here.
            StreamedFile streamedFile = new StreamedFile(highlightResult.PageData.Stream);
            StreamService.AddStreamedFileToPool(streamedFile);

            Element page = new Element("pd");
            page.SetPropertyDirect("fileId", streamedFile.Id.ToString());
            page.SetPropertyDirect("contentType", highlightResult.PageData.GeneralProperties.ContentType);
            page.SetPropertyDirect("Extension", highlightResult.PageData.GeneralProperties.Extension);
            page.SetProperty("displayType", highlightResult.Display);

            SoaResponse.AddParameter("pageData", page);

            // Set the page number to int this SOA response not the display type
            SoaResponse.AddParameter("page", highlightResult.ResultingPage);

            // Get the audit entry
            if (navigation == HighlightNavigation.HighlightCurrentPage)
            {
                // Only HighlightCurrentPage navigation records a view. Any other navigation value
                // returns the page without writing an audit entry.
                DocModViewed docModViewedEntry = AuditEntry.NewEntry<DocModViewed>(Session);
                docModViewedEntry.Document = DocumentHelper.GetDocument(Session, pseudoIdolView.DocumentID);
                docModViewedEntry.Save();
            }
        }

        /// <summary>
        /// Service used to get a collection of pages that contain search 
        /// hits based on inputed insearch from viewer search 
        /// </summary>
        [ServiceMethod("GetIDOLPageList"),
        ServiceParameter("AutonomyID", true),
        ServiceParameter("HighlightTerm", true),
        ServiceParameter("pages", ServiceParameterDirection.Response),
        RequiredClientPrivilege(Meldanix.ClientPrivilege.View)
        ]
        void GetIDOLPageList()
        {
            FullTextUtilities.ValidateServerInstall(Session);

            // Get Service call data
            string autonomyId = GetRequestProperty("AutonomyID", string.Empty);
            string highlightText = GetRequestProperty("HighlightTerm", string.Empty);
            // Prepare Highlight parameters
            HighlightParameters highlightParams = new HighlightParameters() { ViewText = highlightText };

            // Flags are passed as 0, so page listing does not use any integration flags, unlike
            // GetIDOLPageData.
            ICompatibilityView pseudoIdolView = new PseudoIDOLView(Session, autonomyId, 0);

            // GetPagesWithHits may return null or an empty list. Both leave the builder empty, and
            // the response then carries an empty string for pages instead of omitting it.
            List<int> pagesToHighlight = pseudoIdolView.GetPagesWithHits(highlightParams);

            // Collection of pages with hits will be added to the response parameter in a String with a
            // anticipated format of "1,2,3"
            StringBuilder pageWithHits = new StringBuilder(32);
            if (pagesToHighlight != null && pagesToHighlight.Count > 0)
            {
                foreach (int item in pagesToHighlight)
                {
                    pageWithHits.AppendFormat("{0},", item);
                }
                // Remove the last comma
                pageWithHits.Remove(pageWithHits.Length - 1, 1);
            }

            SoaResponse.AddParameter("pages", pageWithHits.ToString());
        }

        /// <summary>
        /// Service used to get the next page with a search hit based on a 
        /// streamfile id and a search term
        /// </summary>
        [ServiceMethod("IdolNavigateToNextPageWithHit"),
        ServiceParameter("AutonomyID", true),
        ServiceParameter("HighlightTerm", true),
        ServiceParameter("currentPage"),
        ServiceParameter("client"),
        ServiceParameter("flags"),
        ServiceParameter("page", ServiceParameterDirection.Response),
        RequiredClientPrivilege(Meldanix.ClientPrivilege.View)
        ]
        void IdolNavigateToNextPageWithHit()
        {
            // Forward navigation shares IdolNavigateCore, which reads the same request parameters
            // this attribute list declares.
            IdolNavigateCore(HighlightNavigation.HighlightNextHitPage);
        }

        /// <summary>
        /// Service used to get the previous page with a search hit based on a 
        /// streamfile id and a search term
        /// </summary>
        [ServiceMethod("IdolNavigateToPreviousPageWithHit"),
        ServiceParameter("AutonomyID", true),
        ServiceParameter("HighlightTerm", true),
        ServiceParameter("currentPage"),
        ServiceParameter("client"),
        ServiceParameter("flags"),
        ServiceParameter("page", ServiceParameterDirection.Response),
        RequiredClientPrivilege(Meldanix.ClientPrivilege.View)
        ]
        void IdolNavigateToPreviousPageWithHit()
        {
            // Backward navigation uses the same core as forward navigation; only the navigation
            // value differs.
            IdolNavigateCore(HighlightNavigation.HighlightPreviousHitPage);
        }

        /// <summary>
        /// Navigates to a given page within a document via the full text IDOL plug in.
        /// </summary>
        void IdolNavigateCore(HighlightNavigation navigation)
        {
            FullTextUtilities.ValidateServerInstall(Session);

            string autonomyId = GetRequestProperty("AutonomyID", string.Empty);
            string highlightText = GetRequestProperty("HighlightTerm", string.Empty);
            int currentPage = (int)GetRequestProperty("currentPage", 0L);
            IntegrationFlags flags = (IntegrationFlags)GetRequestProperty("flags", 0L);
            string client = GetRequestProperty("client", "");

            HighlightParameters highlightParams = new HighlightParameters { Client = client, RequestedPage = currentPage, 
                Navigation = navigation, ViewText = highlightText
            };
            ICompatibilityView pseudoIdolView = new PseudoIDOLView(Session, autonomyId, flags);
            // The result is disposed when the block ends. Only ResultingPage is copied out, and no
            // stream from the result is handed to the stream pool, so nothing the response refers
            // to is lost by disposing.
            using (HighlightResult highlightResult = pseudoIdolView.Highlight(highlightParams))
            {
                // Error at service call level, package it up and get outta here
                if (highlightResult.Exception != null)
                {
                    ErrorViewerWriter.Write(highlightResult.Exception, SoaRequest.Guid.ToString());
                    SoaResponse.Error = new ServiceError(highlightResult.Exception);
                    return;
                }

                // If result is empty, then don't update the SOA response
                if (highlightResult.PageData == null)
                {
                    return;
                }

                // Only the resulting page number is returned here, not the page content. The
                // client requests that page afterwards.
                SoaResponse["page"] = highlightResult.ResultingPage;

                // Get the audit entry
                if (navigation == HighlightNavigation.HighlightCurrentPage)
                {
                    DocModViewed docModViewedEntry = AuditEntry.NewEntry<DocModViewed>(Session);
                    docModViewedEntry.Document = DocumentHelper.GetDocument(Session, pseudoIdolView.DocumentID, false, false);
                    docModViewedEntry.Save();
                }
            }
        }
        #endregion

        /// <summary>
        /// Retrieves and returns document properties for the given document.
        /// 
        /// The client is responsible for doing the appropriate permissions checks.
        /// </summary>
        [ServiceMethod("GetDocumentProperties"),
        ServiceParameter("documentId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("ErrorMessage", ServiceParameterDirection.Response),
        ServiceParameter("docProps", ServiceParameterDirection.Response),
        ServiceParameter("name", ServiceParameterDirection.Response),
        ServiceParameter("CrossReferenceScripts", ServiceParameterDirection.Response)
        ]
        void GetDocumentProperties()
        {
            // Ids the client omits default to -1. These values are passed on unchanged for
            // DocumentHelper to resolve.
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);

            AddDocumentPropertiesToResponse(documentId, revisionId, renditionId);
        }

        [ServiceMethod("GetDICOMDocumetProperties"),
          ServiceParameter("documentId", true),
          ServiceParameter("revisionId"),
          ServiceParameter("DocProps", true, ServiceParameterDirection.Response),
        ]
        protected void GetDICOMDocumetProperties()
        {
            // documentId defaults to 0, so an omitted id fails the guard below with
            // ArgumentOutOfRangeException instead of reaching the rendition lookup.
            var documentId = GetRequestProperty("documentId", 0L);
            var revisionId = GetRequestProperty("revisionId", -1L);

            if (documentId <= 0)
                throw new ArgumentOutOfRangeException("documentId", documentId, "Document Id must be greater than 0");

            // The DICOM file type value is passed as the fourth identifier to select the
            // rendition. The properties are built through GetDocumentProperties, which also saves
            // a DocModViewed audit entry.
            var rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, (long)FileTypes.DICOM);
            var documentProperties = new DICOMDocumentProperties(GetDocumentProperties(rendition));
            var ddp = new DocumentDataProvider(Session);
            // The nested initializer sets ContentType on the GeneralProperties object that
            // GetPageProperties already holds instead of replacing it. Only the first page is
            // requested, as JPG.
            var getPageProps = new GetPageProperties
            {
                GeneralProperties =
                {
                    ContentType = ContentType.JPG
                }
            };

            // The rendition must have at least one page. The URL and content type that the
            // provider reports for page zero are copied onto the properties, so this response
            // carries a URL rather than a pooled file id.
            var pageData = ddp.GetPage(rendition, rendition.Pages[0], getPageProps);
            documentProperties.Url = pageData.GeneralProperties.URL;
            documentProperties.ContentType = pageData.GeneralProperties.ContentType;

            SoaResponse.AddParameter("DocProps", documentProperties.BackingElement);
        }

        [ServiceMethod("GetVNADICOMDocumentProperties"),
          ServiceParameter("documentId", true),
          ServiceParameter("revisionId"),
          ServiceParameter("DocProps", true, ServiceParameterDirection.Response),
        ]
        protected void GetVNADICOMDocumentProperties()
        {
            // This method differs from GetDICOMDocumetProperties only in the file type constant,
            // the requested content type and the properties wrapper class. The guard and the page
            // lookup behave the same way.
            var documentId = GetRequestProperty("documentId", 0L);
            var revisionId = GetRequestProperty("revisionId", -1L);

            if (documentId <= 0)
                throw new ArgumentOutOfRangeException("documentId", documentId, "Document Id must be greater than 0");

            var rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, (long)FileTypes.VNADICOM);
            var documentProperties = new VNADICOMDocumentProperties(GetDocumentProperties(rendition));
            var ddp = new DocumentDataProvider(Session);
            var getPageProps = new GetPageProperties
            {
                GeneralProperties =
                {
                    ContentType = ContentType.VNADICOM
                }
            };

            var pageData = ddp.GetPage(rendition, rendition.Pages[0], getPageProps);
            documentProperties.Url = pageData.GeneralProperties.URL;
            documentProperties.ContentType = pageData.GeneralProperties.ContentType;

            SoaResponse.AddParameter("DocProps", documentProperties.BackingElement);
        }

        /// <summary>
        /// Retrieves and returns document properties for the given document.
        /// Properties will be returned only if the current user has rights to
        /// view the document either via permissions or document type privileges.
        /// </summary>
        [ServiceMethod("GetDocumentPropertiesIfAllowed"),
        ServiceParameter("documentId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("fromWF"),
        ServiceParameter("viewedInWF"),
        ServiceParameter("ErrorMessage", ServiceParameterDirection.Response),
        ServiceParameter("docProps", ServiceParameterDirection.Response),
        ServiceParameter("name", ServiceParameterDirection.Response),
        ServiceParameter("CrossReferenceScripts", ServiceParameterDirection.Response)
        ]
        void GetDocumentPropertiesIfAllowed()
        {
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);
            // Documents opened from workflow skip the permission check.
            bool fromWF = GetRequestProperty("fromWF", false);
            // viewedInWF is passed only to the privilege check. fromWF bypasses that check
            // entirely.
            bool viewedInWF = GetRequestProperty("viewedInWF", false);

            // The module is given the response and the session, and it answers the
            // override-privilege question for this document.
            ViewerModule viewer = new ViewerModule(SoaResponse, Session);

            // Check if the current user has permission to view this document
            // based on user or group permissions or on document type privileges.
            if (fromWF || viewer.HasDocViewOverridePrivileges(documentId, viewedInWF))
            {
                AddDocumentPropertiesToResponse(documentId, revisionId, renditionId);
            }
            // Security check is in place, however, the user doesn't have the rights to
            // view the document, so return an error message.
            else
            {
                // When access is denied, only ErrorMessage is set and docProps and name are left
                // out. On the lookup-failure path in AddDocumentPropertiesToResponse, by contrast,
                // an empty Document element and a placeholder name are also added.
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_INSUFFICIENTRIGHTSVIEWDOC"));
            }
        }

        /// <summary>
        /// Adds a number of document properties to the SOA response.
        /// This method also creates an audit trail entry for the given document.
        /// </summary>
        private void AddDocumentPropertiesToResponse(long documentId, long revisionId, long renditionId)
        {
            Rendition rendition = null;
            try
            {
                // The catch below treats an ApplicationException from this lookup as a rendition
                // that cannot be shown. Any other exception type propagates to the caller.
                rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false, true);
            }
            catch (ApplicationException)
            {
                // rendition is still null whenever the lookup itself threw. In that case the
                // response gets the insufficient-rights message, an empty Document element and a
                // fixed name, and the method returns.
                if (rendition == null)
                {
                    SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_INSUFFICIENTRIGHTSVIEWDOC"));
                    SoaResponse.AddParameter("docProps", new Element("Document"));
                    SoaResponse.AddParameter("name", "No Document Found.");
                }
                else
                {
                    SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_NOVERSIONFOUND"));
                }
                return;
            }
            
            // A negative revisionId asks for the default revision. If the document also reports no
            // latest revision, there is no version to describe, so only the not-found message is
            // returned.
            if (revisionId < 0 && rendition.Document.LatestRevisionID < 0)
            {
                SoaResponse.AddParameter("ErrorMessage", Strings.GetString("STR_RC_NOVERSIONFOUND"));
                return;
            }

            // Document Properties
            SoaResponse.AddParameter("docProps",
                GetDocumentProperties(rendition).BackingElement);

            // name is sent only on this success path; the failure paths above send a placeholder
            // or nothing.
            SoaResponse.AddParameter("name", DateTimeFormatUtility.FormatDateInAutoNameString(rendition.Document.NameLocalized));

            // Add the cross reference scripts if there exists at least one record
            ScriptHookList scripts = DocumentType.GetScriptsByType(Session.DataSourceName, rendition.Document.DocumentTypeID, ScriptHooks.CrossReferenced);
            // These are the document type's scripts for the CrossReferenced hook. The parameter is
            // omitted, not sent empty, when there are no scripts or none serialize to an element.
            if (scripts != null && scripts.Count > 0)
            {
                ElementList scriptElements = _scriptHookSerializer.CreateElementList(scripts);
                if (scriptElements.Count > 0)
                {
                    SoaResponse.AddParameter("CrossReferenceScripts", scriptElements);
                }
            }
        }

        /// <summary>
        /// Returns the document properties for the given rendition.
        /// They don't check permissions.
        /// </summary>
        /// <param name="rendition">The rendition for which we want the properties.</param>
        /// <returns>The appropriately filled in properties.</returns>
        private DocumentProperties getRenderingDocumentProperties(Rendition rendition)
        {
            // Requests direct, document type and capture review data. Within this class the result
            // is used only for the native-format decision in GetDocumentProperties and is not sent
            // itself.
            return DocumentProperties.GetDocumentProperties(
                                        Session, rendition,
                                        DocumentProperties.QueryFlags.QueryDirect |
                                        DocumentProperties.QueryFlags.QueryDocumentType |
                                        DocumentProperties.QueryFlags.QueryCaptureReview);
        }
        /// <summary>
        /// Tells if this document can be opened in text format or not
        /// </summary>
        private bool determineIfTextFormatIsAllowed(Rendition rendition)
        {
            // Decided only by the file type's display type. Document type options and image masks
            // play no part here, unlike the native-format check.
            return rendition.FileType.DisplayType == DisplayType.Text;
        }

        /// <summary>
        /// Tells if this document can be opened in the native format or not
        /// </summary>
        private bool determineIfNativeFormatIsAllowed(Rendition rendition, DocumentProperties docProps)
        {
            // The display type is taken from the queried DisplayInfo rather than from the
            // rendition's file type, so it reflects what DocumentProperties resolved for this
            // rendition.
            DisplayType document_type = (DisplayType)docProps.DisplayInfo.DisplayTypeId;

            bool can_be_displayed_by_the_viewer =
                (document_type == DisplayType.Custom /* 0 */ ) ||
                (document_type == DisplayType.ASCMF /* 2 */) ||
                (document_type == DisplayType.Text /* 1 */ ) ||
                (document_type == DisplayType.Audio /* 4 */ ) ||
                (document_type == DisplayType.Video /* 5 */ ) ||
                (document_type == DisplayType.ExternalForms /* 14 */) ||
                (document_type == DisplayType.Media /* 12 */) ||
                (document_type == DisplayType.CompoundFile /* 44 */ ) ||
                (document_type == DisplayType.CADDocument /* 40 */ ) ||
                (document_type == DisplayType.XML /* 33 */ ) ||
                (document_type == DisplayType.PCLFormatted /* 24 */ ) ||
                (document_type == DisplayType.Mixed /* 16 */ ) ||
                (document_type == DisplayType.WIRMediaStreamCodec /* 65 */);

            // All three conditions must hold, so image masks veto native viewing even for a listed
            // display type with AllowNativeFormat set. For example, a Text document with
            // AllowNativeFormat true and masks applied returns false.
            bool mask_exists = rendition.Document.DocumentType.DoIApplyImageMasks(Session);

            return (can_be_displayed_by_the_viewer && docProps.RenderingInfo.AllowNativeFormat && !mask_exists);
        }

        /// <summary>
        /// Builds the document properties for the given rendition and
        /// writes a viewed entry to the audit trail.
        /// </summary>
        private Meldanix.Common.Core.Model.DocumentProperties GetDocumentProperties(Rendition rendition)
        {
            Meldanix.Common.Core.Model.DocumentProperties documentProperties = new Meldanix.Common.Core.Model.DocumentProperties();

            // Document type 55 combined with a file extension ending in xml is labelled
            // ListReport. The suffix test ignores case, so XML also matches. Every other rendition
            // gets the label that FileTypeToUnityDisplayType derives from its file type.
            if (rendition.Document.DocumentTypeID == 55L
                && rendition.FileExtension.EndsWith("xml", true, CultureInfo.InvariantCulture))
                documentProperties.DisplayType = "ListReport";
            else
                documentProperties.DisplayType = FileTypeToUnityDisplayType(rendition.FileType);

            documentProperties.FileType = rendition.FileType.Name;
            documentProperties.RevisionCount = rendition.Document.Revisions.Count;

            // The using disposes the override scope, so document type privilege checks resume
            // before the notes and rendering properties are read.
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
            {
                if (rendition.Document.LatestRevision != null)
                {
                    // The client expects to see the date of the latest revision even if the user can't
                    // modify the revision or see the revisions dialog.
                    documentProperties.LastRevisionDate = rendition.Document.LatestRevision.DefaultRendition.Date;
                }
            }
                
            // Notes whose type is flagged for medical records are left out. For example, five
            // notes of which two have such types give a count of 3.
            documentProperties.NoteCount = rendition.Notes.Where((n) => !n.NoteType.IsMedicalRecords).Count();

            DocumentProperties decoratedDocProps = getRenderingDocumentProperties(rendition);

            documentProperties.AllowNativeFormat = determineIfNativeFormatIsAllowed(rendition, decoratedDocProps);
            documentProperties.AllowTextFormat = determineIfTextFormatIsAllowed(rendition);
            documentProperties.IsRevisable = (rendition.Document.DocumentType.Options.Revisable);
            documentProperties.IsRenditionable = (rendition.Document.DocumentType.Options.Renditionable);
            documentProperties.KeywordLocation = (AutoDisplayKeywordLocation)rendition.Document.DocumentType.UIFlags;
            documentProperties.CreateNewDocument = rendition.Document.DocumentType.Options.CreateNewDocument;

            // AutoDisplayKw is set only when the document has auto-display keywords. Each keyword
            // becomes a localized kwname and kwvalue pair.
            if (rendition.Document.AutoDisplayKeywords.Count() > 0)
            {
                ElementList autoDisplayKeywordElements = _autoDisplayKeywordSerializer.CreateElementList(rendition.Document.AutoDisplayKeywords);
                documentProperties.SetValue("AutoDisplayKw", autoDisplayKeywordElements);
            }

            // DeterminePageCountForRendition reports 0 when it cannot decide. IsMultiPageDocument
            // is true only above 1, so both 0 and 1 read as a single page.
            documentProperties.PageCount = DeterminePageCountForRendition(rendition);
            documentProperties.IsMultiPageDocument = documentProperties.PageCount > 1;
            documentProperties.RevisionId = rendition.Revision.ID;
            documentProperties.RenditionId = rendition.ID;
            documentProperties.LastModified = rendition.Date;
            documentProperties.IsUnindexed = rendition.Document.Status == DocumentStatus.Unindexed;
            documentProperties.IsOcrFileType = DataCaptureUtility.IsOcrFileType((FileTypes)rendition.FileType.ID);
            documentProperties.IsReadOnly = rendition.Document.DocumentType.Options.ReadOnly;

            // DocumentTypeName stays unset for unindexed documents.
            if (!documentProperties.IsUnindexed)
            {
                documentProperties.DocumentTypeName = rendition.Document.DocumentType.NameLocalized;
            }

            // The rendition's own extension is used when it is present. Otherwise the file type's
            // default extension is used.
            documentProperties.Extension = StringUtils.IsNotNullOrEmpty(rendition.FileExtension) ? rendition.FileExtension : rendition.FileType.Extension;

            // Every call saves a viewed audit entry, including calls from the DICOM and VNA
            // property services. Building properties twice in one request therefore records two
            // views.
            DocModViewed docModViewedEntry = AuditEntry.NewEntry<DocModViewed>(Session);
            docModViewedEntry.Document = rendition.Document;
            docModViewedEntry.Save();

            return documentProperties;
        }

        /// <summary>
        /// Returns the native data of a page together with the lock and revision state of the document.
        /// </summary>
        [ServiceMethod("GetPageData"),
        ServiceParameter("documentId", true),
        ServiceParameter("pageId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("lockdocument"),
        ServiceParameter("pageData", true, ServiceParameterDirection.Response),
        ServiceParameter("lockacquired", true, ServiceParameterDirection.Response),
        ServiceParameter("userwithlock", true, ServiceParameterDirection.Response),
        ServiceParameter("documentId", ServiceParameterDirection.Response),
        ServiceParameter("pageId", ServiceParameterDirection.Response),
        ServiceParameter("revisionId", ServiceParameterDirection.Response),
        ServiceParameter("renditionId", ServiceParameterDirection.Response),
        ServiceParameter("isLatestRendition", ServiceParameterDirection.Response),
        ServiceParameter("isLatestRevision", ServiceParameterDirection.Response),
        ServiceParameter("hasModifyRights", ServiceParameterDirection.Response)
        ]
        void GetPageData()
        {
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);
            // pageId arrives as a long and is narrowed with Convert.ToInt32, which throws
            // OverflowException above Int32.MaxValue. The value indexes the rendition's page
            // collection directly.
            int pageId = Convert.ToInt32(GetRequestProperty("pageId", 0L));
            DocumentPage page = rendition.Pages[pageId];

            DocumentDataProvider ddp = new DocumentDataProvider(Session);
            // Native page data is requested with no overlay and the Image content type. The
            // serializer below adds the file type's command line through its state argument.
            GetPageProperties pageGetData = new GetPageProperties();
            pageGetData.OverlayProperties.OverlaySettings = OverlaySetting.NoOverlay;
            pageGetData.GeneralProperties.ContentType = ContentType.Image;
            PageData pageData = ddp.GetPage(page.Rendition, page, pageGetData);

            // Locking is on unless the client sends lockdocument false. When it is off,
            // lockacquired is reported as true and userwithlock as empty.
            bool lockDoc = GetRequestProperty("lockdocument", true);
            bool hasModifyRights = Meldanix.Core.User.GetDocumentTypePrivileges(Session, DocumentPrivilege.Modify, rendition.Document.DocumentTypeID);
            SoaResponse.AddParameter("hasModifyRights", hasModifyRights);

            bool lockAcquired = true;
            string userWithLock = string.Empty;
            if (lockDoc)
            {
                DocumentLockStatus lockStatus;
                // tryGetLockIfNeeded attempts a lock only for office file types on the latest
                // revision. For any other rendition it returns false with a null status, so
                // userwithlock stays empty.
                lockAcquired = tryGetLockIfNeeded(Session, rendition, false, out lockStatus);
                if (!lockAcquired && lockStatus != null && lockStatus.UserWithLock != null)
                {
                    userWithLock = lockStatus.UserWithLock.Name;
                }
            }

            SoaResponse.AddParameter("lockacquired", lockAcquired);
            SoaResponse.AddParameter("userwithlock", userWithLock);
            SoaResponse.AddParameter("pageData", _pageDataSerializer.CreateElement(pageData, page.Rendition.FileType.CommandLine));
            SoaResponse.AddParameter("documentId", rendition.Document.ID);
            SoaResponse.AddParameter("pageId", (long)pageId);
            // revisionId and renditionId echo the request values, so a caller that omitted them
            // gets -1 back. documentId and isLatestRevision come from the loaded rendition.
            SoaResponse.AddParameter("revisionId", revisionId);
            SoaResponse.AddParameter("renditionId", renditionId);
            SoaResponse.AddParameter("isLatestRevision", rendition.Revision.ID == rendition.Document.LatestRevisionID);

            // LatestRevision is read under the view-privilege override so the flag can be computed
            // even when the user cannot view that revision. The using ends the override.
            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
            {
                bool isLatestRendition = rendition.Document.LatestRevision != null
                    && rendition.Document.LatestRevision.DefaultRendition.ID == rendition.ID;
                SoaResponse.AddParameter("isLatestRendition", isLatestRendition);
            }
        }

        /// <summary>
        /// Returns the data of the first page of two revisions of a document.
        /// </summary>
        [ServiceMethod("GetMultipleRevisionsPageData"),
        ServiceParameter("documentId", true),
        ServiceParameter("firstRevisionId", true),
        ServiceParameter("firstRenditionId"),
        ServiceParameter("secondRevisionId", true),
        ServiceParameter("secondRenditionId"),
        ServiceParameter("firstRevisionPageData", true, ServiceParameterDirection.Response),
        ServiceParameter("secondRevisionPageData", true, ServiceParameterDirection.Response)
        ]
        void GetMultipleRevisionsPageData()
        {
            long documentId = GetRequestProperty("documentId", -1L);
            long firstRevisionId = GetRequestProperty("firstRevisionId", -1L);
            long firstRenditionId = GetRequestProperty("firstRenditionId", -1L);
            long secondRevisionId = GetRequestProperty("secondRevisionId", -1L);
            long secondRenditionId = GetRequestProperty("secondRenditionId", -1L);

            // Each revision is resolved on its own and contributes its first page. Neither lookup
            // takes a lock or writes an audit entry.
            PageData firstPageData = getPageDataForDocument(documentId, firstRevisionId, firstRenditionId);
            PageData secondPageData = getPageDataForDocument(documentId, secondRevisionId, secondRenditionId);

            // No state argument is passed, so commandLine is empty in both elements.
            SoaResponse.AddParameter("firstRevisionPageData", _pageDataSerializer.CreateElement(firstPageData));
            SoaResponse.AddParameter("secondRevisionPageData", _pageDataSerializer.CreateElement(secondPageData));
        }

        /// <summary>
        /// Returns the first page, Pages[0], as Image content without overlay. renditionId defaults
        /// to -1 for callers that pass only a revision.
        /// </summary>
        private PageData getPageDataForDocument(long documentId, long revisionId, long renditionId = -1L)
        {
            DocumentPage page = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId).Pages[0];

            DocumentDataProvider ddp = new DocumentDataProvider(Session);
            GetPageProperties pageGetData = new GetPageProperties();
            pageGetData.OverlayProperties.OverlaySettings = OverlaySetting.NoOverlay;
            pageGetData.GeneralProperties.ContentType = ContentType.Image;

            return ddp.GetPage(page.Rendition, page, pageGetData);
        }

        /// <summary>
        /// Tries to lock the latest revision of a document for modification.
        /// </summary>
        [ServiceMethod("LockDocument"),
        ServiceParameter("documentID", true),
        ServiceParameter("revisionID"),
        ServiceParameter("renditionID"),
        ServiceParameter("lockAcquired", true, ServiceParameterDirection.Response),
        ServiceParameter("userWithLock", ServiceParameterDirection.Response)
        ]
        void lockDocument()
        {
            long documentId = GetRequestProperty("documentID", -1L);
            long revisionId = GetRequestProperty("revisionID", -1L);
            long renditionId = GetRequestProperty("renditionID", -1L);

            bool lockAcquired = false;
            Rendition rendition = null;
            try
            {
                // If the lookup throws ApplicationException, rendition is still null, and the call
                // answers lockAcquired false with no holder name.
                rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false, true);
            }
            catch (ApplicationException)
            {
                if (rendition == null)
                {
                    SoaResponse.AddParameter("lockAcquired", lockAcquired);
                    return;
                }
            }

            // Only the latest revision is lockable. For an older revision the method skips this
            // block and reports false.
            if (rendition.Revision.ID == rendition.Document.LatestRevisionID)
            {
                bool hasModifyRights = Meldanix.Core.User.GetDocumentTypePrivileges(Session, DocumentPrivilege.Modify, rendition.Document);
                bool canModifyTextReport = false;
                // Without general modify rights, a TextReport rendition can still be locked when
                // the user holds the ModifyTextReports client privilege. Read-only document types
                // block both paths.
                if (!hasModifyRights)
                {
                    canModifyTextReport = rendition.FileTypeID == (long)FileTypes.TextReport
                        && Meldanix.Core.User.AccessPermissionsWithOverrides(Session, ClientPrivilege.ModifyTextReports);
                }

                if ((hasModifyRights || canModifyTextReport) && !rendition.Document.DocumentType.Options.ReadOnly)
                {
                    DocumentLockStatus lockStatus;
                    // A lock this user already holds counts as acquired, so reopening a document
                    // the user has locked succeeds.
                    lockAcquired = rendition.Document.TryLock(LockTypes.Document, out lockStatus)
                        || lockStatus.Status == DocumentLock.AlreadyLockedByUser;

                    // The lock holder is examined only for file types whose supported checkout
                    // type is not CheckInCheckOut. There, a persistent lock owned by the current
                    // user counts as acquired; for any other holder, the holder's display name is
                    // returned.
                    if (!lockAcquired && lockStatus.UserWithLock != null
                        && EDMCheckoutUtility.GetSupportedCheckoutType(rendition.FileTypeID, (long)rendition.DisplayType) != EDMCheckoutType.CheckInCheckOut)
                    {
                        if (lockStatus.PersistentLock != null && lockStatus.UserWithLock.ID == Session.User.ID)
                        {
                            lockAcquired = true;
                        }
                        else
                        {
                            SoaResponse.AddParameter("userWithLock", lockStatus.UserWithLock.DisplayName);
                        }
                    }
                }
            }

            SoaResponse.AddParameter("lockAcquired", lockAcquired);
        }

        /// <summary>
        /// Locks the latest revision of an office document if the user may modify it.
        /// </summary>
        public static bool tryGetLockIfNeeded(Session session, Rendition rendition, bool overrideModifyRights, out DocumentLockStatus status)
        {
            // status is assigned only when a lock attempt is made. Callers must handle null, as
            // GetPageData does.
            status = null;
            bool lockAcquired = false;

            if (rendition.Revision.ID == rendition.Document.LatestRevisionID)
            {
                // overrideModifyRights skips the modify privilege lookup, but the office check
                // still applies. Only Doc, Ppt, Xls and Pub renditions are locked, using the
                // OfficeEdit lock type.
                if ((overrideModifyRights || Meldanix.Core.User.GetDocumentTypePrivileges(session, DocumentPrivilege.Modify, rendition.Document.DocumentTypeID))
                    && isOfficeDocument(rendition.FileType))
                {
                    DocumentLockStatus lockStatus;
                    lockAcquired = rendition.Document.TryLock(LockTypes.OfficeEdit, out lockStatus)
                        || lockStatus.Status == DocumentLock.AlreadyLockedByUser;
                    status = lockStatus;
                }
            }

            return lockAcquired;
        }

        /// <summary>
        /// Appends the revision id, a comma and the file type id. Revision 12 with file type 3
        /// gives "12,3", with no trailing separator. The same builder is returned, so calls can be
        /// chained.
        /// </summary>
        private static StringBuilder addVersion(StringBuilder soFar, Rendition add)
        {
            soFar.Append(Convert.ToString(add.RevisionID));
            soFar.Append(",");
            soFar.Append(Convert.ToString(add.FileTypeID));
            return soFar;
        }

        /// <summary>
        /// Returns the page information of a rendition.
        /// </summary>
        [ServiceMethod("GetPages"),
        ServiceParameter("documentId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("pages", true, ServiceParameterDirection.Response)
        ]
        void GetPages()
        {
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);

            addPagesToResponse(documentId, revisionId, renditionId, false);
        }

        /// <summary>
        /// overrideSecurity is passed to the rendition lookup, and GetPages always passes false.
        /// count is the determined page count, which is 0 when it cannot be determined.
        /// </summary>
        private void addPagesToResponse(long documentId, long revisionId, long renditionId, bool overrideSecurity)
        {
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, overrideSecurity, false);
            long pageCount = DeterminePageCountForRendition(rendition);

            Element pages = new Element("pages");
            pages.Properties.Add("count", pageCount);
            pages.Properties.Add("documentId", documentId);
            pages.Properties.Add("documentTypeId", rendition.Document.DocumentTypeID);
            // These are the caller's ids, possibly -1, not the ids of the resolved rendition.
            pages.Properties.Add("revisionId", revisionId);
            pages.Properties.Add("renditionId", renditionId);

            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
            {
                bool isLatestRendition = rendition.Document.LatestRevision != null
                    && rendition.Document.LatestRevision.DefaultRendition.ID == rendition.ID;
                pages.Properties.Add("isLatestRendition", isLatestRendition);
            }

            pages.Properties.Add("isLatestRevision", rendition.Revision.ID == rendition.Document.LatestRevisionID);

            // Blank pages are reported only for ASCMF renditions, as page numbers joined by
            // semicolons. Blank pages 2 and 5 give "2;5", and no blank pages give an empty string.
            if (rendition.FileType.DisplayType == DisplayType.ASCMF)
            {
                List<long> blankPageIds = rendition.Pages.Where(page => page.IsBlank).Select(page => page.Page).ToList();
                pages.Properties.Add("blankPageIds", string.Join(";", blankPageIds));
            }

            SoaResponse.AddParameter("pages", pages);
        }

        /// <summary>
        /// Returns scaled images for a range of pages of a rendition.
        /// </summary>
        [ServiceMethod("GetThumbnailImagePageData"),
        ServiceParameter("documentId", true),
        ServiceParameter("pageRange", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("scaleToWidth"),
        ServiceParameter("scaleToHeight"),
        ServiceParameter("imageDataList", true, ServiceParameterDirection.Response),
        ServiceParameter("documentId", true, ServiceParameterDirection.Response),
        ServiceParameter("revisionId", true, ServiceParameterDirection.Response),
        ServiceParameter("renditionId", true, ServiceParameterDirection.Response),
        ServiceParameter("isLatestRendition", true, ServiceParameterDirection.Response),
        ServiceParameter("isLatestRevision", true, ServiceParameterDirection.Response)
        ]
        void GetThumbnailImagePageData()
        {
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);
            // Width and height default to -1 and are passed unchanged into the ResizeStyle below.
            int scaleToWidth = Convert.ToInt32(GetRequestProperty("scaleToWidth", -1L));
            int scaleToHeight = Convert.ToInt32(GetRequestProperty("scaleToHeight", -1L));
            // The range has the form first-last with zero-based page ids. The default "0-0" asks
            // for the first page only.
            string pageRange = GetRequestProperty("pageRange", "0-0");

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId);
            long pageCount = DeterminePageCountForRendition(rendition);

            long firstPage;
            long lastPage = 0;
            PageRangeSet pageRangeSet = new PageRangeSet();
            extractPageRange(pageRange, out firstPage, out lastPage);

            // A range that starts past the end returns early with an empty imageData value, and no
            // ids or list are added. With 5 pages, "5-6" stops here.
            if (firstPage >= pageCount)
            {
                SoaResponse.AddParameter("imageData", string.Empty);
                return;
            }

            // The end of the range is clamped to the last page. With 5 pages, "2-9" becomes pages
            // 2 to 4.
            if (lastPage >= pageCount)
            {
                lastPage = pageCount - 1;
            }
            pageRangeSet.AddRange(firstPage, lastPage);

            SoaResponse.AddParameter("documentId", rendition.Document.ID);
            SoaResponse.AddParameter("revisionId", rendition.Revision.ID);
            SoaResponse.AddParameter("renditionId", rendition.ID);

            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
            {
                bool isLatestRendition = false;
                if (rendition.Document.LatestRevision != null && rendition.Document.LatestRevision.DefaultRendition.ID == rendition.ID)
                {
                    isLatestRendition = true;
                }
                SoaResponse.AddParameter("isLatestRendition", isLatestRendition);
            }

            SoaResponse.AddParameter("isLatestRevision", rendition.Revision.ID == rendition.Document.LatestRevisionID);

            DocumentDataProvider ddp = new DocumentDataProvider(Session);
            GetPageProperties pageGetData = new GetPageProperties();
            pageGetData.OverlayProperties.OverlaySettings = OverlaySetting.NoOverlay;
            pageGetData.GeneralProperties.ContentType = ContentType.Tif;
            // Thumbnails are rendered bitonal color only, with image masks applied, and scaled
            // best-fit within the requested size.
            pageGetData.ImageProperties.RenderingStrategy = ImageRenderingStrategy.BitonalColorOnly;
            pageGetData.ImageProperties.RenderImageMasks = true;
            pageGetData.ImageProperties.ResizeInformation = new ResizeStyle(ResizeMethod.Bestfit, scaleToWidth, scaleToHeight, ResizeConstraint.MaxSize);

            // A RawImagesAllowed setting that is absent or not a boolean means raw images are
            // allowed.
            bool returnRawImages;
            if (bool.TryParse(ConfigurationManager.AppSettings["RawImagesAllowed"], out returnRawImages))
            {
                pageGetData.ImageProperties.ReturnRawImageIfPossible = returnRawImages;
            }
            else
            {
                pageGetData.ImageProperties.ReturnRawImageIfPossible = true;
            }

            // Quality defaults to 80. A CompressionQuality setting that is present but not numeric
            // makes Convert.ToInt64 throw FormatException.
            long compressionQuality = 80;
            if (ConfigurationManager.AppSettings["CompressionQuality"] != null)
            {
                compressionQuality = Convert.ToInt64(ConfigurationManager.AppSettings["CompressionQuality"]);
            }
            pageGetData.ImageProperties.CompressionQuality = compressionQuality;

            PageDataList pageDataList = ddp.GetPages(rendition, pageRangeSet, pageGetData);

            ElementList imageDataList = new ElementList("pages");
            // Page ids count up from firstPage in the order GetPages returns the pages, so the
            // list is taken to follow the requested range. For "2-4" the elements get 2, 3 and 4.
            long pageId = firstPage;
            foreach (PageData pageData in pageDataList)
            {
                Element pageElement = new Element("page");
                // Each stream is pooled and only its id is returned. The client fetches each
                // page's bytes by that id.
                StreamedFile streamedFile = new StreamedFile(pageData.Stream, pageData.Stream.Length);
                StreamService.AddStreamedFileToPool(streamedFile);
                pageElement["pageID"] = pageId++;
                pageElement["file"] = streamedFile.Id.ToString();
                imageDataList.Add(pageElement);
            }

            SoaResponse.AddParameter("imageDataList", imageDataList);
        }

        private void extractPageRange(string pageRangeString, out long firstPage, out long lastPage)
        {
            // The string is split at the first hyphen only, so "3-7" gives 3 and 7. A string with
            // no hyphen has one part, and reading the second throws IndexOutOfRangeException.
            // Non-numeric parts make Convert.ToInt64 throw FormatException.
            string[] bounds = pageRangeString.Split(new char[] { '-' }, 2);
            firstPage = Convert.ToInt64(bounds[0]);
            lastPage = Convert.ToInt64(bounds[1]);
        }

        /// <summary>
        /// Returns the image data of a single page of a rendition.
        /// </summary>
        [ServiceMethod("GetImagePageData"),
        ServiceParameter("documentId", true),
        ServiceParameter("pageId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("applyOverlay"),
        ServiceParameter("guardPageCount"),
        ServiceParameter("forceTiffOutput"),
        ServiceParameter("ignoreMasking", DefaultValue = "false"),
        ServiceParameter("scaleToWidth"),
        ServiceParameter("scaleToHeight"),
        ServiceParameter("imageData", true, ServiceParameterDirection.Response),
        ServiceParameter("documentId", ServiceParameterDirection.Response),
        ServiceParameter("pageId", ServiceParameterDirection.Response),
        ServiceParameter("revisionId", ServiceParameterDirection.Response),
        ServiceParameter("renditionId", ServiceParameterDirection.Response),
        ServiceParameter("isLatestRendition", ServiceParameterDirection.Response),
        ServiceParameter("isLatestRevision", ServiceParameterDirection.Response),
        ServiceParameter("docToOverlayScale", ServiceParameterDirection.Response)
        ]
        void GetImagePageData()
        {
            // pageId is a required parameter and is read straight from the request. The remaining
            // values fall back to their defaults.
            long pageId = Convert.ToInt64(SoaRequest["pageId"]);
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);
            bool guardPageCount = GetRequestProperty("guardPageCount", false);
            bool forceTiffOutput = GetRequestProperty("forceTiffOutput", false);
            bool ignoreMasking = GetRequestProperty("ignoreMasking", false);
            int scaleToWidth = Convert.ToInt32(GetRequestProperty("scaleToWidth", -1L));
            int scaleToHeight = Convert.ToInt32(GetRequestProperty("scaleToHeight", -1L));

            // The negated guardPageCount is passed as the lookup's last flag, so the guard setting
            // also changes how the rendition is loaded.
            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId, revisionId, renditionId, false, !guardPageCount);

            // The guard trips only when the count is known, so a pageCount of 0 skips it. With 3
            // pages, pageId 3 returns an empty imageData and no other parameters.
            if (guardPageCount)
            {
                long pageCount = DeterminePageCountForRendition(rendition);
                if (pageCount > 0 && pageId >= pageCount)
                {
                    SoaResponse.AddParameter("imageData", string.Empty);
                    return;
                }
            }

            bool isPrintStreamFileType = rendition.FileType.IsPrintStreamFileType;
            // Print-stream and these single-page types use the first DocumentPage object. The
            // logical pageId still goes to the serializer, which asks the provider for that page
            // by number.
            bool isSinglePageFileType = rendition.FileType.DisplayType == DisplayType.Mixed
                || rendition.FileType.FileTypeID == FileTypes.PDF
                || rendition.FileType.FileTypeID == FileTypes.Doc
                || rendition.FileType.FileTypeID == FileTypes.Ppt
                || rendition.FileType.FileTypeID == FileTypes.Xls
                || rendition.FileType.FileTypeID == FileTypes.Pub
                || rendition.FileType.FileTypeID == FileTypes.AuditReport;

            DocumentPage page = isPrintStreamFileType || isSinglePageFileType
                ? rendition.Pages.First()
                : DocumentPage.GetDocumentPageForRendition(Session, rendition, pageId);

            OverlayItem overlayItem = rendition.Document.GetOverlayItem();
            bool displayOverlay = false;
            if (overlayItem != null)
            {
                // An overlay whose view flag covers this kind of file is always shown. Otherwise
                // the client's applyOverlay decides. If the client omits it, the default is
                // TextDefaultOn for print-stream files and ImageDefaultOn for others, because &&
                // binds tighter than ||.
                if ((isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ViewOnText) == OverlayItem.Flags.ViewOnText)
                    || (!isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ViewOnImages) == OverlayItem.Flags.ViewOnImages))
                {
                    displayOverlay = true;
                }
                else
                {
                    displayOverlay = GetRequestProperty("applyOverlay", isPrintStreamFileType
                      && (overlayItem.ViewFlags & OverlayItem.Flags.TextDefaultOn) == OverlayItem.Flags.TextDefaultOn
                      || !isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ImageDefaultOn) == OverlayItem.Flags.ImageDefaultOn);
                }
            }

            // A new table is built for each call because the serializer adds keys with
            // Hashtable.Add, which throws on an existing key. The table carries inputs into the
            // serializer and brings DocToOverlayScale, DPI and raw-image results back.
            Hashtable state = new Hashtable();
            state.Add("session", Session);
            state.Add("displayOverlay", displayOverlay);
            state.Add("logicalPageId", pageId);
            state.Add("forceTiffOutput", forceTiffOutput);
            state.Add("dataSource", Session.DataSourceName);
            state.Add("ignoreMasking", ignoreMasking);
            state.Add("scaleToWidth", scaleToWidth);
            state.Add("scaleToHeight", scaleToHeight);

            SoaResponse.AddParameter("imageData", _imagePageDataSerializer.CreateElement(page, state));

            // The fileId value of _imagePageDataSerializer writes DocToOverlayScale and defaults
            // it to 1 by 1, so it exists once CreateElement has run. It is formatted with five
            // decimals in the current culture; with a period separator the default gives
            // "1.00000;1.00000".
            SizeF docToOverlayScale = (SizeF)state["DocToOverlayScale"];
            SoaResponse.AddParameter("docToOverlayScale", string.Format("{0:F5};{1:F5}", docToOverlayScale.Width, docToOverlayScale.Height));
            SoaResponse.AddParameter("documentId", rendition.Document.ID);
            SoaResponse.AddParameter("pageId", pageId);
            SoaResponse.AddParameter("revisionId", rendition.Revision.ID);
            SoaResponse.AddParameter("renditionId", rendition.ID);

            using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
            {
                bool isLatestRendition = false;
                if (rendition.Document.LatestRevision != null && rendition.Document.LatestRevision.DefaultRendition.ID == rendition.ID)
                {
                    isLatestRendition = true;
                }
                SoaResponse.AddParameter("isLatestRendition", isLatestRendition);
            }

            SoaResponse.AddParameter("isLatestRevision", rendition.Revision.ID == rendition.Document.LatestRevisionID);
        }

        /// <summary>
        /// Serializes the properties of the given note into an element
        /// to be appended onto the soa response.
        /// </summary>
        internal static Element FillElementFromNote(Session session, Note note)
        {
            // Builds one flat Element per note from the note and its NoteType, under the fixed key
            // names that the client reads.
            Element noteEle = new Element("Note");
            NoteType type = note.NoteType;

            // The creation time uses a fixed pattern with the invariant culture, so the string
            // does not vary with the server's culture.
            noteEle.Properties.Add("creationDateTime", note.CreationDateTime.ToString("M/dd/yyyy h:mm:ss tt", CultureInfo.InvariantCulture));
            noteEle.Properties.Add("displayName", note.DisplayName);
            noteEle.Properties.Add("documentRevisionID", note.DocumentRevisionID);
            noteEle.Properties.Add("fontID", type.FontID);
            noteEle.Properties.Add("height", note.Size.Height);
            noteEle.Properties.Add("iconID", type.IconID);
            noteEle.Properties.Add("ID", note.ID);
            noteEle.Properties.Add("noteColor", type.NoteColor);
            noteEle.Properties.Add("noteDisplayFlags", Convert.ToInt64(type.NoteTypeDisplayFlag));
            noteEle.Properties.Add("noteFlags", Convert.ToInt64(note.NoteFlags));
            noteEle.Properties.Add("noteFlavor", Convert.ToInt64(type.NoteFlavor));
            noteEle.Properties.Add("noteText", note.Text);
            noteEle.Properties.Add("noteTitle", note.NameLocalized);
            noteEle.Properties.Add("noteTypeID", type.ID);
            noteEle.Properties.Add("noteTypeName", type.NameLocalized);
            noteEle.Properties.Add("pageID", note.Page);
            noteEle.Properties.Add("privileges", Convert.ToInt64(note.GetPrivileges()));
            // Some keys depend on the note flavor. Cover and last-page cover notes carry the
            // stapled document id, and missing-page-info notes carry their text. Other flavors get
            // neither key.
            switch (type.NoteFlavor)
            {
                case NoteTypeFlavor.Cover:
                case NoteTypeFlavor.CoverLastPage:
                        noteEle.Properties.Add("stapleDocumentID", note.StapledDocumentID);
                    break;
                case NoteTypeFlavor.MedRecordsMissingPageInfo:
                        noteEle.Properties.Add("missingInfoText", note.GetMedRecordsMissingInfoText());
                    break;
            }
            noteEle.Properties.Add("userID", note.UserID);
            noteEle.Properties.Add("width", note.Size.Width);
            noteEle.Properties.Add("xPos", note.Position.X);
            noteEle.Properties.Add("yPos", note.Position.Y);

            // Font details are looked up only for a positive FontID. A note type without a font
            // sends only fontID.
            if (type.FontID > 0)
            {
                FontSettings fontInfo = FontUtility.GetFontInfo(session.DataSourceName, type.FontID);
                noteEle.Properties.Add("fontCharset", fontInfo.Charset);
                noteEle.Properties.Add("fontFaceName", fontInfo.FaceName);
                noteEle.Properties.Add("fontHeight", fontInfo.Height);
                noteEle.Properties.Add("fontItalic", fontInfo.Italics);
                noteEle.Properties.Add("fontPitchAndFamily", fontInfo.PitchAndFamily);
                noteEle.Properties.Add("fontStrikethrough", fontInfo.Strikeout);
                noteEle.Properties.Add("fontUnderline", fontInfo.Underline);
                noteEle.Properties.Add("fontWeight", (int)fontInfo.Weight);
            }

            return noteEle;
        }

        /// <summary>
        /// Service used to get the thumbnail data of a single page
        /// </summary>
        [ServiceMethod("GetThumbnailPageData"),
        ServiceParameter("documentId", true),
        ServiceParameter("pageId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("applyOverlay"),
        ServiceParameter("contentType"),
        ServiceParameter("imageData", true, ServiceParameterDirection.Response)
        ]
        private void GetThumbnailPageData()
        {
            // Declare initial variables to be reused
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId,
                revisionId, renditionId);

            var pageId = Convert.ToInt64(SoaRequest["pageId"]);
            string contentType = GetRequestProperty("contentType", string.Empty);
            OverlayItem overlayItem = rendition.Document.GetOverlayItem();

            bool displayOverlay = false;

            bool isPrintStreamFileType = rendition.FileType.IsPrintStreamFileType;
            DocumentPage page;
            // Print-stream renditions use the first page object. For other renditions pageId is
            // cast to int and indexes Pages directly. In both cases the logical page id goes into
            // the state for the serializer.
            if (isPrintStreamFileType)
            {
                page = rendition.Pages[0];
            }
            else
            {
                page = rendition.Pages[(int)pageId];
            }
            // Uses the same overlay rule as GetImagePageData: the view flag for this kind of file
            // forces the overlay, and otherwise applyOverlay decides, with the matching default
            // flag.
            if (overlayItem != null)
            {
                if ((isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ViewOnText) == OverlayItem.Flags.ViewOnText)
                    || (!isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ViewOnImages) == OverlayItem.Flags.ViewOnImages))
                {
                    displayOverlay = true;
                }
                else
                {
                    displayOverlay = GetRequestProperty("applyOverlay", isPrintStreamFileType
                      && (overlayItem.ViewFlags & OverlayItem.Flags.TextDefaultOn) == OverlayItem.Flags.TextDefaultOn
                      || !isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ImageDefaultOn) == OverlayItem.Flags.ImageDefaultOn);
                }
            }

            // No context key is added, so the serializer does not apply its 500-pixel imaging
            // resize. An empty contentType lets the serializer choose Tif or Image.
            Hashtable state = new Hashtable();
            state.Add("session", Session);
            state.Add("displayOverlay", displayOverlay);
            state.Add("logicalPageId", pageId);
            state.Add("contentType", contentType);

            SoaResponse.AddParameter("imageData",
              _thumbnailPageDataSerializer.CreateElement(page, state));
        }
        /// <summary>
        /// Service used to get thumbnail data from a collection of pages
        /// </summary>
        [ServiceMethod("GetThumbnailPageDataList"),
        ServiceParameter("PDPs", true),
        ServiceParameter("applyOverlay"),
        ServiceParameter("contentType"),
        ServiceParameter("pageLimit"),
        ServiceParameter("imageDataList", true, ServiceParameterDirection.Response),
        ServiceParameter("displayTypeSupported", ServiceParameterDirection.Response)
        ]
        private void GetThumbnailPageDataList()
        {
            // Declare initial variables to be reused
            ElementList requestedItems = new ElementList("imageDataList");
            // Each PDPs element names a document by Docid and may list pages in PageInfo.
            // Thumbnails for all documents go into one flat list in request order.
            ElementList inputList = GetRequestElementList("PDPs");

            foreach (var pdpEle in inputList)
            {
                long documentID = Convert.ToInt64(pdpEle.GetProperty("Docid"));
                Document doc = DocumentHelper.GetDocument(Session, documentID);
                // Uses the latest revision and its default rendition. The override lets the
                // rendition id be read even without view rights on that revision.
                long revisionID = doc.LatestRevisionID;
                long renditionId;

                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
                    renditionId = doc.Revisions[revisionID].DefaultRendition.ID;

                string contentType = GetRequestProperty("contentType", string.Empty);
                OverlayItem overlayItem = doc.GetOverlayItem();

                bool displayOverlay = false;

                // When the rendition's display type is media, return support is false
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
                {
                    DisplayType displayType = doc.Revisions[revisionID].Renditions[renditionId].FileType.DisplayType;
                    // A media rendition stops the whole request. The response reports
                    // displayTypeSupported as false and carries whatever thumbnails earlier
                    // documents already added.
                    if (displayType.Equals(DisplayType.Media))
                    {
                        SoaResponse.AddParameter("displayTypeSupported", false);
                        SoaResponse.AddParameter("imageDataList", requestedItems);
                        return;
                    }
                }

                bool isPrintStreamFileType;

                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewPrivileges))
                    isPrintStreamFileType = doc.Revisions[revisionID].Renditions[renditionId].FileType.IsPrintStreamFileType;

                // Same overlay rule as the single-page services, evaluated per document with that
                // document's overlay item.
                if (overlayItem != null)
                {
                    if ((isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ViewOnText)
                        == OverlayItem.Flags.ViewOnText)
                        || (!isPrintStreamFileType && (overlayItem.ViewFlags & OverlayItem.Flags.ViewOnImages)
                        == OverlayItem.Flags.ViewOnImages))
                    {
                        displayOverlay = true;
                    }
                    else
                    {
                        displayOverlay = GetRequestProperty("applyOverlay", isPrintStreamFileType
                          && (overlayItem.ViewFlags & OverlayItem.Flags.TextDefaultOn) ==
                          OverlayItem.Flags.TextDefaultOn
                          || !isPrintStreamFileType
                          && (overlayItem.ViewFlags & OverlayItem.Flags.ImageDefaultOn) ==
                          OverlayItem.Flags.ImageDefaultOn);
                    }
                }

                Object pagesObject = pdpEle.GetProperty("PageInfo");
                // Without PageInfo, the list is built as "0:1:..." up to the smaller of the page
                // count and pageLimit. With 10 pages and pageLimit 3 it is "0:1:2". With pageLimit
                // left at 0 the builder still starts with 0, so one thumbnail is returned.
                if (pagesObject == null)
                {
                    int pageLimit = Convert.ToInt32(GetRequestProperty("pageLimit", 0L));
                    
                    // Read the page count while allowing restricted access
                    int actualPageCount;
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(
                            new List<DocumentPrivilege> { DocumentPrivilege.ViewPrivileges, DocumentPrivilege.ModifyPrivileges }))
                        actualPageCount = doc.DefaultRenditionOfLatestRevision.Pages.Count > pageLimit
                            ? pageLimit : doc.DefaultRenditionOfLatestRevision.Pages.Count;

                    StringBuilder tokenizedIds = new StringBuilder();
                    tokenizedIds.Append(0);

                    for (int i = 1; i < actualPageCount; i++)
                    {
                        // Build up the list of page numbers to be returned
                        tokenizedIds.AppendFormat(":{0}", i);
                    }

                    pagesObject = tokenizedIds.ToString();
                }

                // Ids are colon separated. Entries that are not integers, or are negative, are
                // skipped, so "0:x:-1:4" yields pages 0 and 4.
                string[] pageIDs = pagesObject.ToString().Split(new char[] {':'});
                foreach (string pageID in pageIDs)
                {
                    int logicalPageID = -1;
                    if (int.TryParse(pageID, out logicalPageID) && logicalPageID > -1)
                    {
                        Hashtable state = new Hashtable();
                        state.Add("session", Session);
                        state.Add("displayOverlay", displayOverlay);
                        state.Add("logicalPageId", logicalPageID);
                        state.Add("contentType", contentType);
                        // The imaging context makes the serializer resize each thumbnail to 500
                        // pixels wide.
                        state.Add("context", "imaging");

                        Element pageElement = new Element("imageData");
                        // Reads the default rendition of the latest revision under both view and
                        // modify privilege overrides. logicalPageID indexes Pages, so an id beyond
                        // the page count fails here.
                        using (Session.Security.OverrideDocumentTypePrivilegeChecks(
                            new List<DocumentPrivilege> { DocumentPrivilege.ViewPrivileges, DocumentPrivilege.ModifyPrivileges }))
                            pageElement = _thumbnailPageDataSerializer.CreateElement(doc.DefaultRenditionOfLatestRevision.Pages[logicalPageID], state);

                        requestedItems.Add(pageElement);
                    }
                }
            }

            SoaResponse.AddParameter("imageDataList", requestedItems);
        }

        [ServiceMethod("SavePageTransforms"),
        ServiceParameter("documentId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("transformList", true)
        ]
        private void SavePageTransforms()
        {
            long documentID = GetRequestProperty("documentId", -1L);
            long revisionID = GetRequestProperty("revisionId", -1L);
            long renditionID = GetRequestProperty("renditionId", -1L);

            // The rendition's editor is requested for Modify and cast with as to
            // PageBasedDocumentEditor. Every transform is queued on it, and the single Execute
            // after the loop applies them together.
            PageBasedDocumentEditor _editor = DocumentHelper.GetRenditionFromIds(Session, documentID,
                revisionID, renditionID).GetDocumentEditor(DocumentEditor.Action.Modify, true) as PageBasedDocumentEditor;
            foreach (Element transform in GetRequestElementList("transformList"))
            {
                int pageNumber = Convert.ToInt32(transform["PageNumber"]);
                // Only types 5 and 4 are acted on, and any other ModificationType is ignored. A
                // flip reads the Flip key, and a rotation reads the lowercase rotation key.
                int modificationType = Convert.ToInt32(transform["ModificationType"]);
                // Page flipped
                if (modificationType == 5)
                {
                    PageFlip flipOpt = (PageFlip)Convert.ToInt32(transform["Flip"]);
                    _editor.SetPageFlip(pageNumber, flipOpt);
                }
                // Page rotated
                if (modificationType == 4)
                {
                    PageRotation rotationOpt = (PageRotation)Convert.ToInt32(transform["rotation"]);
                    // The rotation is stored permanently, not as a viewing setting.
                    _editor.SetPageRotation(pageNumber, rotationOpt, RotationSettingMode.Permanent);
                }
            }

            _editor.Execute();
        }

        /// <summary>
        /// Executes a cross reference at the given position of a page and returns
        /// the referenced documents together with their display columns.
        /// </summary>
        [ServiceMethod("ExecuteCrossReference"),
        ServiceParameter("documentId", true),
        ServiceParameter("pageId", true),
        ServiceParameter("revisionId"),
        ServiceParameter("renditionId"),
        ServiceParameter("absoluteXOffset", true),
        ServiceParameter("absoluteYOffset", true),
        ServiceParameter("bitDepth", true),
        ServiceParameter("hasOverlay", true),
        ServiceParameter("displayColumns", true, ServiceParameterDirection.Response),
        ServiceParameter("documents", true, ServiceParameterDirection.Response)
        ]
        void ExecuteCrossReference()
        {
            // Declare initial variables to be reused
            long documentId = GetRequestProperty("documentId", -1L);
            long revisionId = GetRequestProperty("revisionId", -1L);
            long renditionId = GetRequestProperty("renditionId", -1L);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, documentId,
                revisionId, renditionId);

            // BitDepth of the image in the viewer
            int bitDepth = (int)GetRequestProperty("bitDepth", 1L);
            bool textFormat = (rendition.FileType.DisplayType == DisplayType.Text);
            long pageId = GetRequestProperty("pageId", (long)0);
            bool hasOverlay = GetRequestProperty("hasOverlay", false);
            // The offsets must arrive as strings. They are cast and then parsed with the invariant
            // culture.
            long x = Convert.ToInt64((string)SoaRequest["absoluteXOffset"],
                CultureInfo.InvariantCulture);
            long y = Convert.ToInt64((string)SoaRequest["absoluteYOffset"],
                CultureInfo.InvariantCulture);
            // For images deeper than one bit that are not text, the client's coordinates are
            // doubled before the lookup, so an offset of 150,40 becomes 300,80.
            if (bitDepth > 1 && !textFormat)
            {
                x *= 2;
                y *= 2;
            }

            DocumentDataProvider ddp = new DocumentDataProvider(Session);
            // Get Cross Reference Results 
            ElementList documentElements = new ElementList();
            // Default outputs when there are either no Cross Referenced Documents
            // or an exception thrown during the process
            ElementList displayColumnsElementList = DocumentDisplayColumns.Default.DisplayColumns;
            // Any exception is logged and swallowed. The finally block always sends displayColumns
            // and documents, so a failure reaches the client as an empty default result.
            try
            {
                using (CrossReferenceResults results = ddp.CrossReference(rendition.Document, pageId, x, y, hasOverlay))
                {
                    if (results != null)
                    {
                        DocumentList documentList = results.GetDocuments();
                        DocumentDisplayColumns documentDisplayColumns = DocumentDisplayColumnsHelper.FromResults(results);
                        displayColumnsElementList = documentDisplayColumns.DisplayColumns;
                        // With DisplayItems, documents are serialized with the result's own
                        // columns and per-item display values. Without them the default serializer
                        // is used, while the result's columns are still returned.
                        if (results.DisplayItems != null)
                        {
                            DisplayItemIndexer displayInfoIndexer = new DisplayItemIndexer(results.DisplayItems);
                            documentElements = documentDisplayColumns.Serializer.CreateElementList(documentList, displayInfoIndexer.GetEnumerator());
                        }
                        else
                        {
                            documentElements = DocumentDisplayColumns.Default.Serializer.CreateElementList(documentList);
                        }
                    }
                }
            }
            catch (Exception error)
            {
                ErrorViewerWriter.Write(error);
            }
            finally
            {
              // ElementList of the documents in the focus table
              SoaResponse.AddParameter("displayColumns",
                displayColumnsElementList);
              SoaResponse.AddParameter("documents", documentElements);
            }
        }

        /// <summary>
        /// Returns true if the viewer should show the warning message when trying to save a document when locked.
        /// Returns false otherwise.
        /// </summary>
        [ServiceMethod("ShowLockMsg"),
        ServiceParameter("DocTypeId"),
        ServiceParameter("DocId"),
        ServiceParameter("showLockMsg", true, ServiceParameterDirection.Response)
        ]
        void showMessageWhenLockedConfig()
        {
            // When no document type id is sent, the type is taken from the document named by
            // docId.
            long docTypeId = GetRequestProperty("docTypeId", (long)0);
            long docId = GetRequestProperty("docId", (long)0);
            if (docTypeId == 0)
            {
                docTypeId = Document.FromID(Session, docId).DocumentType.ID;
            }

            // Do not show the message if the configuration has been turned off (i.e. RevisionFlags is the bitmask flag checked).
            bool showMsg = FlagUtility.IsFlagSet(DocumentType.FromID(Session.DataSourceName, docTypeId).RawRevisionFlags,
               Meldanix.RevisionFlags.
               RevCheckoutShowMsgOnSaveWht);
            SoaResponse.AddParameter("showLockMsg", showMsg);
        }

        /// <summary>
        /// Returns whether the given document is active.
        /// </summary>
        [ServiceMethod("IsDocumentActive"),
        ServiceParameter("DocId", true),
        ServiceParameter("IsDocActive", true, ServiceParameterDirection.Response)]
        void isDocumentActive()
        {
            long DocId = GetRequestProperty("DocId", 0L);
            SoaResponse.AddParameter("IsDocActive", isDocumentActive(Session, DocId));
        }

        /// <summary>
        /// Determine if WOPI editing capabilities are configured on this server.
        /// </summary>
        [ServiceMethod("IsWopiEnabled"),
        ServiceParameter("IsWopiEnabled", true, ServiceParameterDirection.Response)]
        void isWopiConfigured()
        {
            // WOPI objects are initialized lazily, with this session, by the first call that finds
            // the module uninitialized. The file type check below does the same.
            if (!Meldanix.Core.Wopi.WopiModule.Initialized)
            {
                Meldanix.Core.Wopi.WopiModule.InitializeWopiObjects(Session);
            }
            SoaResponse.AddParameter("IsWopiEnabled", Meldanix.Core.Wopi.WopiModule.WopiEnabled);
        }

        /// <summary>
        /// Determine if WOPI editing capabilities are configured for the supplied file extension.
        /// </summary>
        [ServiceMethod("IsFileTypeSupportedByWopi"),
        ServiceParameter("FileExtension", true),
        ServiceParameter("IsFileTypeSupportedByWopi", true, ServiceParameterDirection.Response)]
        void isFileTypeSupportedByWopi()
        {
            if (!Meldanix.Core.Wopi.WopiModule.Initialized)
            {
                Meldanix.Core.Wopi.WopiModule.InitializeWopiObjects(Session);
            }
            // The && short-circuits, so the extension lookup runs only when WOPI is enabled. A
            // missing FileExtension is checked as an empty string.
            bool result = Meldanix.Core.Wopi.WopiModule.WopiEnabled &&
                          Meldanix.Core.Wopi.WopiModule.IsFileTypeSupported(GetRequestProperty("FileExtension", string.Empty).ToString());
            SoaResponse.AddParameter("IsFileTypeSupportedByWopi", result);
        }

        #region Helper methods

        /// <summary>
        /// Determines the page count for a given rendition of a document
        /// using all tools available.
        /// 
        /// If the determination fails, page count will return 0.
        /// If the determination results in more than 0 pages, that value will be
        /// returned.
        /// </summary>
        /// <param name="rendition">Rendition to get page count from</param>
        /// <returns>Page count, or 0 if it could not be determined.</returns>
        private long DeterminePageCountForRendition(Rendition rendition)
        {
            DocumentProperties.QueryParameters options = new DocumentProperties.QueryParameters();

            long pageCount;

            // Extra counting work is switched on only where it applies. PDF gets OLE page counting
            // when both the OLEDocumentType and CoreDataCapture licenses are accessible, and text
            // display types get text page counting.
            if (rendition.FileType.FileTypeID == FileTypes.PDF)
            {
                LicenseManager licenseManager = LicenseManager.GetLicenseManager(Session.DataSourceName);
                if (licenseManager.IsProductLicenseAccessible(Session, ProductType.OLEDocumentType) &&
            licenseManager.IsProductLicenseAccessible(Session, ProductType.CoreDataCapture))
                {
                    options.GetPageCountForOLE = true;
                }
            }
            else if (rendition.FileType.DisplayType == DisplayType.Text)
            {
                options.GetPageCountForText = true;
            }

            var viewerModule = new Meldanix.Core.Canvas.Viewer.ViewerModule(Session);
            pageCount = viewerModule.DeterminePageCount(rendition, options);
            // A zero or negative count is reported as 0, so -1 returns 0.
            return pageCount <= 0 ? 0 : pageCount;
        }

        /// <summary>
        /// Converts a file type into a text value representing the type of file.
        /// This is used by the client to determine viewing settings, outputing
        /// to certain context, etc.
        /// </summary>
        /// <param name="fileType">The file type of the document</param>
        /// <returns>Text represeting the types of files we support</returns>
        public static string FileTypeToUnityDisplayType(FileType fileType)
        {
            // Branch order matters. ASCMF and file types that need conversion are reported as
            // Image before any other display type test, so a print-stream, DocumentAuditTrail or
            // AFP file type is Image whatever its display type.
            if (fileType.DisplayType == DisplayType.ASCMF || needsConversion(fileType))
                return "Image";
            else if (fileType.DisplayType == DisplayType.PCLFormatted ||
                fileType.DisplayType == DisplayType.AFP)
                return "EForm";
            else if (fileType.DisplayType == DisplayType.UnityForms)
                return "UnityForm";
            else if (fileType.DisplayType == DisplayType.HTMLStream ||
                fileType.DisplayType == DisplayType.MIMEHTMLStream)
                return "Html";
            else if (fileType.DisplayType == DisplayType.ExternalForms ||
                fileType.DisplayType == DisplayType.Media)
            {
                // Within ExternalForms and Media, media is recognized by the AVI, MPEG or WAV file
                // type or by an extension suffix compared ignoring case. Office types, PDF and
                // AuditReport are checked next, and anything else is OLE. Later, CompoundFile maps
                // to EngineeringDrawing when UseExternalViewer is set and to CADDocument
                // otherwise.
                if (fileType.FileTypeID == FileTypes.AVI ||
                    fileType.FileTypeID == FileTypes.MPEG ||
                    fileType.Extension.EndsWith(ExtensionString.avi, StringComparison.OrdinalIgnoreCase) ||
                    fileType.Extension.EndsWith(ExtensionString.mpg, StringComparison.OrdinalIgnoreCase) ||
                    fileType.Extension.EndsWith(ExtensionString.mp4, StringComparison.OrdinalIgnoreCase) ||
                    fileType.Extension.EndsWith(ExtensionString.mp3, StringComparison.OrdinalIgnoreCase) ||
                    fileType.Extension.EndsWith(ExtensionString.wmv, StringComparison.OrdinalIgnoreCase) ||
                    fileType.Extension.EndsWith(ExtensionString.wav, StringComparison.OrdinalIgnoreCase) ||
                    fileType.Extension.EndsWith(ExtensionString.mov, StringComparison.OrdinalIgnoreCase) ||
                    fileType.FileTypeID == FileTypes.WAV)
                    return "Media";
                else if (isOfficeDocument(fileType))
                    return "Office";
                else if (fileType.FileTypeID == FileTypes.PDF)
                    return "PDF";
                else if (fileType.FileTypeID == FileTypes.AuditReport)
                    return "Unsupported";
                else
                    return "OLE";
            }
            else if (fileType.DisplayType == DisplayType.Mixed)
                return "PDF";
            else if (fileType.DisplayType == DisplayType.PCLPrinter)
                return "PhysicalRecord";
            else if (fileType.DisplayType == DisplayType.Custom)
                return "Custom";
            else if (fileType.DisplayType == DisplayType.EngineeringDrawing)
                return "CADDocument";
            else if (fileType.DisplayType == DisplayType.CompoundFile)
                return fileType.UseExternalViewer ? "EngineeringDrawing" :
                    "CADDocument";
            else if (fileType.DisplayType == DisplayType.XML)
                return "XML";
            else if (fileType.DisplayType == DisplayType.ZippedMHTML)
                return "ZippedHtmlArchive";
            else if (fileType.DisplayType == DisplayType.DICOMStudy)
                return "DICOMStudy";
            else if (fileType.DisplayType == DisplayType.VNADICOMStudy)
                return "VNADICOMStudy";
            else if (fileType.DisplayType == DisplayType.WIRMediaStreamCodec)
                return "MediaStream";
            else if (fileType.DisplayType == DisplayType.DGN)
                return "CADDocument";
            // Reached by every display type that matched no branch above.
            return "Unsupported";
        }

        /// <summary>
        /// Determine if we're an office document type in our conditionals.
        /// </summary>
        private static bool isOfficeDocument(FileType filetype)
        {
            // Only Doc, Ppt, Xls and Pub count. This decides both the Office label in
            // FileTypeToUnityDisplayType and whether tryGetLockIfNeeded takes an OfficeEdit lock.
            switch (filetype.FileTypeID)
            {
                    // FileType.IsWord() is set to TRUE for DOCX, we don't want that.
                case FileTypes.Doc:
                case FileTypes.Ppt:
                case FileTypes.Xls:
                case FileTypes.Pub:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Tells if the file type has to be converted before it can be viewed as an image.
        /// </summary>
        private static bool needsConversion(FileType fileType)
        {
            // True for print-stream types, DocumentAuditTrail and AFP. These are labelled Image
            // and, unless the client names a content type, fetched as Tif by the image and
            // thumbnail serializers.
            return (fileType.IsPrintStreamFileType ||
                    (fileType.FileTypeID == FileTypes.DocumentAuditTrail) ||
                    (fileType.FileTypeID == FileTypes.AFP)
                   );
        }

        private static Size characterSize(String name, DocumentPage page, Hashtable stateTable)
        {
            // Without an overlay, a fixed 10 by 10 size is returned. Otherwise the overlay's view
            // font is sized for the DPI stored under name in the state, falling back to 96 when
            // that entry is missing or is not a boxed long.
            OverlayItem overlayItem = page.Document.GetOverlayItem();
            if (overlayItem == null)
                return new Size(10, 10);

            FontSettings fontInfo = FontUtility.GetFontInfo(((Session)stateTable["session"]).DataSourceName, overlayItem.FontIDView);

            return fontInfo.GetFontSizeForDPI((stateTable[name] as long?) ?? 96);
        }

        internal static bool isDocumentActive(Session session, long documentId)
        {
            // A document is current if is not deleted
            Document document = Document.FromID(session, documentId);
            // A null lookup result, or any status other than Committed, gives false.
            return document != null && document.Status == DocumentStatus.Committed;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// The fileId value fetches the page, pools its stream and stores DocToOverlayScale,
        /// isRawImage, dpiX, dpiY and firstLineInPage in the caller's state table. The later
        /// isRawImage, displayInfo, dpiX and dpiY values read those entries.
        /// </summary>
        [ServiceParameterSerializer("GetImagePageData", "imageData")]
        static ElementSerializer<DocumentPage> _imagePageDataSerializer =
            ElementSerializerFactory.BuildSerializer<DocumentPage>()
            .AddValue("fileId",
                (page, state) =>
                {
                    Hashtable htState = (Hashtable)state;
                    long logicalPageId = (long)htState["logicalPageId"];
                    bool forceTiffOutput = (bool)htState["forceTiffOutput"];

                    DocumentDataProvider ddp = new DocumentDataProvider((Session)htState["session"]);
                    GetPageProperties pageGetData = new GetPageProperties();
                    if ((bool)htState["displayOverlay"])
                    {
                        pageGetData.OverlayProperties.OverlaySettings = OverlaySetting.Overlay;
                    }
                    else
                    {
                        pageGetData.OverlayProperties.OverlaySettings = OverlaySetting.NoOverlay;
                    }
                    bool ignoreMasking = (bool)htState["ignoreMasking"];

                    int scaleToWidth = Convert.ToInt32(htState["scaleToWidth"]);
                    int scaleToHeight = Convert.ToInt32(htState["scaleToHeight"]);

                    // Generates a file of type raw/tiff when needsConversion is true
                    if (forceTiffOutput || needsConversion(page.Rendition.FileType))
                    {
                        pageGetData.GeneralProperties.ContentType = ContentType.Tif;
                    }
                    else
                    {
                        pageGetData.GeneralProperties.ContentType = ContentType.Image;
                    }

                    // Uses the same RawImagesAllowed and CompressionQuality handling as
                    // GetThumbnailImagePageData. Here, masks are rendered unless ignoreMasking is
                    // set, and resizing happens only for a positive width.
                    string rawImagesConfigSetting = ConfigurationManager.AppSettings["RawImagesAllowed"];

                    bool returnRawImages;
                    if (bool.TryParse(rawImagesConfigSetting, out returnRawImages))
                    {
                        pageGetData.ImageProperties.ReturnRawImageIfPossible = returnRawImages;
                    }
                    else
                    {
                        // if the AppSettings key doesn't exist, we will by default return raw images
                        pageGetData.ImageProperties.ReturnRawImageIfPossible = true;
                    }

                    // Set up JPEG Compression settings
                    pageGetData.ImageProperties.RenderingStrategy = ImageRenderingStrategy.BitonalColorOnly;
                    long compressionQuality = 80;
                    if (ConfigurationManager.AppSettings["CompressionQuality"] != null)
                    {
                        compressionQuality = Convert.ToInt64(ConfigurationManager.AppSettings["CompressionQuality"]);
                    }
                    pageGetData.ImageProperties.CompressionQuality = compressionQuality;
                    if (ignoreMasking)
                    {
                        pageGetData.ImageProperties.RenderImageMasks = false;
                    }

                    // Only the width decides whether to resize; the height is passed as sent.
                    // Width 800 with height -1 resizes, while width -1 skips resizing.
                    if (scaleToWidth > 0)
                    {
                        pageGetData.ImageProperties.ResizeInformation = new ResizeStyle(ResizeMethod.Bestfit, scaleToWidth, scaleToHeight, ResizeConstraint.MaxSize);
                    }

                    PageData pageData = ddp.GetPage(page.Rendition, logicalPageId, pageGetData);
                    SizeF? ptObject = pageGetData.OverlayProperties.DocumentToOverlayScale;
                    // The scale is stored before the null check, so GetImagePageData finds it even
                    // when no page came back; without a provider scale it is 1 by 1. A null page
                    // returns an empty fileId and adds no DPI entries.
                    htState["DocToOverlayScale"] = ptObject ?? new SizeF(1f, 1f);
                    if (pageData == null)
                        return string.Empty;

                    // Each axis takes the image DPI if it is positive, else the text DPI left in
                    // the request properties after GetPage, else 72. An image at 0 DPI with XDPI 0
                    // reports 72 horizontally.
                    long horizontalDpi = 72, verticalDpi = 72;
                    if (pageData.ImageProperties.HorizontalDPI > 0)
                    {
                        horizontalDpi = pageData.ImageProperties.HorizontalDPI;
                    }
                    else if (pageGetData.TextProperties.XDPI > 0)
                    {
                        horizontalDpi = (long)pageGetData.TextProperties.XDPI;
                    }

                    if (pageData.ImageProperties.VerticalDPI > 0)
                    {
                        verticalDpi = pageData.ImageProperties.VerticalDPI;
                    }
                    else if (pageGetData.TextProperties.YDPI > 0)
                    {
                        verticalDpi = (long)pageGetData.TextProperties.YDPI;
                    }

                    // Hashtable.Add throws if these keys already exist, so one state table serves
                    // exactly one page.
                    htState.Add("isRawImage", pageData.ImageProperties.IsRawImage);
                    htState.Add("dpiX", horizontalDpi);
                    htState.Add("dpiY", verticalDpi);
                    htState.Add("firstLineInPage", pageData.GeneralProperties.PageLineOffSet);

                    StreamedFile streamedFile = new StreamedFile(pageData.Stream, pageData.Stream.Length);
                    StreamService.AddStreamedFileToPool(streamedFile);

                    return streamedFile.Id.ToString();
                })
            .AddValue("canToggleOverlay",
                (page) =>
                {
                    bool textFormat = (page.Rendition.FileType.DisplayType == DisplayType.Text);
                    OverlayItem overlayItem = page.Document.GetOverlayItem();

                    if (textFormat && overlayItem != null)
                    {
                        return (((overlayItem.ViewFlags & OverlayItem.Flags.ViewOnText) != OverlayItem.Flags.ViewOnText)
                            && ((overlayItem.ViewFlags & OverlayItem.Flags.ViewOnText) != OverlayItem.Flags.ViewOnText));
                    }
                    else if (!textFormat && overlayItem != null)
                    {
                        // For non-text pages, the overlay can be toggled only when neither
                        // PrintOnImages nor ViewOnImages is set. A page with no overlay item gets
                        // false.
                        return (((overlayItem.ViewFlags & OverlayItem.Flags.PrintOnImages) != OverlayItem.Flags.PrintOnImages)
                                && ((overlayItem.ViewFlags & OverlayItem.Flags.ViewOnImages) != OverlayItem.Flags.ViewOnImages));
                    }

                    return false;
                })
            .AddValue("isOverlayEnabled", (page, state) => (bool)((Hashtable)state)["displayOverlay"])
            .AddValue("isText", (page) => (page.Rendition.FileType.DisplayType == DisplayType.Text))
            .AddValue("isFlippedVertically", (page) => (page.Flip & PageFlip.FlipVertical) == PageFlip.FlipVertical)
            .AddValue("isFlippedHorizontally", (page) => (page.Flip & PageFlip.FlipHorizontal) == PageFlip.FlipHorizontal)
            .AddValue("rotation",
                (page) =>
                {
                    int rotation = 0;
                    // Rotate90 and Rotate180 are flags that add up: both set gives 270, and
                    // neither set gives 0.
                    if ((page.Rotation & PageRotation.Rotate90) == PageRotation.Rotate90)
                    {
                        rotation += 90;
                    }
                    if ((page.Rotation & PageRotation.Rotate180) == PageRotation.Rotate180)
                    {
                        rotation += 180;
                    }
                    return rotation;
                })
            .AddValue("isRawImage",
                (page, state) =>
                {
                    bool isRawImage = false;
                    Hashtable pageDataTable = (Hashtable)state;
                    // The entry is missing when no page data was fetched, and that case gives
                    // false.
                    if (pageDataTable["isRawImage"] != null)
                    {
                        isRawImage = (bool)pageDataTable["isRawImage"];
                    }
                    return isRawImage;
                })
            .AddValue("displayInfo", (page, state) => _displayInfoSerializer.CreateElement(page, state))
            .AddValue("dpiX", (page, state) => (long)((Hashtable)state)["dpiX"])
            .AddValue("dpiY", (page, state) => (long)((Hashtable)state)["dpiY"])
            .CreateSerializer();

        /// <summary>
        /// Each auto-display keyword becomes a localized name and value pair.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentProperties", "AutoDisplayKw")]
        static ElementSerializer<Keyword> _autoDisplayKeywordSerializer =
            ElementSerializerFactory.BuildSerializer<Keyword>()
            .AddValue("kwname", (k) => k.KeywordType.GetLocalizedName())
            .AddValue("kwvalue", (k) => k.GetLocalizedString())
            .CreateSerializer();

        /// <summary>
        /// Reduces a FileType to one displayType value, using the same mapping as
        /// GetDocumentProperties.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentProperties", "docProps")]
        static ElementSerializer<FileType> _fileTypeSerializer =
            ElementSerializerFactory.BuildSerializer<FileType>()
            .AddValue("displayType", (fileType) => FileTypeToUnityDisplayType(fileType))
            .CreateSerializer();

        /// <summary>
        /// Runs inside the image serializer's displayInfo value with the same state table, so it
        /// can read displayOverlay, dpiX, dpiY and firstLineInPage set during the page fetch.
        /// </summary>
        static ElementSerializer<DocumentPage> _displayInfoSerializer =
            ElementSerializerFactory.BuildSerializer<DocumentPage>()
            .AddValue("linesPerPage", (page) => DocumentTypeProperties.GetDocumentTypeProperties(page.Document).LinesPerPage)
            .AddValue("firstLineInPage", (page, state) =>
            {
                Hashtable stateTable = (Hashtable)state;
                // -1 when the page fetch stored no line offset.
                return stateTable["firstLineInPage"] != null ? (long)stateTable["firstLineInPage"] : -1;
            })
            .AddValue("fontWidth",
                (page, state) =>
                {
                    Hashtable stateTable = (Hashtable)state;
                    // With the overlay shown, character width comes from the overlay font at the
                    // stored horizontal DPI. Otherwise it comes from the document type's rendering
                    // settings. fontHeight below does the same with dpiY.
                    if ((bool)stateTable["displayOverlay"])
                    {
                        return characterSize("dpiX", page, stateTable).Width;
                    }
                    DocumentProperties documentProps = DocumentProperties.GetDocumentProperties((Session)stateTable["session"], page.Rendition, DocumentProperties.QueryFlags.QueryDocumentType);
                    return documentProps.RenderingInfo.FontWidth;
                })
            .AddValue("fontHeight",
                (page, state) =>
                {
                    Hashtable stateTable = (Hashtable)state;
                    if ((bool)stateTable["displayOverlay"])
                    {
                        return characterSize("dpiY", page, stateTable).Height;
                    }
                    DocumentProperties documentProps = DocumentProperties.GetDocumentProperties((Session)stateTable["session"], page.Rendition, DocumentProperties.QueryFlags.QueryDocumentType);
                    return documentProps.RenderingInfo.FontHeight;
                })
            .AddValue("overlayXOffset",
                (page, state) =>
                {
                    // Both margins are 0 when the document has no overlay item.
                    OverlayItem overlayItem = page.Document.GetOverlayItem();
                    return (overlayItem != null ? overlayItem.LeftMarginView : 0);
                })
            .AddValue("overlayYOffset",
                (page, state) =>
                {
                    OverlayItem overlayItem = page.Document.GetOverlayItem();
                    return (overlayItem != null ? overlayItem.TopMarginView : 0);
                })
            .AddValue("allowMarkups", (page) => (page.Document.DocumentType.Options.AllowMarkups && page.FileType != FileType.FromID(page.Session.DataSourceName, FileTypes.DocumentAuditTrail)))
            .AddValue("allowRedactBitmaps", (page) => (page.Document.DocumentType.Options.AllowRedactBitmaps))
            .AddValue("isImageRenderedPDF", (page) => (page.FileType == FileType.FromID(page.Session.DataSourceName, FileTypes.DocumentAuditTrail)))
            .AddValue("allowRevisions", (page) => (page.Document.DocumentType.Options.Revisable))
            .AddValue("isTrueImage", (page) => (page.FileType.DisplayType == DisplayType.ASCMF))
            .AddValue("isCreditOrDebit", (page) =>
            {
                // Only the document type ids in the second group return true. The first group and
                // every unlisted id return false.
                switch (page.Document.DocumentType.ID)
                {
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                        return false;
                    case 28:
                    case 29:
                    case 33:
                    case 35:
                    case 36:
                    case 37:
                    case 38:
                    case 39:
                    case 41:
                    case 43:
                    case 44:
                    case 45:
                    case 46:
                    case 48:
                    case 49:
                        return true;
                }
                return false;
            })
            .AddValue("isSearchable", (page) =>
            {
                // Searchable only for the listed HTML, RTF, MIME HTML, HTML family, Docx, Xlsx,
                // Pptx and Word RTF file types.
                switch ((FileTypes)page.FileType.FileTypeID)
                {
                    case FileTypes.HTML:
                    case FileTypes.RtfFrmtd:
                    case FileTypes.MIMEHTML:
                    case FileTypes.HTMLFamily:
                    case FileTypes.Docx:
                    case FileTypes.Xlsx:
                    case FileTypes.Pptx:
                    case FileTypes.WordRtf:
                        return true;
                }
                return false;
            })
            .CreateSerializer();

        /// <summary>
        /// The file value fetches and pools one page per call. It reads session, displayOverlay,
        /// logicalPageId, contentType and an optional context from the state and writes nothing
        /// back.
        /// </summary>
        [ServiceParameterSerializer("GetThumbnailPageData", "imageData")]
        static ElementSerializer<DocumentPage> _thumbnailPageDataSerializer =
            ElementSerializerFactory.BuildSerializer<DocumentPage>()
            .AddValue("file",
                (page, state) =>
                {
                    Hashtable iState = (Hashtable)state;

                    DocumentDataProvider ddp = new DocumentDataProvider((Session)iState["session"]);
                    GetPageProperties pageGetData = new GetPageProperties();
                    int selectedPageIndex = -1;
                    // Parsing the string form accepts both the long id from GetThumbnailPageData
                    // and the int id from the list service. An unparsable value gives 0, because
                    // TryParse resets its out argument.
                    int.TryParse(iState["logicalPageId"].ToString(), out selectedPageIndex);
                    if ((bool)iState["displayOverlay"])
                    {
                        pageGetData.OverlayProperties.OverlaySettings = OverlaySetting.Overlay;
                    }
                    else
                    {
                        pageGetData.OverlayProperties.OverlaySettings = OverlaySetting.NoOverlay;
                    }
                    // Set the return content type from content type property set by client,
                    // otherwise content type is determined from the rendition file type
                    // as a fall-back.
                    string iStateContentType = iState["contentType"] as string;
                    // A client content type must be an exact ContentType member name, since
                    // Enum.Parse is case-sensitive here and throws on unknown names. An empty
                    // value falls back to Tif for types that need conversion and to Image
                    // otherwise.
                    if (iStateContentType.Length > 0)
                    {
                        pageGetData.GeneralProperties.ContentType = (ContentType)
                            Enum.Parse(typeof(ContentType), iStateContentType);
                    }
                    else if (needsConversion(page.Rendition.FileType))
                    {
                        pageGetData.GeneralProperties.ContentType = ContentType.Tif;
                    }
                    else
                    {
                        pageGetData.GeneralProperties.ContentType = ContentType.Image;
                    }

                    // Set up JPEG Compression settings
                    pageGetData.ImageProperties.RenderingStrategy = ImageRenderingStrategy.ColorMask;
                    // Thumbnails use the ColorMask strategy and a fixed quality of 70, ignoring
                    // the CompressionQuality setting.
                    pageGetData.ImageProperties.CompressionQuality = 70;
                    
                    // For the imaging context, load thumbnail images that are 500 pixels wide.
                    string context = iState["context"] as string;
                    if (context != null && context.Equals("imaging"))
                    {
                        pageGetData.ImageProperties.ResizeInformation = new ResizeStyle(ResizeMethod.Bestfit, 500, 0, ResizeConstraint.MaxSize);
                    }

                    PageData pageData = ddp.GetPage(page.Rendition, selectedPageIndex, pageGetData);

                    StreamedFile streamedFile = new StreamedFile(pageData.Stream, pageData.Stream.Length);
                    StreamService.AddStreamedFileToPool(streamedFile);

                    return streamedFile.Id.ToString();
                })
            .AddValue("displaytype",
                (page, state) =>
                {
                    // 0 when the page has no rendition or file type; otherwise the numeric
                    // DisplayType.
                    return (((page.Rendition != null) && (page.Rendition.FileType != null)) ? (long)page.Rendition.FileType.DisplayType : 0);
                })
            .CreateSerializer();

        /// <summary>
        /// Serializes page data that has already been fetched. Each CreateElement call pools the
        /// stream again, so serializing the same PageData twice yields two file ids.
        /// </summary>
        [ServiceParameterSerializer("GetPageData", "pageData")]
        public static ElementSerializer<PageData> _pageDataSerializer =
            ElementSerializerFactory.BuildSerializer<PageData>()
            .AddValue("fileId",
                (pageData) =>
                {
                    // fileLength below reports -1 for a stream that cannot seek.
                    StreamedFile streamedFile = new StreamedFile(pageData.Stream, pageData.Stream.Length);
                    StreamService.AddStreamedFileToPool(streamedFile);

                    return streamedFile.Id.ToString();
                })
            .AddValue("fileLength",
                (pageData) =>
                {
                    Stream stream = pageData.Stream;
                    return (stream.CanSeek ? stream.Length : -1L);
                })
            .AddValue("contentType", (pageData) => pageData.GeneralProperties.ContentType)
            .AddValue("commandLine",
               (pageData, state) =>
               {
                   // state carries the file type's command line from GetPageData. Callers that
                   // pass no state get an empty string.
                   return (state as string) ?? string.Empty;
               })
            .AddValue("extension", (pageData) => pageData.GeneralProperties.Extension)
            .CreateSerializer();

        /// <summary>
        /// Sends three ScriptHook properties under shorter names: UnityOperatorID as ID, KeyKeyType
        /// as Type and SequenceNumber as SeqNum.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentProperties", "CrossReferenceScripts")]
        [ServiceParameterSerializer("GetDocumentPropertiesIfAllowed", "CrossReferenceScripts")]
        static readonly ElementSerializer<ScriptHook> _scriptHookSerializer =
            ElementSerializerFactory.BuildSerializer<ScriptHook>()
                .AddProperty("UnityOperatorID").RenameTo("ID")
                .AddProperty("KeyKeyType").RenameTo("Type")
                .AddProperty("SequenceNumber").RenameTo("SeqNum")
                .CreateSerializer();
        #endregion

        /// <summary>
        /// Enum that defines what type of Printing Overlay Options are Available
        /// </summary>
        public enum PrintOverlayOption
        {
            None = 0,
            /// <summary>
            /// The members after None take the next values, 1 and 2.
            /// </summary>
            PrintOverlay,
            FaxOverlay
        }
    }
}
