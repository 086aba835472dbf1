/*
 * Builds and hands out, on demand, the objects that F3 conversion work needs for one session and
 * conversion context. Each property resolves its object through GetOrConstruct, which stores the
 * first instance in a field of the F3DependencyCache passed in, so later reads reuse it, as does
 * any other F3Dependencies that shares that cache. Properties build each other as they are read,
 * so reading one top-level object such as F3ProcessingQueue or F3ConversionExecutor builds its
 * whole chain of inputs. Several builder methods choose an implementation, or wrap it in metrics
 * and diagnostics decorators, based on settings, MetricsConfigurationProvider, the conversion
 * environment and the conversion source. Values shared across a data source come from
 * F3SingletonDependencies, which is built over the per-data-source cache.
 */
using System;
using System.Collections.Generic;

using Meldanix.Core.Data;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Adapters;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Performance;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing;
using Meldanix.Core.PlatterManagement.Dependencies;
using Meldanix.Data;
using Meldanix.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.F3;
using Meldanix.ThirdPartyConversionFramework;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using Meldanix.Types;

using Microsoft.Extensions.Logging;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Implements IF3Dependencies as a set of lazily created properties; nothing is built until a
    /// property is first read.
    /// </summary>
    internal class F3Dependencies : IF3Dependencies
    {
        /// <summary>
        /// Supplies the data source name and is passed directly to many constructors, so every
        /// object built here is tied to this session's data source.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// Its ConversionSource (AdHoc or Crawler) and TaskId decide which executor and which
        /// decorators are built below.
        /// </summary>
        private readonly IF3Context _conversionContext;

        /// <summary>
        /// Passed only to F3PerDataSourceDependencies, so data-source-wide objects are stored there
        /// rather than in _cache.
        /// </summary>
        private readonly F3PerDataSourceDependencyCache _singletonCache;

        /// <summary>
        /// GetOrConstruct writes into this object's fields through ref, so built instances live in
        /// the cache object, not in F3Dependencies; a readonly struct field could not be passed by
        /// ref, so this is a reference type.
        /// </summary>
        private readonly F3DependencyCache _cache;

        /// <summary>
        /// Only stores its arguments; all construction is deferred until properties are read.
        /// </summary>
        public F3Dependencies(Session session, IF3Context conversionContext, F3PerDataSourceDependencyCache singletonCache, F3DependencyCache cache)
        {
            _session = session;
            _conversionContext = conversionContext;
            _singletonCache = singletonCache;
            _cache = cache;
        }

        public TemporaryCacheWrapper TemporaryCacheWrapper =>
            GetOrConstruct(ref _cache.TemporaryCacheWrapper, () => new TemporaryCacheWrapper(_session));

        /// <summary>
        /// A single ConversionFrameworkDataAccess serves as the implementation behind several
        /// interface properties below (queue, crawler log, failure handler, file identifier
        /// migration, file finder and store results), so once those are read, their cache fields
        /// all point to this one instance.
        /// </summary>
        private ConversionFrameworkDataAccess ConversionDataAccess =>
            GetOrConstruct(ref _cache.ConversionDataAccess, () => new ConversionFrameworkDataAccess(new DatabaseContext(_session.DataSourceName)));

        /// <summary>
        /// Data-source-wide values like this one are not cached in _cache; each read goes through
        /// F3SingletonDependencies.
        /// </summary>
        private DataObjectCache DataObjectCache => F3SingletonDependencies.DataObjectCache;

        public DocumentBeingConvertedProvider DocumentBeingConvertedProvider =>
            GetOrConstruct(ref _cache.DocumentBeingConvertedProvider, () => new DocumentBeingConvertedProvider(_session));

        private F3LoggerBaseContext F3LoggerBaseContext => F3SingletonDependencies.F3LoggerBaseContext;

        /// <summary>
        /// Reading RevisionLoader also builds DocumentDataAccess if it has not been built yet.
        /// </summary>
        public RevisionLoader RevisionLoader =>
            GetOrConstruct(ref _cache.RevisionLoader, () => new RevisionLoader(DocumentDataAccess));

        public StorageProviderFactory StorageProviderFactory =>
            GetOrConstruct(ref _cache.StorageProviderFactory, () => new StorageProviderFactory(_session));

        public Dependencies.IF3TempFileStorage F3TempFileStorage => GetOrConstruct(ref _cache.F3TempFileStorage, () => new F3TempFileStorageAdapter(CoreUtility.GetTempFileStorage(_session)));

        public IF3ProcessingQueueDataAccess F3ProcessingQueueDataAccess =>
            GetOrConstruct<IF3ProcessingQueueDataAccess>(ref _cache.F3ProcessingQueueDataAccess, () => ConversionDataAccess);

        private ISettingsCache SettingsCache => F3SingletonDependencies.SettingsCache;

        public ICrawlerLogDataAccess CrawlerLogDataAccess =>
            GetOrConstruct<ICrawlerLogDataAccess>(ref _cache.CrawlerLogDataAccess, () => ConversionDataAccess);

        public DocumentDataAccess DocumentDataAccess =>
            GetOrConstruct(ref _cache.DocumentDataAccess, () => new DocumentDataAccess(_session));

        public DiskgroupDataAccess DiskgroupDataAccess =>
            GetOrConstruct(ref _cache.DiskgroupDataAccess, () => new DiskgroupDataAccess(_session.DataSourceName));

        private Dictionary<string, long> FileExtensionFileTypeMap => F3SingletonDependencies.FileExtensionFileTypeMap;

        private string OnBaseWorkerProcessDirectory => F3SingletonDependencies.OnBaseWorkerProcessDirectory;

        /// <summary>
        /// Builds CachingPluginDataAccess and the logger factory as a side effect if they do not
        /// exist yet.
        /// </summary>
        public ITPCFDataAccess TPCFDataAccess =>
            GetOrConstruct(ref _cache.TPCFDataAccess, () => new PluginIntfImpl.F3DataAccess(CachingPluginDataAccess, LoggerFactory.GetLogger()));

        private IF3WorkerSettings F3WorkerSettings => F3SingletonDependencies.F3WorkerSettings;

        private F3DiskGroupInfo F3DiskGroupInfo => F3SingletonDependencies.F3DiskGroupInfo;

        public IF3FailureHandlerDataAccess F3FailureHandlerDataAccess =>
            GetOrConstruct<IF3FailureHandlerDataAccess>(ref _cache.F3FailureHandlerDataAccess, () => ConversionDataAccess);

        public IFileIdentifierMigrationDataAccess FileIdentifierMigrationDataAccess =>
            GetOrConstruct(ref _cache.FileIdentifierMigrationDataAccess, () => ConversionDataAccess);

        public IConversionFileFinderDataAccess ConversionFileFinderDataAccess =>
            GetOrConstruct(ref _cache.ConversionFileFinderDataAccess, () => ConversionDataAccess);

        public IStoreResultsDataAccess StoreResultsDataAccess =>
            GetOrConstruct(ref _cache.StoreResultsDataAccess, () => ConversionDataAccess);

        /// <summary>
        /// Combines the shared conversion data access with the data-source-wide DataObjectCache, so
        /// cached plugin data is shared across the whole data source, not just this instance.
        /// </summary>
        public CachingPluginDataAccess CachingPluginDataAccess =>
            GetOrConstruct(ref _cache.CachingPluginDataAccess, () => new CachingPluginDataAccess(ConversionDataAccess, DataObjectCache));

        public IF3FailureHandler F3FailureHandler =>
            GetOrConstruct(ref _cache.F3FailureHandler, () => new F3FailureHandler(SettingsCache, F3FailureHandlerDataAccess, _conversionContext, LoggerFactory));

        /// <summary>
        /// Built once over a DependencyFactory for the session; F3DocumentLocker, F3CrawlerLocker
        /// and DiskGroupConfigCache are all obtained from this single factory.
        /// </summary>
        public IFeatureFactory PMFactory =>
            GetOrConstruct(ref _cache.PMFactory, () => Meldanix.PlatterManagement.Core.Production.GetFactory(new DependencyFactory(_session)));

        public FileIdentifierMigrationHandler FileIdentifierMigrationHandler =>
            GetOrConstruct(ref _cache.FileIdentifierMigrationHandler, () => new FileIdentifierMigrationHandler(FileIdentifierMigrationDataAccess));

        public ConversionDocumentAdapterFactory ConversionDocumentAdapterFactory =>
            GetOrConstruct(ref _cache.ConversionDocumentAdapterFactory, () => new ConversionDocumentAdapterFactory(
                _conversionContext,
                RevisionLoader,
                StorageProviderFactory,
                F3HistoryLogWriterFactory,
                LoggerFactory,
                StorageHandlerFactory,
                AuxDocInfoProviderFactory));

        public F3ConversionServerHandlerFactory F3ConversionServerHandlerFactory =>
            GetOrConstruct(ref _cache.F3ConversionServerHandlerFactory, () => new F3ConversionServerHandlerFactory(_session, _conversionContext, LoggerFactory));

        public F3HistoryLogWriterFactory F3HistoryLogWriterFactory =>
            GetOrConstruct(ref _cache.F3HistoryLogWriterFactory, () => new F3HistoryLogWriterFactory(_conversionContext, LoggerFactory));

        public IF3DocumentLockFactory F3DocumentLockFactory => GetOrConstruct(ref _cache.F3DocumentLockFactory, GetF3DocumentLockFactory);

        public IF3CrawlerLockFactory F3CrawlerLockFactory => GetOrConstruct(ref _cache.F3CrawlerLockFactory, GetF3CrawlerLockFactory);

        public TempDataManagerFactory TempDataManagerFactory =>
            GetOrConstruct(ref _cache.TempDataManagerFactory, () => new TempDataManagerFactory(F3TempFileStorage, F3FileAccess));

        public StorageHandlerFactory StorageHandlerFactory =>
            GetOrConstruct(ref _cache.StorageHandlerFactory, () => new StorageHandlerFactory(_session));

        /// <summary>
        /// Receives this whole object, so processor implementations resolve their dependencies
        /// through the same cache.
        /// </summary>
        public F3ProcessorImplFactory F3ProcessorImplFactory =>
            GetOrConstruct(ref _cache.F3ProcessorImplFactory, () => new F3ProcessorImplFactory(this));

        /// <summary>
        /// Receives whatever SettingsCache.Settings returns at first access; the cached factory
        /// keeps that object.
        /// </summary>
        public PluginIntfImpl.ConversionFactory ConversionFactory =>
            GetOrConstruct(ref _cache.ConversionFactory, () => new PluginIntfImpl.ConversionFactory(TPCFLogicProvider, SettingsCache.Settings));

        public F3ProfileWriterFactory F3ProfileWriterFactory =>
            GetOrConstruct(ref _cache.F3ProfileWriterFactory, () => new F3ProfileWriterFactory());

        public IAuxDocInfoProviderFactory AuxDocInfoProviderFactory =>
            GetOrConstruct(ref _cache.AuxDocInfoProviderFactory, GetAuxDocInfoProviderFactory);

        public IF3ConversionExecutorFactory F3ConversionExecutorFactory =>
            GetOrConstruct(ref _cache.F3ConversionExecutorFactory, GetF3ConversionExecutorFactory);

        public IF3CrawlerConversionServiceFactory F3CrawlerConversionServiceFactory =>
            GetOrConstruct(ref _cache.F3CrawlerConversionServiceFactory, GetF3CrawlerConversionServiceFactory);

        /// <summary>
        /// ItemsPerQueue is read and cast to int once, when the provider is first built.
        /// </summary>
        public Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing.IQueuedDocumentProvider QueuedDocumentProvider =>
            GetOrConstruct(ref _cache.QueuedDocumentProvider, () => new Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing.QueuedDocumentProvider(ConversionDataAccess, QueueStatusLockProvider, (int)SettingsCache.Settings.ItemsPerQueue));

        public IF3DocumentLocker F3DocumentLocker => GetOrConstruct(ref _cache.F3DocumentLocker, () => PMFactory.GetF3DocumentLocker());

        public IF3CrawlerLocker F3CrawlerLocker => GetOrConstruct(ref _cache.F3CrawlerLocker, () => PMFactory.GetF3CrawlerLocker());

        public IDiskGroupConfigCache DiskGroupConfigCache => GetOrConstruct(ref _cache.DiskGroupConfigCache, () => PMFactory.GetDiskGroupConfigCache());

        /// <summary>
        /// Built by GetF3ConversionExecutor, which picks the base executor and adds optional
        /// decorators.
        /// </summary>
        public IF3ConversionExecutor F3ConversionExecutor => GetOrConstruct(ref _cache.F3ConversionExecutor, GetF3ConversionExecutor);

        /// <summary>
        /// Receives the executor factory rather than the executor itself, so the executor is only
        /// built when the factory's Lazy is first read.
        /// </summary>
        public F3AdHocConversionService F3AdHocConversionService =>
            GetOrConstruct(ref _cache.F3AdHocConversionService, () => new F3AdHocConversionService(
                ConversionStatusChecker,
                RevisionLoader,
                F3ConversionExecutorFactory));

        /// <summary>
        /// One diagnostics builder is shared by every diagnostics decorator created below, so all
        /// their output goes to the same builder; its name depends on the conversion source.
        /// </summary>
        public F3DiagnosticsBuilder F3DiagnosticsBuilder => GetOrConstruct(ref _cache.F3DiagnosticsBuilder, GetF3DiagnosticsBuilder);

        public IMetricsConfigurationProvider MetricsConfigurationProvider =>
            GetOrConstruct(ref _cache.MetricsConfigurationProvider, () => new MetricsConfigurationProvider(_conversionContext, SettingsCache));

        public MeldanixLoggerProvider MeldanixLoggerProvider =>
            GetOrConstruct(ref _cache.MeldanixLoggerProvider, () => new MeldanixLoggerProvider());

        /// <summary>
        /// Combines the data-source-wide base logging context with the cached Meldanix logger
        /// provider; most other objects receive this factory.
        /// </summary>
        public IF3LoggerFactory LoggerFactory =>
            GetOrConstruct(ref _cache.LoggerFactory, () => new F3LoggerFactory(F3LoggerBaseContext, MeldanixLoggerProvider));

        public IPMLogger PMLogger => GetOrConstruct(ref _cache.PMLogger, () => new PMLogger(_session));

        public ConversionEnvironmentFinder ConversionEnvironmentFinder =>
            GetOrConstruct(ref _cache.ConversionEnvironmentFinder, () => new ConversionEnvironmentFinder(_conversionContext, SettingsCache));

        public IConversionFileFinder ConversionFileFinder => GetOrConstruct(ref _cache.ConversionFileFinder, GetConversionFileFinder);

        public ConversionStatusChecker ConversionStatusChecker =>
            GetOrConstruct(ref _cache.ConversionStatusChecker, () => new ConversionStatusChecker(DiskGroupConfigCache, TemporaryCacheWrapper));

        public DateTimeProvider DateTimeProvider => GetOrConstruct(ref _cache.DateTimeProvider, () => new DateTimeProvider());

        public DocumentTypeProvider DocumentTypeProvider =>
            GetOrConstruct(ref _cache.DocumentTypeProvider, () => new DocumentTypeProvider(_session.DataSourceName));

        /// <summary>
        /// Created through the cached server handler factory, so it shares that factory's session,
        /// context and logger factory.
        /// </summary>
        public F3ConversionServerHandler F3ConversionServerHandler =>
            GetOrConstruct(ref _cache.F3ConversionServerHandler, () => F3ConversionServerHandlerFactory.CreateF3ConversionServerHandler());

        public F3Converter F3Converter => GetOrConstruct(ref _cache.F3Converter, GetF3Converter);

        public F3DiskGroupInfoProvider F3DiskGroupInfoProvider =>
            GetOrConstruct(ref _cache.F3DiskGroupInfoProvider, () => new F3DiskGroupInfoProvider(CachingPluginDataAccess, DiskgroupDataAccess, F3DiskGroupInfo));

        public IF3ProcessingQueue F3ProcessingQueue => GetOrConstruct(ref _cache.F3ProcessingQueue, GetF3ProcessingQueue);

        public Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing.QueueStatusLockProvider QueueStatusLockProvider =>
            GetOrConstruct(ref _cache.QueueStatusLockProvider, () => new Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing.QueueStatusLockProvider(ConversionDataAccess));

        public FileTypeProvider FileTypeProvider =>
            GetOrConstruct(ref _cache.FileTypeProvider, () => new FileTypeProvider(_session.DataSourceName));

        public IF3FileAccess F3FileAccess => GetOrConstruct(ref _cache.F3FileAccess, () => new F3FileAccess());

        public IF3PluginManager F3PluginManager =>
            GetOrConstruct(ref _cache.F3PluginManager, () => new F3PluginManager(CachingPluginDataAccess));

        public ILogicProvider LogicProvider => GetOrConstruct(ref _cache.LogicProvider, GetLogicProvider);

        /// <summary>
        /// Reading this builds F3Converter and, through it, most of the conversion pipeline.
        /// </summary>
        public PlaceholderRenditionHandler PlaceholderRenditionHandler => GetOrConstruct(ref _cache.PlaceholderRenditionHandler, GetPlaceholderRenditionHandler);

        public ISourceFileLoader SourceFileLoader => GetOrConstruct(ref _cache.SourceFileLoader, GetSourceFileLoader);

        public IStoreResultsHandler StoreResultsHandler => GetOrConstruct(ref _cache.StoreResultsHandler, () => GetStoreResultsHandler());

        public Meldanix.ThirdPartyConversionFramework.TPCFLogicProvider TPCFLogicProvider => GetOrConstruct(ref _cache.TPCFLogicProvider, GetTPCFLogicProvider);

        /// <summary>
        /// This object is itself cached in _cache, but it stores its own instances in
        /// _singletonCache, so those survive beyond any one F3DependencyCache.
        /// </summary>
        public IF3PerDataSourceDependencies F3SingletonDependencies =>
            GetOrConstruct(ref _cache.F3SingletonDependencies, () => new F3PerDataSourceDependencies(_session.DataSourceName, _singletonCache));

        /// <summary>
        /// Returns the cached value if set; otherwise runs constructFunc, stores its result through
        /// the ref, and returns it.
        /// </summary>
        private T GetOrConstruct<T>(ref T dependency, Func<T> constructFunc)
        {
            // All types used here are classes or interfaces, so null means not yet built. If
            // constructFunc returns null, the field stays null and the next read runs it again.
            if (dependency == null)
            {
                // The field is assigned only after constructFunc returns, so any properties read
                // inside constructFunc are resolved and cached first.
                dependency = constructFunc();
            }

            return dependency;
        }

        private IConversionFileFinder GetConversionFileFinder()
        {
            // Starts with the plain finder and wraps it only when any diagnostics metrics are
            // enabled.
            IConversionFileFinder fileFinder = new ConversionFileFinder(ConversionFileFinderDataAccess);
            if (MetricsConfigurationProvider.ShouldLogAnyDiagnosticsMetrics())
            {
                fileFinder = new DiagnosticsConversionFileFinder(fileFinder, F3DiagnosticsBuilder);
            }

            return fileFinder;
        }

        private IF3ConversionExecutorFactory GetF3ConversionExecutorFactory()
        {
            // The Lazy reads the F3ConversionExecutor property only when its Value is first used,
            // not while this factory is built; every read then returns the cached executor.
            return new F3ConversionExecutorFactory(new Lazy<IF3ConversionExecutor>(() => F3ConversionExecutor));
        }

        private IF3ConversionExecutor CreateF3ConversionExecutor()
        {
            // The environment decides between the remote server executor and the local executor
            // chain.
            var conversionEnvironment = ConversionEnvironmentFinder.GetConversionEnvironment();
            switch (conversionEnvironment)
            {
                // Uses the server URL from settings and the cached server handler; neither the ad
                // hoc wrapper nor the local placeholder chain is built in this case.
                case ConversionEnvironment.ConversionServer:
                    // Conversion server is configured to be used, create an executor that communicates with it
                    return new ServerF3ConversionExecutor(SettingsCache.ConversionServer.Url, F3ConversionServerHandler);
                // Any environment other than ConversionServer gets a local executor.
                default:
                    var f3ConversionExecutor = new LocalF3ConversionExecutor(
                        PlaceholderRenditionHandler,
                        ConversionDocumentAdapterFactory,
                        F3DiskGroupInfoProvider);

                    // Only Local combined with AdHoc adds the ad hoc wrapper. For example, Local
                    // with Crawler, or a non-Local, non-server environment with AdHoc, returns the
                    // plain local executor.
                    if ((conversionEnvironment == ConversionEnvironment.Local) && (_conversionContext.ConversionSource == ConversionSource.AdHoc))
                    {
                        return new AdHocLocalF3ConversionExecutor(ConversionStatusChecker, F3FailureHandler, ConversionDataAccess, f3ConversionExecutor);
                    }

                    return f3ConversionExecutor;
            }
        }

        private F3DiagnosticsBuilder GetF3DiagnosticsBuilder()
        {
            // Chooses the diagnostics name by source: AdHoc gives "F3AdHocDiagnostics", and any
            // other source gives "F3ProcessorDiagnostics".
            return new F3DiagnosticsBuilder(_conversionContext.ConversionSource == ConversionSource.AdHoc ? "F3AdHocDiagnostics" : "F3ProcessorDiagnostics", DateTimeProvider);
        }

        private IF3ConversionExecutor GetF3ConversionExecutor()
        {
            // Decorators are applied in order, so when both checks pass the result is
            // Diagnostics(AdHocMetrics(base)), with diagnostics outermost.
            IF3ConversionExecutor f3ConversionExecutor = CreateF3ConversionExecutor();
            if (MetricsConfigurationProvider.ShouldLogAdhocPerformanceMetrics())
            {
                f3ConversionExecutor = new AdHocMetricsF3ConversionExecutor(f3ConversionExecutor, F3ProfileWriterFactory.CreateProfileWriter(Constants.AdHocPerformanceMetricsProfile, LogLevel.Information));
            }

            if (MetricsConfigurationProvider.ShouldLogAdhocDiagnosticsMetrics())
            {
                f3ConversionExecutor = new DiagnosticsAdhocF3ConversionExecutor(_conversionContext, f3ConversionExecutor, F3DiagnosticsBuilder, MeldanixLoggerProvider.GetMeldanixLogger());
            }

            return f3ConversionExecutor;
        }

        private IF3CrawlerConversionServiceFactory GetF3CrawlerConversionServiceFactory()
        {
            // Passes this object so the services it creates resolve their dependencies through the
            // same cache.
            IF3CrawlerConversionServiceFactory f3CrawlerConversionServiceFactory = new F3CrawlerConversionServiceFactory(this);
            // Performance wrapping requires both the setting and a Crawler source. TaskId.Value
            // throws InvalidOperationException if TaskId has no value, so a crawler task must have
            // one set.
            if (SettingsCache.Settings.EnablePerformanceMetrics && _conversionContext.ConversionSource == ConversionSource.Crawler)
            {
                f3CrawlerConversionServiceFactory = new PerformanceF3CrawlerConversionServiceFactory(f3CrawlerConversionServiceFactory, MeldanixLoggerProvider, _conversionContext.TaskId.Value);
            }

            // This check does not look at the conversion source, yet it also reads TaskId.Value,
            // so TaskId must be set whenever crawler diagnostics are enabled. When both wrappers
            // apply, diagnostics ends up outermost.
            if (MetricsConfigurationProvider.ShouldLogCrawlerDiagnosticsMetrics())
            {
                f3CrawlerConversionServiceFactory = new DiagnosticsF3CrawlerConversionServiceFactory(f3CrawlerConversionServiceFactory, F3DiagnosticsBuilder, MeldanixLoggerProvider.GetMeldanixLogger(), _conversionContext.TaskId.Value);
            }

            return f3CrawlerConversionServiceFactory;
        }

        private PlaceholderRenditionHandler GetPlaceholderRenditionHandler()
        {
            // A history log writer is requested from the factory here; because the handler is
            // cached, this happens once per cache.
            var f3HistoryLogWriter = F3HistoryLogWriterFactory.GetF3HistoryLogWriter();
            return new PlaceholderRenditionHandler(_conversionContext, LoggerFactory, F3Converter, F3FailureHandler, f3HistoryLogWriter, F3DocumentLockFactory, TempDataManagerFactory);
        }

        private F3Converter GetF3Converter()
        {
            // Builds its own writer the same way as the placeholder handler. Whether the two
            // writers are the same instance depends on GetF3HistoryLogWriter.
            var f3HistoryLogWriter = F3HistoryLogWriterFactory.GetF3HistoryLogWriter();
            // Reading the converter pulls in the plugin manager, file finder, source loader,
            // store-results handler, migration handler and logic provider, each possibly
            // diagnostics-wrapped.
            return new F3Converter(_conversionContext, LoggerFactory, F3PluginManager, f3HistoryLogWriter, ConversionFileFinder, SourceFileLoader, StoreResultsHandler, FileIdentifierMigrationHandler, LogicProvider);
        }

        private TPCFLogicProvider GetTPCFLogicProvider()
        {
            // Gets a logger from the cached logger factory; the remaining inputs come from the
            // session and the data-source-wide dependencies.
            var tpcfLogger = LoggerFactory.GetLogger();
            return new TPCFLogicProvider(_session.DataSourceName, OnBaseWorkerProcessDirectory, FileExtensionFileTypeMap, TPCFDataAccess, F3WorkerSettings, tpcfLogger);
        }

        private IF3ProcessingQueue GetF3ProcessingQueue()
        {
            // The same cached QueueStatusLockProvider is given to both the queue and
            // QueuedDocumentProvider, so they share one lock provider.
            IF3ProcessingQueue processingQueue =
                new F3ProcessingQueue(
                    QueuedDocumentProvider,
                    F3ProcessingQueueDataAccess,
                    QueueStatusLockProvider,
                    SettingsCache.Settings.DaysUntilReprocess,
                    PMLogger);

            if (SettingsCache.Settings.EnablePerformanceMetrics)
            {
                // Unlike the crawler factory, this uses GetValueOrDefault, so a missing TaskId
                // gives 0 instead of throwing.
                processingQueue = new F3MetricsProcessingQueue(
                    processingQueue, F3ProfileWriterFactory, _conversionContext.TaskId.GetValueOrDefault());
            }

            return processingQueue;
        }

        private IF3DocumentLockFactory GetF3DocumentLockFactory()
        {
            // The diagnostic factory wraps a plain factory built over the same cached
            // F3DocumentLocker, so locking behaviour comes from the same locker in both cases.
            if (MetricsConfigurationProvider.ShouldLogAnyDiagnosticsMetrics())
            {
                return new DiagnosticF3DocumentLockFactory(F3DiagnosticsBuilder, new F3DocumentLockFactory(F3DocumentLocker));
            }

            return new F3DocumentLockFactory(F3DocumentLocker);
        }

        private IF3CrawlerLockFactory GetF3CrawlerLockFactory()
        {
            // Uses the crawler-specific diagnostics check, while document locks use the
            // any-diagnostics check.
            if (MetricsConfigurationProvider.ShouldLogCrawlerDiagnosticsMetrics())
            {
                return new DiagnosticF3CrawlerLockFactory(F3DiagnosticsBuilder, new F3CrawlerLockFactory(F3CrawlerLocker));
            }

            return new F3CrawlerLockFactory(F3CrawlerLocker);
        }

        private IAuxDocInfoProviderFactory GetAuxDocInfoProviderFactory()
        {
            // Here the diagnostics variant replaces the plain factory entirely rather than
            // wrapping it.
            if (MetricsConfigurationProvider.ShouldLogAnyDiagnosticsMetrics())
            {
                return new DiagnosticsAuxDocInfoProviderFactory(F3DiagnosticsBuilder);
            }

            return new AuxDocInfoProviderFactory();
        }

        /// <summary>
        /// The loader is built over the cached ConversionFactory, so it shares the captured
        /// settings and TPCF logic provider.
        /// </summary>
        private ISourceFileLoader GetSourceFileLoader()
        {
            ISourceFileLoader sourceFileLoader = new SourceFileLoader(ConversionFactory, FileTypeProvider, _conversionContext, LoggerFactory);
            if (MetricsConfigurationProvider.ShouldLogAnyDiagnosticsMetrics())
            {
                sourceFileLoader = new DiagnosticsSourceFileLoader(sourceFileLoader, F3DiagnosticsBuilder);
            }

            return sourceFileLoader;
        }

        private IStoreResultsHandler GetStoreResultsHandler()
        {
            var f3HistoryLogWriter = F3HistoryLogWriterFactory.GetF3HistoryLogWriter();
            // Shares the cached failure handler, file type provider and temporary cache with the
            // rest of the graph.
            IStoreResultsHandler storeResultsHandler = new StoreResultsHandler(StoreResultsDataAccess, F3FailureHandler, DocumentTypeProvider, FileTypeProvider, TemporaryCacheWrapper, f3HistoryLogWriter);
            if (MetricsConfigurationProvider.ShouldLogAnyDiagnosticsMetrics())
            {
                // Returns early with the wrapped handler; otherwise the plain handler is returned
                // below.
                return new DiagnosticsStoreResultsHandler(storeResultsHandler, F3DiagnosticsBuilder);
            }

            return storeResultsHandler;
        }

        private ILogicProvider GetLogicProvider()
        {
            // Shares the same ConversionFactory as the source file loader; it is wrapped only when
            // any diagnostics metrics are enabled.
            ILogicProvider logicProvider = new LogicProvider(_session, ConversionFactory);
            if (MetricsConfigurationProvider.ShouldLogAnyDiagnosticsMetrics())
            {
                logicProvider = new DiagnosticsLogicProvider(logicProvider, F3DiagnosticsBuilder);
            }

            return logicProvider;
        }
    }
}
