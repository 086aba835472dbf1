/*
 * Has one public field for each object built while wiring the F3 conversion components. These
 * include data access objects, factories, lockers, loggers and services such as F3Converter and
 * ConversionStatusChecker. A field that has not been assigned holds null. The class has no methods
 * or locking, so whoever fills it decides what is stored.
 */
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.ThirdPartyConversionFramework;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Used to cache dependencies during dependency creation, so that they are not recreated.
    /// </summary>
    internal class F3DependencyCache
    {
        /// <summary>
        /// Every field is public and writable, so any code holding the cache can replace a stored
        /// instance.
        /// </summary>
        public TemporaryCacheWrapper TemporaryCacheWrapper;
        public DocumentBeingConvertedProvider DocumentBeingConvertedProvider;
        public RevisionLoader RevisionLoader;
        public StorageProviderFactory StorageProviderFactory;
        public IF3TempFileStorage F3TempFileStorage;
        public IF3ProcessingQueueDataAccess F3ProcessingQueueDataAccess;
        public ICrawlerLogDataAccess CrawlerLogDataAccess;
        public Meldanix.Core.Data.DocumentDataAccess DocumentDataAccess;
        public DiskgroupDataAccess DiskgroupDataAccess;
        public Meldanix.ThirdPartyConversionFramework.Common.Interfaces.ITPCFDataAccess TPCFDataAccess;
        public IF3FailureHandlerDataAccess F3FailureHandlerDataAccess;
        public IFileIdentifierMigrationDataAccess FileIdentifierMigrationDataAccess;
        public IConversionFileFinderDataAccess ConversionFileFinderDataAccess;
        public IStoreResultsDataAccess StoreResultsDataAccess;
        public CachingPluginDataAccess CachingPluginDataAccess;
        public IFeatureFactory PMFactory;
        public ConversionDocumentAdapterFactory ConversionDocumentAdapterFactory;
        public F3ConversionServerHandlerFactory F3ConversionServerHandlerFactory;
        public F3HistoryLogWriterFactory F3HistoryLogWriterFactory;
        public IF3DocumentLockFactory F3DocumentLockFactory;
        /// <summary>
        /// The lock factory and the locker are stored separately. Each lock the factory creates
        /// uses the locker it was given, so replacing F3CrawlerLocker later does not change a
        /// factory that already exists.
        /// </summary>
        public IF3CrawlerLockFactory F3CrawlerLockFactory;
        public TempDataManagerFactory TempDataManagerFactory;
        public StorageHandlerFactory StorageHandlerFactory;
        public F3ProcessorImplFactory F3ProcessorImplFactory;
        public ConversionFactory ConversionFactory;
        public F3ProfileWriterFactory F3ProfileWriterFactory;
        public IAuxDocInfoProviderFactory AuxDocInfoProviderFactory;
        /// <summary>
        /// The executor factory and an executor instance each have their own field.
        /// </summary>
        public IF3ConversionExecutorFactory F3ConversionExecutorFactory;
        /// <summary>
        /// The service this factory creates needs a lock factory, document provider, status
        /// checker, processing queue and logger, and each of these has a field here.
        /// </summary>
        public IF3CrawlerConversionServiceFactory F3CrawlerConversionServiceFactory;
        public IQueuedDocumentProvider QueuedDocumentProvider;
        public IF3DocumentLocker F3DocumentLocker;
        public IF3CrawlerLocker F3CrawlerLocker;
        public IDiskGroupConfigCache DiskGroupConfigCache;
        public IF3ConversionExecutor F3ConversionExecutor;
        public F3AdHocConversionService F3AdHocConversionService;
        public MeldanixLoggerProvider MeldanixLoggerProvider;
        public IF3LoggerFactory LoggerFactory;
        public IPMLogger PMLogger;
        public F3DiagnosticsBuilder F3DiagnosticsBuilder;
        public IMetricsConfigurationProvider MetricsConfigurationProvider;
        public ConversionEnvironmentFinder ConversionEnvironmentFinder;
        public IConversionFileFinder ConversionFileFinder;
        public ConversionStatusChecker ConversionStatusChecker;
        public DateTimeProvider DateTimeProvider;
        public DocumentTypeProvider DocumentTypeProvider;
        public F3ConversionServerHandler F3ConversionServerHandler;
        /// <summary>
        /// F3Converter takes nine collaborators. Most of them have fields here: plugin manager,
        /// logger factory, file finder, source loader, results handler, identifier migration
        /// handler and logic provider. For the history writer, only its factory is stored.
        /// </summary>
        public F3Converter F3Converter;
        public F3DiskGroupInfoProvider F3DiskGroupInfoProvider;
        public IF3ProcessingQueue F3ProcessingQueue;
        public QueueStatusLockProvider QueueStatusLockProvider;
        public IF3FailureHandler F3FailureHandler;
        public FileIdentifierMigrationHandler FileIdentifierMigrationHandler;
        public FileTypeProvider FileTypeProvider;
        public IF3FileAccess F3FileAccess;
        public IF3PluginManager F3PluginManager;
        public ILogicProvider LogicProvider;
        public PlaceholderRenditionHandler PlaceholderRenditionHandler;
        public ISourceFileLoader SourceFileLoader;
        public IStoreResultsHandler StoreResultsHandler;
        public TPCFLogicProvider TPCFLogicProvider;
        /// <summary>
        /// Typed as IF3PerDataSourceDependencies despite the field's name.
        /// </summary>
        public IF3PerDataSourceDependencies F3SingletonDependencies;
        public ConversionFrameworkDataAccess ConversionDataAccess;
    }
}
