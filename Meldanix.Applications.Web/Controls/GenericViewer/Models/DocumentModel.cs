using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Types.Emit;
using Meldanix.Types.Serialization;
using System;

namespace Meldanix.Applications.Web.Controls.GenericViewer.Models
{
    /// <summary>
    /// Model for document properties
    /// </summary>
    [ElementClass]
    public class DocumentModel
    {
        /// <summary>
        /// ElementBuilder to serialize this model into an ImageViewer.ViewerController.ViewerResponse.
        /// </summary>
        static ElementBuilder<DocumentModel> _documentPropertiesModelBuilder =
            ElementBuilderFactory.GetElementBuilder<DocumentModel>();

        [ElementField]
        public bool AllowComments { get; set; }

        [ElementField]
        public bool AllowsMarkups { get; set; }

        [ElementField]
        public bool AssumeRevision { get; set; }

        [ElementField]
        public bool AutoDisplayOverlay { get; set; }

        /// <summary>
        /// Determines if document has cross references
        /// </summary>
        [ElementField]
        public bool DocTypeHasCrossReferences { get; set; }

        [ElementField]
        public bool HasAccess { get; set; }

        [ElementField]
        public bool HasStampedVersion { get; set; }

        [ElementField]
        public bool IsDestroyedByRecordsManagement { get; set; }
        
        [ElementField]
        public bool IsDestroyedByDocumentRetention { get; set; }

        [ElementField]
        public bool IsDisplayLockedMessageConfigured { get; set; }

        [ElementField]
        public bool IsGeolocationEnabled { get; set; }

        [ElementField]
        public bool IsLatestRevision { get; set; }

        [ElementField]
        public bool IsLocked { get; set; }

        [ElementField]
        public bool IsLockedByRecordsManagement { get; set; }

        [ElementField]
        public bool IsOverlaid { get; set; }

        [ElementField]
        public bool IsOverlayConfigured { get; set; }

        [ElementField]
        public bool IsOverlayFirstPageOnly { get; set; }
        
        [ElementField]
        public bool LockOverlay { get; set; }

        [ElementField]
        public bool ReadOnly { get; set; }

        [ElementField]
        public bool ReadOnlyHTML { get; set; }

        [ElementField]
        public bool Renditionable { get; set; }

        [ElementField]
        public bool Revisable { get; set; }

        [ElementField]
        public bool RevisionRenditionable { get; set; }

        [ElementField]
        public bool TextSearchEnabled { get; set; }

        [ElementField]
        public long DisplayTypeId { get; set; }

        [ElementField]
        public long Encoding { get; set; }

        [ElementField]
        public long NoteCount { get; set; }

        [ElementField]
        public long NumNotesOnDoc { get; set; }

        [ElementField]
        public long DocTypeId { get; set; }

        [ElementField]
        public long DocumentHandle { get; set; }

        [ElementField]
        public long FileTypeId { get; set; }

        [ElementField]
        public long FontHeight { get; set; }

        [ElementField]
        public long FontWidth { get; set; }

        [ElementField]
        public long FirstLineInPage { get; set; }

        [ElementField]
        public bool ForceComments { get; set; }

        [ElementField]
        public long MaximumRevisionId { get; set; }

        [ElementField]
        public long PageCount { get; set; }

        [ElementField]
        public long RevisionId { get; set; }

        [ElementField]
        public string DocumentName { get; set; }

        [ElementField]
        public string DocumentTypeLocalizedName { get; set; }

        [ElementField]
        public string FileExtension { get; set; }

        [ElementField]
        public string FileTypeName { get; set; }

        [ElementField]
        public string MimeType { get; set; }

        /// <summary>
        /// Free for overriding the server DynamicContentEnabled config setting
        /// </summary>
        [ElementField]
        public bool EnableDynamicDocumentContent { get; set; }

        /// <summary>
        /// Free for save text change modify date logic
        /// </summary>
        [ElementField]
        public bool SaveChangeModify { get; set; }

        [ElementField]
        public string LockedMessage { get; set; }

        /// <summary>
        /// Determines use comments on revisions
        /// </summary>
        [ElementField]
        public bool UseCommentsOnRevision { get; set; }

        /// <summary>
        /// Cross References
        /// </summary>
        public ElementList CrossReferences { get; set; }

        /// <summary>
        /// Determines if Doc Type is configured for redaction
        /// </summary>
        [ElementField]
        public bool IsRedactionSupportedByDocType { get; set; }


        /// <summary>
        /// Serializes a DocumentModel into an Element, including the cross references.
        /// </summary>
        /// <param name="d">The DocumentModel to serialize.</param>
        /// <returns>The serialized DocumentModel.</returns>
        public static Element Serialize(DocumentModel d)
        {
            var element = _documentPropertiesModelBuilder.CreateElement(d);
            // CrossReferences has no ElementField attribute, so it is added by hand under
            // "crossReferences"; Deserialize must use the same key.
            element["crossReferences"] = d.CrossReferences;

            return element;
        }

        /// <summary>
        /// Deserializes an Element into a DocumentModel.
        /// </summary>
        /// <param name="element">The serialized Element to deserialize.</param>
        /// <returns>The deserialized DocumentModel.</returns>
        public static DocumentModel Deserialize(IElement element)
        {
            // Throws InvalidCastException if the element is not a concrete Element.
            Element serializedElement = (Element)element;
            var documentModel = _documentPropertiesModelBuilder.CreateFromElement(serializedElement);
            // Special handling for ElementLists since ElementBuilder doesn't handle that
            documentModel.CrossReferences = serializedElement["crossReferences"] as ElementList;
            return documentModel;
        }
    }
}
