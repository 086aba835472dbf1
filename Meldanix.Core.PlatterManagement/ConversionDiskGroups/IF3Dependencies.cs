using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Dependencies;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Ideally we'll treat this interface as the definition
/// of all services, properties, and methods of
/// the dependency injector.
/// </summary>
internal interface IF3Dependencies
{
    /// <summary>
    /// Provides a <see cref="TemporaryCacheWrapper"/>.
    /// </summary>
    TemporaryCacheWrapper TemporaryCacheWrapper { get; }

    /// <summary>
    /// Provides a <see cref="DocumentBeingConvertedProvider"/>.
    /// </summary>
    DocumentBeingConvertedProvider DocumentBeingConvertedProvider { get; }

    /// <summary>
    /// Provides <see cref="RevisionLoader"/>.
    /// </summary>
    RevisionLoader RevisionLoader { get; }

    /// <summary>
    /// Provides a <see cref="StorageProviderFactory"/>.
    /// </summary>
    StorageProviderFactory StorageProviderFactory { get; }

    /// <summary>
    /// Provides an <see cref="IF3TempFileStorage"/>.
    /// </summary>
    IF3TempFileStorage F3TempFileStorage { get; }

    /// <summary>
    /// Provides an <see cref="IF3ProcessingQueueDataAccess"/>.
    /// </summary>
    IF3ProcessingQueueDataAccess F3ProcessingQueueDataAccess { get; }

    /// <summary>
    /// Provides an <see cref="ICrawlerLogDataAccess"/>.
    /// </summary>
    ICrawlerLogDataAccess CrawlerLogDataAccess { get; }

    /// <summary>
    /// Provides a <see cref="DocumentDataAccess" />.
    /// </summary>
    Meldanix.Core.Data.DocumentDataAccess DocumentDataAccess { get; }

    /// <summary>
    /// Provides a <see cref="DiskgroupDataAccess" />.
    /// </summary>
    Meldanix.PlatterManagement.DataAccess.DiskgroupDataAccess DiskgroupDataAccess { get; }

    /// <summary>
    /// Provides an <see cref="ITPCFDataAccess"/>.
    /// </summary>
    Meldanix.ThirdPartyConversionFramework.Common.Interfaces.ITPCFDataAccess TPCFDataAccess { get; }

    /// <summary>
    /// Provides an <see cref="IF3FailureHandlerDataAccess"/>.
    /// </summary>
    IF3FailureHandlerDataAccess F3FailureHandlerDataAccess { get; }

    /// <summary>
    /// Provides an <see cref="IFileIdentifierMigrationDataAccess"/>.
    /// </summary>
    IFileIdentifierMigrationDataAccess FileIdentifierMigrationDataAccess { get; }

    /// <summary>
    /// Provides a <see cref="IConversionFileFinderDataAccess"/>.
    /// </summary>
    IConversionFileFinderDataAccess ConversionFileFinderDataAccess { get; }

    /// <summary>
    /// Provides a <see cref="IStoreResultsDataAccess"/>.
    /// </summary>
    IStoreResultsDataAccess StoreResultsDataAccess { get; }

    /// <summary>
    /// Provides a <see cref="CachingPluginDataAccess"/>.
    /// </summary>
    CachingPluginDataAccess CachingPluginDataAccess { get; }

    /// <summary>
    /// Provides <see cref="IFeatureFactory"/>.
    /// </summary>
    Meldanix.PlatterManagement.IFeatureFactory PMFactory { get; }

    /// <summary>
    /// Provides a <see cref="ConversionDocumentAdapterFactory"/>.
    /// </summary>
    ConversionDocumentAdapterFactory ConversionDocumentAdapterFactory { get; }

    /// <summary>
    /// Provides a <see cref="F3ConversionServerHandlerFactory"/>.
    /// </summary>
    F3ConversionServerHandlerFactory F3ConversionServerHandlerFactory { get; }

