/*
 * Opens a readable stream over a rendition's document data. Rendering options and content type
 * come from the injected IGetDocumentPropertiesProvider, and the data itself comes from a core
 * DocumentDataProvider created for the session. The resulting PageData is wrapped in a
 * PageDataAdapterStream, which is returned to the caller. On any failure the partial objects are
 * disposed, core document processing is cancelled, and the original exception is rethrown.
 */
using System;
using System.IO;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.IO;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IDocumentStreamProvider"/>
    internal sealed class CoreDocumentStreamProvider : IDocumentStreamProvider
    {
        #region Instance Fields

        private readonly IGetDocumentPropertiesProvider _documentPropertiesProvider;

        #endregion // Instance Fields

        #region Constructor

        internal CoreDocumentStreamProvider(IGetDocumentPropertiesProvider documentPropertiesProvider)
        {
            Guard.VerifyArgumentNotNull(documentPropertiesProvider, nameof(documentPropertiesProvider));

            _documentPropertiesProvider = documentPropertiesProvider;
        }

        #endregion // Constructor

        #region IDocumentStreamProvider Members

        public Stream GetDocumentStream(Session session, Rendition rendition)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));

            GetDocumentProperties documentProperties = _documentPropertiesProvider.DetermineGetDocumentProperties(session, rendition);
            // Null properties from the injected provider fail the call here, before any document
            // data is requested.
            Guard.VerifyArgumentNotNull(documentProperties, nameof(documentProperties));

            ContentType contentType = _documentPropertiesProvider.DetermineContentType(rendition);
            Meldanix.Core.DocumentDataProvider dataProvider = new Meldanix.Core.DocumentDataProvider(session);
            Stream stream = null;
            PageData pageData = null;
            try
            {
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentData, $"Getting page data for document '{rendition.DocumentID}', rendition '{rendition.ID}'.");
                pageData = dataProvider.GetDocument(rendition, contentType, documentProperties, true);
                Guard.VerifyArgumentNotNull(pageData, nameof(pageData), FormattableString.Invariant($"Null page data returned for document '{rendition.DocumentID}', rendition '{rendition.ID}'."));
                // On success the returned stream wraps pageData, and nothing in this method
                // disposes either of them.
                stream = new PageDataAdapterStream(pageData);
                return stream;
            }
            catch
            {
                // The null-conditional disposal covers failures that happen before pageData or the
                // stream was created.
                pageData?.Dispose();
                stream?.Dispose();
                // A failure while cancelling is only logged, so it cannot replace the exception
                // that is rethrown below.
                try
                {
                    dataProvider.CancelDocumentProcessor();
                }
                catch (Exception ex)
                {
                    ExceptionWriterProvider.WriteException(ex, FormattableString.Invariant($"An exception occurred when attempting to cancel document processing for document '{rendition.DocumentID}', rendition '{rendition.ID}'."));
                }
                throw;
            }
        }

        #endregion // IDocumentStreamProvider Members
    }
}
