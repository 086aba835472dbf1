using Meldanix.Common;
using Meldanix.Core.FHIR.PerformanceCounters.Providers;
using Meldanix.Security;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>Decorator for performance counters for methods used to store new FHIR Document, or update existing FHIR Document renditions.</summary>
    internal sealed class FHIRStoragePerformanceCounterDecorator : IFHIRStorageProvider
    {
        /// <summary>
        /// Counts are handled through the counter instances, so all actual storage work goes to the
        /// wrapped provider.
        /// </summary>
        private readonly IFHIRStorageCountersProvider _fhirStorageCountersProvider;
        private readonly IFHIRStorageProvider _fhirStorageProvider;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="fhirStorageCountersProvider">FHIRStorageCountersProvider for use by decorator.</param>
        /// <param name="fhirStorageProvider">FHIRStorageProvider to decorate with performance counters.</param>
        public FHIRStoragePerformanceCounterDecorator(
            IFHIRStorageCountersProvider fhirStorageCountersProvider,
            IFHIRStorageProvider fhirStorageProvider)
        {
            Guard.VerifyArgumentNotNull(fhirStorageCountersProvider, nameof(fhirStorageCountersProvider));
            Guard.VerifyArgumentNotNull(fhirStorageProvider, nameof(fhirStorageProvider));
            
            _fhirStorageCountersProvider = fhirStorageCountersProvider;
            _fhirStorageProvider = fhirStorageProvider;
        }

        /// <summary>Stores new FHIR Document, creates Document with container, revision, and rendition.</summary>
        /// <param name="session">Session providing access to Core.</param>
        /// <param name="pageData">Page data containing the content of the rendition.</param>
        /// <param name="docStorageProperties">Document storage properties to utilize when storing the new Document.</param>
        /// <returns>New Document that was stored.</returns>
        public Document StoreNewDocument(Session session, PageData pageData, DocumentStorageProperties docStorageProperties)
        {
            // The counter instance is disposed when the call ends, whether it returns or throws,
            // so failed stores are also measured.
            using (_fhirStorageCountersProvider.GetStoreDocumentCounterInstances())
            {
                return _fhirStorageProvider.StoreNewDocument(session, pageData, docStorageProperties);
            }
        }

        /// <summary>Updates existing FHIR Document, overwrites existing document with new file, will not create new Document revision.</summary>
        /// <param name="session">Session providing access to Core.</param>
        /// <param name="pageData">Page data containing the content of the rendition.</param>
        /// <param name="props">Document storage properties to utilize when updating the Document.</param>
        /// <returns>Updated rendition.</returns>
        public IRendition UpdateDocument(Session session, PageData pageData, DocumentStorageProperties props)
        {
            // Same pattern as store: the using block measures the wrapped update, including calls
            // that throw.
            using (_fhirStorageCountersProvider.GetUpdateDocumentCounterInstances())
            {
                return _fhirStorageProvider.UpdateDocument(session, pageData, props);
            }
        }

        /// <summary>Purges FHIR Document from core.</summary>
        /// <param name="session">Session providing access to Core.</param>
        /// <param name="document">Document being purged.</param>
        public void PurgeDocument(Session session, Document document)
        {
            // Purges are timed the same way; exceptions from the wrapped provider pass through
            // unchanged.
            using (_fhirStorageCountersProvider.GetPurgeDocumentCounterInstances())
            {
                _fhirStorageProvider.PurgeDocument(session, document);
            }
        }
    }
}