    /// <summary>
    /// Provides a <see cref="F3HistoryLogWriterFactory"/>.
    /// </summary>
    F3HistoryLogWriterFactory F3HistoryLogWriterFactory { get; }

    /// <summary>
    /// Provides a <see cref="IF3DocumentLockFactory"/>.
    /// </summary>
    IF3DocumentLockFactory F3DocumentLockFactory { get; }

    /// <summary>
    /// Provides a <see cref="IF3CrawlerLockFactory"/>.
    /// </summary>
    IF3CrawlerLockFactory F3CrawlerLockFactory { get; }

    /// <summary>
    /// Provides a <see cref="TempDataManagerFactory"/>.
    /// </summary>
    TempDataManagerFactory TempDataManagerFactory { get; }

    /// <summary>
    /// Provides a <see cref="StorageHandlerFactory"/>.
    /// </summary>
    StorageHandlerFactory StorageHandlerFactory { get; }

    /// <summary>
    /// Provides a <see cref="F3ProcessorImplFactory"/>.
    /// </summary>
    F3ProcessorImplFactory F3ProcessorImplFactory { get; }

    /// <summary>
    /// Provides an <see cref="Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl.ConversionFactory" />.
    /// </summary>
    Meldanix.Core.PlatterManagement.ConversionDiskGroups.PluginIntfImpl.ConversionFactory ConversionFactory { get; }

    /// <summary>
    /// Provides an <see cref="F3ProfileWriterFactory"/>.
    /// </summary>
    F3ProfileWriterFactory F3ProfileWriterFactory { get; }

    /// <summary>
    /// Provides an <see cref="IAuxDocInfoProviderFactory"/>.
    /// </summary>
    IAuxDocInfoProviderFactory AuxDocInfoProviderFactory { get; }

    /// <summary>
    /// Provides an <see cref="IF3ConversionExecutorFactory"/>.
    /// </summary>
    IF3ConversionExecutorFactory F3ConversionExecutorFactory { get; }

    /// <summary>
    /// Provides an <see cref="IF3CrawlerConversionServiceFactory"/>.
    /// </summary>
    IF3CrawlerConversionServiceFactory F3CrawlerConversionServiceFactory { get; }

    /// <summary>
    /// Provides an <see cref="IQueuedDocumentProvider"/>.
    /// </summary>
    IQueuedDocumentProvider QueuedDocumentProvider { get; }

    /// <summary>
    /// Provides an <see cref="IF3DocumentLocker"/>.
    /// </summary>
    Meldanix.PlatterManagement.IF3DocumentLocker F3DocumentLocker { get; }

    /// <summary>
    /// Provides an <see cref="IF3CrawlerLocker"/>.
    /// </summary>
    Meldanix.PlatterManagement.IF3CrawlerLocker F3CrawlerLocker { get; }

    /// <summary>
    /// Provides <see cref="IDiskGroupConfigCache"/>.
    /// </summary>
    Meldanix.PlatterManagement.IDiskGroupConfigCache DiskGroupConfigCache { get; }

    /// <summary>
    /// Provides an <see cref="IF3ConversionExecutor"/>.
    /// </summary>
    IF3ConversionExecutor F3ConversionExecutor { get; }

    /// <summary>
    /// Provides an <see cref="F3AdHocConversionService"/>.
    /// </summary>
    F3AdHocConversionService F3AdHocConversionService { get; }

    /// <summary>
    /// Provides a <see cref="MeldanixLoggerProvider"/>.
    /// </summary>
    MeldanixLoggerProvider MeldanixLoggerProvider { get; }

    /// <summary>
    /// Provides a <see cref="IF3LoggerFactory"/>.
    /// </summary>
    IF3LoggerFactory LoggerFactory { get; }

    /// <summary>
    /// Provides a <see cref="IPMLogger"/>.
    /// </summary>
    Meldanix.PlatterManagement.IPMLogger PMLogger { get; }

    /// <summary>
    /// Provides a <see cref="F3DiagnosticsBuilder"/>.
    /// </summary>
    Meldanix.Core.PlatterManagement.ConversionDiskGroups.Diagnostics.F3DiagnosticsBuilder F3DiagnosticsBuilder { get; }

