/*
 * Builds the options used to fetch document data. A built-in rubber-stamp overlay is included only
 * when the injected IDocumentPropertiesProvider says so, and note rendering is set the same way
 * for every rendition. It also chooses the content type to request: Edit for generic images and
 * Native for everything else.
 */
using System;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IGetDocumentPropertiesProvider"/>
    internal sealed class DefaultGetDocumentPropertiesProvider : IGetDocumentPropertiesProvider
    {
        private readonly IDocumentPropertiesProvider _documentPropertiesProvider;

        public DefaultGetDocumentPropertiesProvider(IDocumentPropertiesProvider documentPropertiesProvider)
        {
            Guard.VerifyArgumentNotNull(documentPropertiesProvider, nameof(documentPropertiesProvider));

            _documentPropertiesProvider = documentPropertiesProvider;
        }

        public GetDocumentProperties DetermineGetDocumentProperties(Session session, Rendition rendition)
        {
            bool includeOverlay = _documentPropertiesProvider.ShouldIncludeOverlay(session, rendition);

            GetDocumentProperties documentProperties = new GetDocumentProperties();
            if (includeOverlay)
            {
                // This logs only when an overlay is included; without one the overlay settings are
                // left at their defaults.
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentData, $"Including overlay for RenditionID {rendition.ID}");

                documentProperties.OverlaySettings = OverlaySetting.Builtin;
                documentProperties.OverlayType = OverlayType.Rubberstamp;
            }

            // These are set with or without an overlay: note annotations are drawn but their text
            // is not.
            documentProperties.RenderNoteAnnotations = true;
            documentProperties.RenderNoteText = false;

            return documentProperties;
        }

        public ContentType DetermineContentType(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            ContentType contentType;
            // The file type ID is parsed to FileTypes, and only GenericImage selects Edit.
            if (Meldanix.Enum<Meldanix.FileTypes>.Parse(rendition.FileTypeID) == FileTypes.GenericImage)
            {
                contentType = ContentType.Edit;
            }
            else
            {
                contentType = ContentType.Native;
            }

            return contentType;
        }
    }
}
