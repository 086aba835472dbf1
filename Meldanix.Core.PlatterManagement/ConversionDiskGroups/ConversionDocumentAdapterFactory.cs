/*
 * Turns a ConversionDocumentInfo into a ready ConversionDocumentAdapter by asking injected
 * factories for its collaborators. The constructor only stores these dependencies, and
 * GetConversionDocumentAdapter does all of the work on each call. The info's revisions are wrapped
 * in a revision list adapter, and the info is also handed to the aux-doc info provider factory.
 * Nothing is cached between calls, so two calls for the same info yield two independent adapters.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters;
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class ConversionDocumentAdapterFactory
    {
        /// <summary>
        /// Used only when creating the per-document logger, which receives this context along with
        /// the document's tracking info.
        /// </summary>
        private readonly IF3Context _conversionContext;
        private readonly RevisionLoader _revisionLoader;
        private readonly StorageProviderFactory _storageProviderFactory;
        private readonly F3HistoryLogWriterFactory _f3HistoryLogWriterFactory;
        private readonly IF3LoggerFactory _loggerFactory;
        private readonly StorageHandlerFactory _storageHandlerFactory;
        /// <summary>
        /// Each provider it creates is bound to the info passed in, so an adapter's
        /// GatherAuxDocInfo works from the document that adapter was built for.
        /// </summary>
        private readonly IAuxDocInfoProviderFactory _auxDocInfoProviderFactory;

        public ConversionDocumentAdapterFactory(IF3Context conversionContext, RevisionLoader revisionLoader, StorageProviderFactory storageProviderFactory, F3HistoryLogWriterFactory f3HistoryLogWriterFactory, IF3LoggerFactory loggerFactory, StorageHandlerFactory storageHandlerFactory, IAuxDocInfoProviderFactory auxDocInfoProviderFactory) {
            _conversionContext = conversionContext;
            _revisionLoader = revisionLoader;
            _storageProviderFactory = storageProviderFactory;
            _f3HistoryLogWriterFactory = f3HistoryLogWriterFactory;
            _loggerFactory = loggerFactory;
            _storageHandlerFactory = storageHandlerFactory;
            _auxDocInfoProviderFactory = auxDocInfoProviderFactory;
        }

        /// <summary>
        /// Builds a per-document adapter. The storage provider, history writer, logger and aux
        /// provider are created for each call, while the revision loader and storage handler
        /// factory are shared.
        /// </summary>
        public ConversionDocumentAdapter GetConversionDocumentAdapter( ConversionDocumentInfo conversionDocumentInfo ) {
           
            // Tracking info is created only so the logger can tag entries with this document.
            var docInfo = new DocumentTrackingInfo( conversionDocumentInfo );

            var storageProvider = _storageProviderFactory.GetStorageProvider();
            var auditLogger = _f3HistoryLogWriterFactory.GetF3HistoryLogWriter();
            var logger = _loggerFactory.GetDocumentLogger( docInfo, _conversionContext );
            var auxDocInfoProvider = _auxDocInfoProviderFactory.CreateAuxDocInfoProvider(conversionDocumentInfo);
            // The revision list comes straight from the info, so the placeholder lookups on the
            // adapter see exactly the revisions the info already holds.
            return new ConversionDocumentAdapter(
                conversionDocumentInfo,
                new F3RevisionListAdapter(conversionDocumentInfo.Revisions),
                _revisionLoader,
                storageProvider,
                logger,
                auditLogger,
                _storageHandlerFactory,
                auxDocInfoProvider
                );
        }
    }
}