    /// <summary>
    /// Provides an <see cref="IMetricsConfigurationProvider"/>
    /// </summary>
    IMetricsConfigurationProvider MetricsConfigurationProvider { get; }

    /// <summary>
    /// Provides an <see cref="ConversionEnvironmentFinder"/>.
    /// </summary>
    ConversionEnvironmentFinder ConversionEnvironmentFinder { get; }

    /// <summary>
    /// Provides an <see cref="IConversionFileFinder"/>.
    /// </summary>
    IConversionFileFinder ConversionFileFinder { get; }

    /// <summary>
    /// Provides an <see cref="ConversionStatusChecker"/>.
    /// </summary>
    ConversionStatusChecker ConversionStatusChecker { get; }

    /// <summary>
    /// Provides a <see cref="DateTimeProvider"/>.
    /// </summary>
    DateTimeProvider DateTimeProvider { get; }

    /// <summary>
    /// Provides a <see cref="DocumentTypeProvider"/>.
    /// </summary>
    DocumentTypeProvider DocumentTypeProvider { get; }

    /// <summary>
    /// Provides a <see cref="F3ConversionServerHandler"/>.
    /// </summary>
    F3ConversionServerHandler F3ConversionServerHandler { get; }

    /// <summary>
    /// Provides a <see cref="F3Converter"/>.
    /// </summary>
    F3Converter F3Converter { get; }

    /// <summary>
    /// Provides a <see cref="F3DiskGroupInfoProvider"/>.
    /// </summary>
    F3DiskGroupInfoProvider F3DiskGroupInfoProvider { get; }

    /// <summary>
    /// Provides an <see cref="IF3ProcessingQueue"/>.
    /// </summary>
    IF3ProcessingQueue F3ProcessingQueue { get; }

    /// <summary>
    /// Provides a <see cref="Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing.QueueStatusLockProvider" />.
    /// </summary>
    Meldanix.Core.PlatterManagement.ConversionDiskGroups.QueueProcessing.QueueStatusLockProvider QueueStatusLockProvider { get; }

    /// <summary>
    /// Provides an <see cref="IF3FailureHandler"/>.
    /// </summary>
    IF3FailureHandler F3FailureHandler { get; }

    /// <summary>
    /// Provides a <see cref="FileIdentifierMigrationHandler"/>.
    /// </summary>
    FileIdentifierMigrationHandler FileIdentifierMigrationHandler { get; }

    /// <summary>
    /// Provides a <see cref="FileTypeProvider"/>.
    /// </summary>
    FileTypeProvider FileTypeProvider { get; }

    /// <summary>
    /// Provides an <see cref="IF3FileAccess"/>.
    /// </summary>
    IF3FileAccess F3FileAccess { get; }

    /// <summary>
    /// Provides an <see cref="IF3PluginManager"/>.
    /// </summary>
    IF3PluginManager F3PluginManager { get; }

    /// <summary>
    /// Provides an <see cref="ILogicProvider"/>.
    /// </summary>
    ILogicProvider LogicProvider { get; }

    /// <summary>
    /// Provides a <see cref="PlaceholderRenditionHandler"/>.
    /// </summary>
    PlaceholderRenditionHandler PlaceholderRenditionHandler { get; }

    /// <summary>
    /// Provides an <see cref="ISourceFileLoader"/>.
    /// </summary>
    ISourceFileLoader SourceFileLoader { get; }

    /// <summary>
    /// Provides an <see cref="IStoreResultsHandler"/>.
    /// </summary>
    IStoreResultsHandler StoreResultsHandler { get; }

    /// <summary>
    /// Provides an <see cref="Meldanix.ThirdPartyConversionFramework.TPCFLogicProvider"/>.
    /// </summary>
    Meldanix.ThirdPartyConversionFramework.TPCFLogicProvider TPCFLogicProvider { get; }
}
