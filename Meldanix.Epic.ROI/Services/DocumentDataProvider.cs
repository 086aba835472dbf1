/*
 * Looks up a document by ID. If every configured document filter allows it, the document is
 * wrapped in a DocumentData that carries the stream and note providers, and the release is logged.
 * A missing document and a rejected document both return null, so only the trace output tells the
 * two apart.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Logging;
using Meldanix.Epic.ROI.Services.Logging;
using Meldanix.Epic.ROI.Services.Models;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IDocumentDataProvider"/>
    internal sealed class DocumentDataProvider : IDocumentDataProvider
    {
        #region Instance Fields

        private readonly IReadOnlyCollection<IDocumentFilter> _documentFilters;
        private readonly IDocumentStreamProvider _pageDataProvider;
        private readonly INoteDataProvider _noteDataProvider;
        private readonly ILoggingProvider _loggingProvider;

        #endregion // Instance Fields

        #region Constructor

        public DocumentDataProvider(IEnumerable<IDocumentFilter> documentFilters, IDocumentStreamProvider pageDataProvider, INoteDataProvider noteDataProvider, ILoggingProvider loggingProvider)
        {
            Guard.VerifyArgumentNotNull(documentFilters, nameof(documentFilters));
            Guard.VerifyArgumentNotNull(pageDataProvider, nameof(pageDataProvider));
            Guard.VerifyArgumentNotNull(noteDataProvider, nameof(noteDataProvider));
            Guard.VerifyArgumentNotNull(loggingProvider, nameof(loggingProvider));
            // The filters are collected once at construction and reused on every call.
            _documentFilters = documentFilters.ToReadOnlyCollection();
            _pageDataProvider = pageDataProvider;
            _noteDataProvider = noteDataProvider;
            _loggingProvider = loggingProvider;
        }

        #endregion // Constructor

        #region IDocumentDataProvider Members

        public IDocumentData GetDocumentData(Session session, long documentID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentDataProvider, $"Fetching document ID '{documentID}'");
            Document document = Document.FromID(session, documentID);
            if (document == null)
            {
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentDataProvider, $"Document '{documentID}' could not be found.");
                return null;
            }

            TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentDataProvider, $"Checking to see if document '{document.ID}' is releasable");
            // All stops at the first filter that returns false, so later filters are not asked.
            // With no filters configured, every document that is found is releasable.
            bool isReleasable = _documentFilters.All((filter) => filter.IsReleasable(session, document));
            if (!isReleasable)
            {
                TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentDataProvider, $"Document '{document.ID}' is not releasable.");
                return null;
            }

            TraceWriterProvider.Current.WriteVerbose(ROITraceCategory.DocumentDataProvider, $"Document '{document.ID}' is releasable.");
            // DocumentData is created before the release is logged, so if its constructor throws,
            // no release entry is written. Each successful call logs exactly one release.
            IDocumentData documentData = new DocumentData(session, document, _pageDataProvider, _noteDataProvider);
            _loggingProvider.LogDocumentReleased(session, document);
            return documentData;
        }

        #endregion // IDocumentDataProvider Members
    }
}
