/*
 * Serves the Core\Printing route of the canvas provider. Each service method reads request values,
 * queries the session or its data source, and writes elements to SoaResponse. Static element
 * serializers define which properties of print queues, print formats, fonts and renditions reach
 * the response, so changing what the client receives means changing those builders. The document
 * methods resolve a rendition from document, revision and rendition IDs. GetDocInfoRevInfos
 * expands a comma-separated list of document IDs into nodes built by createRevInfoNode, and
 * several of these lookups run inside a scope that overrides document-type view privilege checks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Core;
using Meldanix.Core.Canvas;
using Meldanix.Drawing;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Types.Serialization;
using Guard = Meldanix.Common.Guard;
#pragma warning disable CS0618 // Type or member is obsolete

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// The Printing service class.  This object will be created via reflection and will
    /// be used to execute requests that are received by Event Routing Services.
    /// </summary>
    [ServiceClass(typeof(CanvasProvider), "Core\\Printing")]
    internal class PrintingServiceClass : ServiceClassBase
    {
        /// <summary>
        /// Print queue serializer. Name is taken from the obsolete NameLocalized through a value
        /// selector, with the warning suppressed only for that call.
        /// </summary>
        private static readonly ElementSerializer<PrintQueue> _printQueueSerializer =
            ElementSerializerFactory.BuildSerializer<PrintQueue>()
                .AddProperty("ID")
#pragma warning disable CS0612 // Type or member is obsolete
                .AddValue("Name", pq => pq.NameLocalized)
#pragma warning restore CS0612 // Type or member is obsolete
                .AddProperty("IconID")
                .AddProperty("PrintQueueType")
                .AddProperty("PrintSizeWarning")
                .CreateSerializer();

        /// <summary>
        /// Print format serializer covering the format's margins, gutters, header options, overlay,
        /// paper and output settings. As for print queues, Name comes from NameLocalized.
        /// </summary>
        private static readonly ElementSerializer<PrintFormat> _printFormatSerializer =
            ElementSerializerFactory.BuildSerializer<PrintFormat>()
                .AddProperty("Border")
                .AddProperty("BottomMargin")
                .AddProperty("Duplex")
                .AddProperty("FontID")
                .AddProperty("HeaderOnTop")
                .AddProperty("HorizontalGutter")
                .AddProperty("ID")
#pragma warning disable CS0612 // Type or member is obsolete
                .AddValue("Name", pq => pq.NameLocalized)
#pragma warning restore CS0612 // Type or member is obsolete
                .AddProperty("LeftMargin")
                .AddProperty("NumberOfPrintColumns")
                .AddProperty("NumberOfPrintRows")
                .AddProperty("Orientation")
                .AddProperty("OverlayFaxCompatible")
                .AddProperty("OverlayID")
                .AddProperty("PaperSource")
                .AddProperty("PaperSize")
                .AddProperty("PrintAnnotationOnDocument")
                .AddProperty("PrintCurrentPageInHeader")
                .AddProperty("PrintDateInHeader")
                .AddProperty("PrintInColor")
                .AddProperty("PrintKeywords")
                .AddProperty("PrintNoteTextAfterDocument")
                .AddProperty("PrintNoteWindowOnDocument")
                .AddProperty("PrintOrder")
                .AddProperty("PrintTimeInHeader")
                .AddProperty("PrintTotalPagesInHeader")
                .AddProperty("TitlesOnFirstPageOnly")
                .AddProperty("PrintUserNameInHeader")
                .AddProperty("RightMargin")
                .AddProperty("ScaleOneToOne")
                .AddProperty("ShowDocumentOverlay")
                .AddProperty("SingleJob")
                .AddProperty("TextFontID")
                .AddProperty("Titles")
                .AddProperty("TopMargin")
                .AddProperty("UseHeader")
                .AddProperty("VerticalGutter")
                .CreateSerializer();

        /// <summary>
        /// Font serializer. FaceName is emitted under the key "name", and size is the absolute
        /// Height scaled by 96/72; for example, a Height of -12 gives 12 / 72 * 96 = 16. Italics is
        /// passed through unchanged, and Weight is cast to int.
        /// </summary>
        public static ElementSerializer<FontSettings> _fontSerializer =
            ElementSerializerFactory.BuildSerializer<FontSettings>()
                .AddProperty(nameof(FontSettings.FaceName)).RenameTo("name")
                .AddValue("size", font => (Convert.ToDouble(Math.Abs(font.Height), CultureInfo.InvariantCulture) / 72.0 * 96.0))
                .AddValue("italics", font => font.Italics)
                .AddValue("weight", font => (int)font.Weight)
                .CreateSerializer();

        /// <summary>
        /// Gets font info from font ID.
        /// </summary>
        [ServiceMethod("GetFont")]
        [ServiceParameter("fontID", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("font", true, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetFont()
        {
            // A missing fontID falls back to 0, which is passed unchanged to the font lookup.
            var fontId = GetRequestProperty("fontID", 0L);

            // The font info goes through the font serializer, so the client receives only name,
            // size, italics and weight.
            SoaResponse.AddParameter("font",
                _fontSerializer.CreateElementList(Meldanix.Core.FontUtility.GetFontInfo(Session.DataSourceName, fontId)));
        }

        /// <summary>
        /// Retrieves a list of print queues.
        /// </summary>
        [ServiceMethod("GetPrintQueues")]
        [ServiceParameter("printQueues", true, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetPrintQueues()
        {
            // The queues for the current session are serialized as a list using the print queue
            // serializer above.
            SoaResponse.AddParameter("printQueues",
                _printQueueSerializer.CreateElementList(PrintQueue.GetPrintQueues(Session)));
        }

        /// <summary>
        /// Retrieves a list of print formats.
        /// </summary>
        [ServiceMethod("GetPrintFormats")]
        [ServiceParameter("printFormats", true, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetPrintFormats()
        {
            // The formats for the current session are serialized as a list with every property
            // named in the print format serializer.
            SoaResponse.AddParameter(
                "printFormats",
                _printFormatSerializer.CreateElementList(PrintFormat.GetPrintFormats(Session)));
        }

        /// <summary>
        /// Retrieves a list of document types that have default overlays mapped to them.
        /// </summary>
        [ServiceMethod("GetDocTypesOverlayDefaults")]
        [ServiceParameter("overlayDefaults", true, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetDocTypesOverlayDefaults()
        {
            // Document types for the session. They are used below only as a membership check for
            // each overlay item's document type.
            var docTypes = DocumentType.GetDocumentTypes(Session);

            // Get overlay items for document types related to the current institution
            SystemProperties sysProps = SystemProperties.GetSystemProperties(Session.DataSourceName);
            // Institution filtering applies only when the system's institution level is above
            // None. Otherwise overlay items from every institution are kept.
            var _hasInstitutions = sysProps.InstitutionLevel > Meldanix.InstitutionLevel.None;

            // The Where is lazy, so this filter runs during the foreach below. An overlay item is
            // kept when its document type is found in docTypes and, when institutions are enabled,
            // its InstitutionID equals the current user's.
            IEnumerable<OverlayItem> overlayItems = OverlayItem.GetOverlayItems(Session.DataSourceName).Where(o =>
            {
                return (docTypes.Find(o.DocumentTypeID) != null) && (_hasInstitutions ? (Session.User.InstitutionID == o.InstitutionID) : true);
            });


            // Create overlay properties for document type from overlay items
            var overlayList = new ElementList("OverlayDefaults");
            foreach (var overlay in overlayItems)
            {
                // An overlay ID of 0 means there is no overlay of that kind. In that case the
                // matching flags are reported as 0, whatever they hold.
                bool hasPrintOverlay = (overlay.OverlayIDPrint != 0);
                bool hasFaxOverlay = (overlay.OverlayIDFax != 0);
                var element = new Element();

                element["doctypeId"] = overlay.DocumentTypeID;
                element["doctypeRevisionId"] = overlay.DocumentTypeRevisionID;
                // For example, an OverlayIDPrint of 0 with PrintFlags set still yields a
                // printFlags value of 0, while faxFlags is decided independently.
                element["printFlags"] = hasPrintOverlay ? (long)overlay.PrintFlags : 0L;
                element["faxFlags"] = hasFaxOverlay ? (long)overlay.FaxFlags : 0L;

                overlayList.Add(element);
            }

            SoaResponse.AddParameter("overlayDefaults",
                overlayList);
        }

        /// <summary>
        /// Serializer registered for the "info" out parameter of GetDocumentInfo. It describes the
        /// rendition's display type, whether it is an image or text type, and its document's type,
        /// revision and default print format.
        /// </summary>
        [ServiceParameterSerializer("GetDocumentInfo", "info")]
        private static ElementSerializer<Rendition> _infoSerializer =
            ElementSerializerFactory.BuildSerializer<Rendition>()
                .AddValue("displayType", (rendition => Viewer.FileTypeToUnityDisplayType(rendition.FileType)))
                .AddValue("isImageType", (rendition) => rendition.FileType.DisplayType == DisplayType.Image)
                .AddValue("isTextType", (rendition) => rendition.FileType.DisplayType == DisplayType.Text)
                .AddValue("docId", rendition => rendition.DocumentID)
                .AddValue("doctypeId", rendition => rendition.Document.DocumentTypeID)
                .AddValue("doctypeRevisionId", rendition => rendition.Document.DocumentTypeRevisionID)
                .AddValue("defaultPrintFormatId",
                    rendition => DocumentTypeProperties.GetDocumentTypeProperties(rendition.Document).DefaultPrintFormatID)
                .CreateSerializer();

        /// <summary>
        /// Gets info for the document, revision and rendition based on the ids.
        /// </summary>
        [ServiceMethod("GetDocumentInfo")]
        [ServiceParameter("documentId", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("revisionId", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("renditionId", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("info", true, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetDocumentInfo()
        {
            // revisionId and renditionId are optional, so -1 is passed when the client omits them,
            // and GetRenditionFromIds decides what that means.
            var docID = GetRequestProperty("documentId", -1L);
            var revID = GetRequestProperty("revisionId", -1L);
            var rendID = GetRequestProperty("renditionId", -1L);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, docID, revID, rendID);

            // CreateElement yields a single element here, unlike the list-producing serializer
            // calls in the other methods.
            var info = _infoSerializer.CreateElement(rendition);
            SoaResponse.AddParameter("info", info);
        }

        /// <summary>
        /// Get the viewable document display type.
        /// </summary>
        [ServiceMethod("GetDocumentProperties")]
        [ServiceParameter("documentId", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("revisionId", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("renditionId", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("name", true, Meldanix.Services.ServiceParameterDirection.Out)]
        [ServiceParameter("pageCount", false, Meldanix.Services.ServiceParameterDirection.Out)]
        [ServiceParameter("displayType", false, Meldanix.Services.ServiceParameterDirection.Out)]
        [ServiceParameter("error", false, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetDocumentProperties()
        {
            // Same ID handling as GetDocumentInfo: omitted optional IDs become -1 before the
            // rendition is resolved.
            var docID = GetRequestProperty("documentId", -1L);
            var revID = GetRequestProperty("revisionId", -1L);
            var rendID = GetRequestProperty("renditionId", -1L);

            Rendition rendition = DocumentHelper.GetRenditionFromIds(Session, docID, revID, rendID);

            //set the document name
            SoaResponse.AddParameter("name", rendition.Document.NameLocalized);

            //Set the displaytype
            SoaResponse.AddParameter("displayType", Viewer.FileTypeToUnityDisplayType(rendition.FileType));

            // Only rendering info is requested, which is enough to supply the page count.
            var rendInfo = DocumentProperties.GetDocumentProperties(Session, rendition, DocumentProperties.QueryFlags.RenderingInfo);
            SoaResponse.AddParameter("pageCount", rendInfo.RenderingInfo.PageCount);
        }

        /// <summary>
        /// Retrieves revisions, based on incoming parameters
        /// </summary>
        [ServiceMethod("GetDocInfoRevInfos")]
        [ServiceParameter("docIDs", true, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("revisionFilter", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("revisionViewed", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("fileTypeViewed", false, Meldanix.Services.ServiceParameterDirection.In)]
        [ServiceParameter("list", true, Meldanix.Services.ServiceParameterDirection.Out)]
        private void GetDocInfoRevInfos()
        {
            // revisionFilter selects a branch of the switch below: 0 for the latest revision, 1
            // for all matching revisions, 2 for the previously viewed version, and 3 for all
            // versions. Any other value adds nothing for the document.
            long revisionFilter = GetRequestProperty("revisionFilter", 0L);
            // Here -1 means the client did not say which revision it viewed or which file type to
            // match.
            long revisionViewed = GetRequestProperty("revisionViewed", -1L);
            long fileTypeViewed = GetRequestProperty("fileTypeViewed", -1L);

            var docIDsString = GetRequestProperty("docIDs", string.Empty);
            // Guard rejects a null or empty docIDs string. Each comma-separated piece must convert
            // to a long, and duplicates are dropped so the dictionary below never receives the
            // same key twice; for example, "5,7,5" becomes [5, 7].
            Guard.StringIsNotNullOrEmpty(docIDsString, "docIDs");
            List<long> docIDs = docIDsString.Split(',')
                .Select(item => Convert.ToInt64(item))
                .Distinct()
                .ToList();
            // All documents are loaded first and then processed in docIDs order, so output nodes
            // follow the order of first appearance in the request.
            var documents = new Dictionary<long, Document>();

            foreach (long id in docIDs)
            {
                Document document = Document.FromID(Session, id);
                documents.Add(id, document);
            }

            var revList = new ElementList("infos");

            foreach (long id in docIDs)
            {
                if (!documents.ContainsKey(id))
                {
                    Meldanix.Logging.ErrorViewerWriter.WriteMessage("DocID '{0}' does not exist in the results from the DB.", id);
                    continue;
                }
                Document document = documents[id];


                switch (revisionFilter)
                {
                    // Filter 0 adds one node for the latest revision and its default rendition,
                    // built under a ViewDocument privilege override. A negative LatestRevisionID
                    // adds nothing.
                    case 0:
                        //get the latest rendition
                        if (document.LatestRevisionID >= 0)
                        {
                            using (Session.Security.OverrideDocumentTypePrivilegeChecks(
                                DocumentPrivilege.ViewDocument))
                            {
                                revList.Add(createRevInfoNode(document, document.LatestRevisionID,
                                document.LatestRevision.DefaultRendition.ID));
                            }
                        }
                        break;
                    case 2:
                        //get the revision that was previously viewed
                        if ((document.Versions != null) && !document.Versions.IsEmpty)
                        {
                            // Without revisionViewed, the last version's rendition is used.
                            // Otherwise the first version whose rendition belongs to that revision
                            // is added and the search stops, so this branch adds at most one node,
                            // and none when nothing matches.
                            if (revisionViewed < 0)
                            {
                                revList.Add(createRevInfoNode(document,
                                    document.Versions.LastOrDefault().Rendition.RevisionID,
                                    document.Versions.LastOrDefault().Rendition.ID));
                            }
                            else
                            {
                                foreach (Core.Version version in document.Versions)
                                {
                                    if (version.Rendition.RevisionID == revisionViewed)
                                    {
                                        revList.Add(createRevInfoNode(document, version.Rendition.RevisionID,
                                            version.Rendition.ID));
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    // Filter 1 takes every revision, ordered by ID, that has a rendition of
                    // fileTypeViewed, or every revision when no file type is given. Each node uses
                    // the revision's default rendition, not the matching one; for example,
                    // matching revisions 3 and 1 come out as 1, then 3.
                    case 1:
                        using (Session.Security.OverrideDocumentTypePrivilegeChecks(
                            DocumentPrivilege.ViewDocument))
                        {
                            foreach (Revision revision in document.Revisions.Where(checkAllRends =>
                                (fileTypeViewed < 0) || (checkAllRends.Renditions.Cast<Rendition>().Any(rend => (rend.FileTypeID == fileTypeViewed))))
                                .OrderBy(r => r.ID))
                            {
                                revList.Add(createRevInfoNode(document, revision.ID,
                                    revision.DefaultRendition.ID));
                            }
                        }
                        break;
                    // Filter 3 adds one node per version, in the order of the Versions collection.
                    // Unlike filters 0 and 1, no privilege override surrounds this loop.
                    case 3:
                        //get all renditions
                        if ((document.Versions != null) && !document.Versions.IsEmpty)
                        {
                            foreach (Core.Version version in document.Versions)
                            {
                                revList.Add(createRevInfoNode(document, version.Rendition.RevisionID,
                                    version.Rendition.ID));
                            }
                        }
                        break;
                }
            }
            // The list is named "infos" and holds the nodes for all documents together, in one
            // flat sequence.
            SoaResponse.AddParameter("list", revList);
        }

        /// <summary>
        /// Create the RevInfo node for the rendition
        /// </summary>
        private Element createRevInfoNode(Document document, long revisionID, long renditionID)
        {
            var revNode = new Element();
            // When either ID is negative, an empty element is returned, and callers still add it
            // to the list.
            if ((revisionID > -1) && (renditionID > -1))
            {
                revNode.SetProperty("id", document.ID);
                revNode.SetProperty("revId", revisionID);
                revNode.SetProperty("renId", renditionID);
                revNode.SetProperty("name", document.NameLocalized);
                Rendition rend;
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(
                    DocumentPrivilege.ViewDocument))
                {
                    // The rendition is looked up by revision ID, then by rendition ID, inside the
                    // privilege override. The display type and rendering-info calls after it run
                    // outside that scope.
                    rend = document.Revisions[revisionID].Renditions[renditionID];
                }
                revNode.SetProperty("dispType", Viewer.FileTypeToUnityDisplayType(rend.FileType));
                // The page count is read from rendering info in the same way as in
                // GetDocumentProperties.
                var rendInfo = DocumentProperties.GetDocumentProperties(Session, rend, DocumentProperties.QueryFlags.RenderingInfo);
                revNode.SetProperty("count", rendInfo.RenderingInfo.PageCount);
            }
            return revNode;
        }
    }
}
