/*
 * Prepares what is sent for one released document. The constructor resolves the release rendition,
 * throwing if there is none. It works out the mime type from the rendition's file type and asks
 * the note provider for note data, which may be null. MimeTypes and GetStreamData both list the
 * document first and the note data second, when there is any. The document stream itself is opened
 * only when a consumer asks for it.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services.Models
{
    internal sealed class DocumentData : IDocumentData
    {
        private readonly Session _session;
        private readonly Rendition _rendition;
        private readonly INoteDataProvider _noteDataProvider;
        private readonly IDocumentStreamProvider _documentStreamProvider;
        private readonly string _mimeType;
        private readonly IStreamData _noteData;

        internal DocumentData(Session session, Document document, IDocumentStreamProvider documentStreamProvider,
            INoteDataProvider noteDataProvider)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(noteDataProvider, nameof(noteDataProvider));
            Guard.VerifyArgumentNotNull(documentStreamProvider, nameof(documentStreamProvider));

            var rendition = document.GetRenditionForRelease(session);
            // A document with no rendition to release fails here rather than later when its stream
            // is read.
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            _session = session;
            _rendition = rendition;

            _documentStreamProvider = documentStreamProvider;
            _noteDataProvider = noteDataProvider;

            _mimeType = getRenditionMimeType(_rendition);
            TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentData,
                $"Calculated mime type for document '{_rendition.DocumentID}', rendition '{_rendition.ID}' as  {_mimeType}.");

            // A null result means no note data is sent; the checks on _noteData below depend on
            // that.
            _noteData = _noteDataProvider.GetNoteData(_session, document);
        }

        public IEnumerable<string> MimeTypes
        {
            get
            {
                // Deferred iterator; the order matches the order of the entries from
                // GetStreamData.
                yield return _mimeType;

                if (_noteData != null)
                {
                    yield return _noteData.MimeType;
                }
            }
        }

        public IReadOnlyCollection<IStreamData> GetStreamData()
        {
            var streamData = new List<IStreamData>();

            // The loader captures the session and rendition, so each GetStream call opens a new
            // document stream from the provider.
            streamData.Add(new StreamData(_mimeType, () => _documentStreamProvider.GetDocumentStream(_session, _rendition)));

            if (_noteData != null)
            {
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentData,
                    $"Including note data in the returned document data for document '{_rendition.DocumentID}', rendition '{_rendition.ID}'.");
                streamData.Add(_noteData);
            }

            return streamData.AsReadOnly();
        }

        private static string getRenditionMimeType(IRendition rendition)
        {
            string mimeType;

            // PDF doesn't print properly through MedDoc.
            // TIF is preferred because the PDFGenerator for barcoding isn't optimal.
            if (Enum<FileTypes>.Parse(rendition.FileTypeID) == FileTypes.FILETYPE_PDF)
            {
                mimeType = "application/pdf";
            }
            else
            {
                mimeType = "image/tiff";
            }

            return mimeType;
        }
    }
}
