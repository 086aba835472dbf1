/*
 * Gives a session context one place to get its services, caches and data-access objects. Each
 * instance is bound to one context and one dependency factory. The constructor builds the
 * sub-factories, one error-viewer writer and the S3 storage, while most getters build a new object
 * on each call. A few getters go through the data source cache or the session cache so that one
 * object is reused, and many simply forward to the dependency factory. Each data-access getter
 * binds its new object to the data source name that the dependency factory reports at call time.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.PlatterManagement.Core.Locking;
using Meldanix.PlatterManagement.Core.Processors.Analysis;
using Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis;
using Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration;
using Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue;
using Meldanix.PlatterManagement.Core.FilePathGeneration;
using Meldanix.PlatterManagement.Core.IDFile;
using Meldanix.PlatterManagement.Core.Logging;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.Services;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage;
using Meldanix.PlatterManagement.Core.StorageImpl.DDS;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix;
using Meldanix.Data;

namespace Meldanix.PlatterManagement.Core
{
    [ExcludeFromCodeCoverage]
    internal class PMFactory : IPMFactory
	{
		/// <summary>
		/// Supplies the data source name, both caches and the forwarded services. DataSourceName is
		/// read on each call rather than stored, so getters follow whatever name it reports at that
		/// moment.
		/// </summary>
		IDependencyFactory _dependencyFactory;
		/// <summary>
		/// Passed to each service that takes a context. Objects built here and stored in a cache
		/// keep this context even when another session later retrieves them.
		/// </summary>
		IPMSessionContext _context;
		/// <summary>
		/// Assigned once in the constructor and never reassigned, so it stays one instance for the
		/// factory's lifetime.
		/// </summary>
		IErrorViewerWriter _errorViewerWriter;
		/// <summary>
		/// Builds the sub-factories and S3 storage eagerly, once per context; GetFileSystemAccess
		/// returns a new FileSystemAccess each call.
		/// </summary>
		internal PMFactory(IPMSessionContext context, IDependencyFactory dependencyFactory)
		{
			// Both fields are set before the sub-factories are built, but the sub-factories
			// receive the context argument directly, not the fields.
			_context = context;
			_dependencyFactory = dependencyFactory;
			Analysis = new AnalysisFactory(context);
			S3DGAnalysis = new S3DGProcessingPartFactory(context);
			PlatterInitializer = new PlatterInitializerFactory(context);
			IncompleteDelete = new IncompleteDeleteQueueFactory(_context);
			// Of the five sub-factories, this is the only one that also receives the dependency
			// factory.
			DGMigration = new DGMigrationFactory(_context, dependencyFactory);
			// One writer per factory, shared with every JobLockManager this factory creates.
			_errorViewerWriter = new PMErrorViewerWriter();
			// Built through GetFileSystemAccess, which reads no fields. Later calls to that getter
			// return other instances, not the one held here.
			S3Storage = new S3Storage(GetFileSystemAccess());
		}

		/// <summary>
		/// These get-only auto-properties can only be set in the constructor, so every caller of
		/// this factory sees the same sub-factories and storage.
		/// </summary>
		public IS3Storage S3Storage { get; }
		public IAnalysisFactory Analysis { get; }
		public IS3DGProcessingPartFactory S3DGAnalysis { get; }
		public IPlatterInitializerFactory PlatterInitializer { get; }
		public IIncompleteDeleteQueueFactory IncompleteDelete { get; }
		public IDGMigrationFactory DGMigration { get; }
		
		/// <summary>
		/// Each call returns a new Archival bound to this factory's context. Retrieval, mounting,
		/// promote and delete below follow the same pattern.
		/// </summary>
		public IPMArchival GetArchival()
		{
			return new Archival(_context);
		}

		public IPMRetrieval GetRetrieval()
		{
			return new Retrieval(_context);
		}

		public IPMMounting GetMounting()
		{
			return new Mounting(_context);
		}

		public IPMPromote GetPromote()
		{
			return new Promote(_context);
		}

		public IPMDelete GetDelete()
		{
			return new Delete(_context);
		}

		/// <summary>
		/// One JobLockManager per data source name, kept by the data source cache as a persistent
		/// object, so it is shared across sessions on the same data source.
		/// </summary>
		public IJobLockManager GetJobLockManager()
		{
			// The lambda receives the data source name as dsn, which goes to the data-access
			// factory. It also takes this factory's writer, so a lock manager shared across
			// sessions keeps the writer of the factory that created it.
			return _dependencyFactory.GetDataSourceCache().GetPersistentDataSourceObject(_dependencyFactory.DataSourceName, (dsn)=>
			{
				return new JobLockManager(new JobLockManagerDataAccessFactory(dsn), new TimerFactory(), GetErrorViewerWriter());
			});
		}

		/// <summary>
		/// Cached per data source under the key "ReplicatedStorageDevice"; the first caller's
		/// context is captured by the cached instance.
		/// </summary>
		public IPMReplicatedStorageDevice GetReplicatedStorageDevice()
		{
			// The string key separates this entry from other objects cached under the same data
			// source name, such as the data cache below.
			return _dependencyFactory.GetDataSourceCache().GetCachedObject(_dependencyFactory.DataSourceName, (dsn) =>
			{
				return new ReplicatedStorageDevice(_context);
			}, "ReplicatedStorageDevice");
		}

		/// <summary>
		/// Persistent per data source; the instance keeps the context of whichever session created
		/// it first.
		/// </summary>
		public IFileAccessImpl GetFileAccessImpl()
		{
			// Like GetJobLockManager, this uses the persistent store with no extra key, unlike the
			// two GetCachedObject calls.
			return _dependencyFactory.GetDataSourceCache().GetPersistentDataSourceObject(_dependencyFactory.DataSourceName, (dsn) =>
			{
				return new FileAccessImpl(_context);
			});
		}

		/// <summary>
		/// Cached per data source under the key "PlatterManagementDataCache", shared by all
		/// sessions on it.
		/// </summary>
		public IPlatterManagementDataCache GetPlatterManagementDataCache()
		{
			return _dependencyFactory.GetDataSourceCache().GetCachedObject(_dependencyFactory.DataSourceName, (dsn) =>
			{
				// The cache takes no arguments, so the stored instance depends only on the data
				// source name and key, not on any session.
				return new PlatterManagementDataCache();
			}, "PlatterManagementDataCache");
		}

		/// <summary>
		/// Scoped to the session cache under "FileNameNumProvider", so one provider per session
		/// rather than per data source.
		/// </summary>
		public IFileNameNumProvider GetFileNameNumProvider()
		{
			// The key is not combined with a data source name, so one session cache holds a single
			// provider under it.
			return _dependencyFactory.GetSessionCache().GetOrAddItem<IFileNameNumProvider>("FileNameNumProvider", ()=>
			{
				return new FileNameNumProvider(_context);
			});
		}

		/// <summary>
		/// The services below are built new on each call and hold no shared state from this
		/// factory.
		/// </summary>
		public IPMCommit GetCommit()
		{
			return new Commit(_context);
		}

		public IDDSServerManager GetDDSServerManager()
		{
			return new DDSServerManager(_context);
		}

		public IDekHelper GetDekHelper()
		{
			return new DekHelper(_context);
		}

		public IAccessProvider GetAccessProvider()
		{
			return new AccessProvider(_context);
		}

		public IIDFileAccess GetIDFileAccess()
		{
			return new IDFileAccess(_context);
		}

		public ITemporaryFileCache GetTemporaryFileCache()
		{
			return new TemporaryFileCache(_context);
		}

		/// <summary>
		/// Calls below pass straight through to the dependency factory; whether results are shared
		/// depends on it.
		/// </summary>
		public IDiskGroupLock GetDiskGroupLock()
		{
			return _dependencyFactory.GetDiskGroupLock();
		}

		public ISessionCache GetSessionCache()
		{
			// This is the same cache that GetFileNameNumProvider stores its provider in.
			return _dependencyFactory.GetSessionCache();
		}

		public ITempFileFactory GetTempFileFactory()
		{
			return _dependencyFactory.GetTempFileFactory();
		}

		public IDistributionEmailProvider GetDistributionEmailProvider()
		{
			return _dependencyFactory.GetDistributionEmailProvider();
		}

		public IConfigurationSettings GetConfigurationSettings()
		{
			return _dependencyFactory.GetConfigurationSettings();
		}

		public IExternalEventData GetExternalEventData()
		{
			return _dependencyFactory.GetExternalEventData();
		}

		public ILicenseManager GetLicenseManager()
		{
			return _dependencyFactory.GetLicenseManager();
		}

		public ISystemPropertiesPM GetSystemProperties()
		{
			return _dependencyFactory.GetSystemProperties();
		}

		public ISystemSettings GetSystemSettings()
		{
			return _dependencyFactory.GetSystemSettings();
		}

		public IEventManager GetEventManager()
		{
			return _dependencyFactory.GetEventManager();
		}

		public IMultipartUploadOrphanChecker GetMultipartUploadOrphanChecker()
		{
			// Unlike the forwarding getters around it, this builds a new checker from the context
			// on each call.
			return new MultipartUploadOrphanChecker(_context);
		}

		public IErrorViewerWriter GetErrorViewerWriter()
		{
			// Always the same instance for this factory. It can differ from the writer held by a
			// cached JobLockManager that another session's factory created.
			return _errorViewerWriter;
		}

		public IReportArchiver GetReportArchiver()
		{
			return _dependencyFactory.GetReportArchiver();
		}

		public IUserInfoProvider GetUserInfoProvider()
		{
			return _dependencyFactory.GetUserInfoProvider();
		}

		public ICryptoHelper GetCryptoHelper(CryptoContextPM cryptoContextPM)
		{
			// Passes the caller's crypto context through unchanged, and nothing is cached at this
			// level.
			return _dependencyFactory.GetCryptoHelper(cryptoContextPM);
		}

		public ITextEncodingHelper GetTextEncodingHelper()
		{
			return _dependencyFactory.GetTextEncodingHelper();
		}

		public IFileTypeProvider GetFileTypeProvider()
		{
			return _dependencyFactory.GetFileTypeProvider();
		}

		public IDocumentLockProvider GetDocumentLockProvider()
		{
			return _dependencyFactory.GetDocumentLockProvider();
		}

		public IDocumentDataProvider GetDocumentDataProvider()
		{
			return _dependencyFactory.GetDocumentDataProvider();
		}

		public IMaxNumKeyProvider GetMaxNumKeyProvider()
		{
			return _dependencyFactory.GetMaxNumKeyProvider();
		}

		public ISystemTempCache GetSystemTempCache()
		{
			return _dependencyFactory.GetSystemTempCache();
		}

		public ICacheLogger GetCacheLogger()
		{
			return _dependencyFactory.GetCacheLogger();
		}

		public ITransactionLogLogger GetTransactionLogLogger()
		{
			return _dependencyFactory.GetTransactionLogLogger();
		}

		public IDocumentDataAccess GetDocumentDataAccess()
		{
			return _dependencyFactory.GetDocumentDataAccess();
		}
		
		/// <summary>
		/// Each call opens a new DatabaseContext for the current data source; callers own it.
		/// </summary>
		public IIncompleteCommitDataAccess GetIncompleteCommitDataAccess()
		{
			return new IncompleteCommitDataAccess(new DatabaseContext(_dependencyFactory.DataSourceName));
		}

		public IIncompleteDeleteDataAccess GetIncompleteDeleteDataAccess()
		{
			// Same pattern as the commit getter: each call gets a fresh DatabaseContext, so two
			// calls never share one.
			return new IncompleteDeleteDataAccess(new DatabaseContext(_dependencyFactory.DataSourceName));
		}

		/// <summary>
		/// These take only the data source name and manage their own connections.
		/// </summary>
		public IDiskgroupDataAccess GetDiskgroupDataAccess()
		{
			return new DiskgroupDataAccess(_dependencyFactory.DataSourceName);
		}

		public IPhysicalPlatterDataAccess GetPhysicalPlatterDataAccess()
		{
			return new PhysicalPlatterDataAccess(_dependencyFactory.DataSourceName);
		}

		public IFileServiceServerDataAccess GetFileServiceServerDataAccess()
		{
			return new FileServiceServerDataAccess(_dependencyFactory.DataSourceName);
		}

		public IDDSSettingsDataAccess GetDDSSettingsDataAccess()
		{
			return new DDSSettingsDataAccess(_dependencyFactory.DataSourceName);
		}

		public IOAServerDataAccess GetOaServerDataAccess()
		{
			return new OaServerDataAccess(_dependencyFactory.DataSourceName);
		}

		public IReplicationDataAccess GetCloudReplicationDataAccess()
		{
			return new ReplicationDataAccess(_dependencyFactory.DataSourceName);
		}

		public ICloudServerDataAccess GetCloudServerDataAccess()
		{
			return new CloudServerDataAccess(_dependencyFactory.DataSourceName);
		}

		public IRegisteredServerDataAccess GetRegisteredServerDataAccess()
		{
			return new RegisteredServerDataAccess(_dependencyFactory.DataSourceName);
		}

		public IDGPathAliasDataAccess GetDgPathAliasDataAccess()
		{
			return new DgPathAliasDataAccess(_dependencyFactory.DataSourceName);
		}

		public IDGFileNetPathAliasDataAccess GetDgFileNetPathAliasDataAccess()
		{
			return new DgFileNetPathAliasDataAccess(_dependencyFactory.DataSourceName);
		}

		public IDGThirdPartyECMPathAliasDataAccess GetDgThirdPartyECMPathAliasDataAccess()
		{
			return new DgThirdPartyECMPathAliasDataAccess(_dependencyFactory.DataSourceName);
		}

		public IAutoDeletionDataAccess GetAutoDeletionDataAccess()
        {
			// Like the commit and delete getters, this wraps a new DatabaseContext instead of
			// passing the bare name.
			return new AutoDeletionDataAccess(new DatabaseContext(_dependencyFactory.DataSourceName));
        }

		public IAnalysisDataAccess GetAnalysisDataAccess()
		{
			return new AnalysisDataAccess(new DatabaseContext(_dependencyFactory.DataSourceName));
		}

		public IObjectStorageDataAccess GetObjectStorageDataAccess()
		{
			return new ObjectStorageDataAccess(_dependencyFactory.DataSourceName);
		}

		public IFileSystemAccess GetFileSystemAccess()
		{
			// Needs no context or data source. Each call gives a separate instance, distinct from
			// the one S3Storage holds.
			return new FileSystemAccess();
		}

		public IDGMigrationDataAccess GetDGMigrationDataAccess()
		{
			// The DatabaseContext is created from the name at call time, so if the dependency
			// factory reports a different DataSourceName, later calls target that source.
			return new DGMigrationDataAccess(new DatabaseContext(_dependencyFactory.DataSourceName));
		}

		public IS3AnalysisDataAccess GetS3AnalysisDataAccess()
		{
			// Same per-call DatabaseContext as the migration getter, so each returned object owns
			// its own context.
			return new S3AnalysisDataAccess(new DatabaseContext(_dependencyFactory.DataSourceName));
		}
    }
}
