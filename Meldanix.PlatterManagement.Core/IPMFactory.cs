/*
 * Declares the single contract from which engine code obtains its collaborators. It offers, in
 * order, the per-operation services (archival, retrieval, mounting, promotion, deletion), then
 * locking, storage back ends, caches, settings, logging and helpers, then the data access objects,
 * and finally factories for the background processors. The interface fixes no lifetime, so whether
 * a member returns a shared or a fresh instance is left to the implementation. It requires no
 * order of calls and holds no state that callers can see.
 */
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Core.Locking;
using System.Transactions;
using Meldanix.PlatterManagement.Core.FilePathGeneration;
using Meldanix.PlatterManagement.Core.IDFile;
using Meldanix.PlatterManagement.Core.Logging;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.Processors.Analysis;
using Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration;
using Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue;
using Meldanix.PlatterManagement.Core.Processors.S3DGAnalysis;
using Meldanix.PlatterManagement.Core.Services;
using Meldanix.PlatterManagement.Core.StorageImpl.DDS;
using Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage;
using Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// One place that hands out every service and data access used by the engine, so
    /// implementations can be swapped or faked in tests.
    /// </summary>
    internal interface IPMFactory
    {
        /// <summary>
        /// Each main operation the engine performs has its own service getter, so a test can
        /// replace one operation without touching the others.
        /// </summary>
        IPMArchival GetArchival();
        IPMRetrieval GetRetrieval();
        IPMMounting GetMounting();
        IPMPromote GetPromote();
        IPMDelete GetDelete();
        /// <summary>
        /// Job locks, disk group locks (GetDiskGroupLock) and document locks
        /// (GetDocumentLockProvider) are three separate members, so each locking scheme can be
        /// swapped on its own.
        /// </summary>
        IJobLockManager GetJobLockManager();
        /// <summary>
        /// S3Storage, Analysis, S3DGAnalysis, PlatterInitializer, IncompleteDelete and DGMigration
        /// are exposed as properties, while every other service is reached through a Get method.
        /// </summary>
        IS3Storage S3Storage { get; }
        /// <summary>
        /// The replicated storage device is reached through a method, while S3 storage is a
        /// property, so a fake implementation has to supply both forms.
        /// </summary>
        IPMReplicatedStorageDevice GetReplicatedStorageDevice();
        IFileAccessImpl GetFileAccessImpl();
        IFileSystemAccess GetFileSystemAccess();
        IPlatterManagementDataCache GetPlatterManagementDataCache();
        IPMCommit GetCommit();
        IDDSServerManager GetDDSServerManager();
        IDekHelper GetDekHelper();
        IAccessProvider GetAccessProvider();
        IIDFileAccess GetIDFileAccess();
        ITemporaryFileCache GetTemporaryFileCache();
        /// <summary>
        /// This disk group lock is separate from the job lock manager above; obtaining one does not
        /// give access to the other.
        /// </summary>
        IDiskGroupLock GetDiskGroupLock();
        ISessionCache GetSessionCache();
        ITempFileFactory GetTempFileFactory();
        IDistributionEmailProvider GetDistributionEmailProvider();
        IConfigurationSettings GetConfigurationSettings();
        IExternalEventData GetExternalEventData();
        IFileNameNumProvider GetFileNameNumProvider();
        ILicenseManager GetLicenseManager();
        ISystemPropertiesPM GetSystemProperties();
        ISystemSettings GetSystemSettings();
        IEventManager GetEventManager();
        IMultipartUploadOrphanChecker GetMultipartUploadOrphanChecker();
        IErrorViewerWriter GetErrorViewerWriter();
        IReportArchiver GetReportArchiver();
        IUserInfoProvider GetUserInfoProvider();
        /// <summary>
        /// The only getter that takes an argument, so each crypto context passed in can yield its
        /// own helper.
        /// </summary>
        ICryptoHelper GetCryptoHelper(CryptoContextPM cryptoContextPM);
        ITextEncodingHelper GetTextEncodingHelper();
        IFileTypeProvider GetFileTypeProvider();
        IDocumentLockProvider GetDocumentLockProvider();
        IDocumentDataProvider GetDocumentDataProvider();
        IMaxNumKeyProvider GetMaxNumKeyProvider();
        ISystemTempCache GetSystemTempCache();
        ICacheLogger GetCacheLogger();
        /// <summary>
        /// Cache logging and transaction log logging have separate getters, so one can be silenced
        /// or captured in a test while the other stays real.
        /// </summary>
        ITransactionLogLogger GetTransactionLogLogger();

        /// <summary>
        /// From here on the members return data access objects rather than engine services.
        /// </summary>
        IDocumentDataAccess GetDocumentDataAccess();
        IIncompleteCommitDataAccess GetIncompleteCommitDataAccess();
        IIncompleteDeleteDataAccess GetIncompleteDeleteDataAccess();
        IDiskgroupDataAccess GetDiskgroupDataAccess();
        IPhysicalPlatterDataAccess GetPhysicalPlatterDataAccess();
        IFileServiceServerDataAccess GetFileServiceServerDataAccess();
        IDDSSettingsDataAccess GetDDSSettingsDataAccess();
        /// <summary>
        /// Some getter names use "Oa" and "Dg" casing while their return types use "OA" and "DG";
        /// an implementation must match the getter names exactly.
        /// </summary>
        IOAServerDataAccess GetOaServerDataAccess();
        /// <summary>
        /// The method name says CloudReplication, but the return type is IReplicationDataAccess, so
        /// search by the return type when tracing callers.
        /// </summary>
        IReplicationDataAccess GetCloudReplicationDataAccess();
        ICloudServerDataAccess GetCloudServerDataAccess();
        IRegisteredServerDataAccess GetRegisteredServerDataAccess();
        IDGPathAliasDataAccess GetDgPathAliasDataAccess();
        IDGFileNetPathAliasDataAccess GetDgFileNetPathAliasDataAccess();
        IDGThirdPartyECMPathAliasDataAccess GetDgThirdPartyECMPathAliasDataAccess();
        IAutoDeletionDataAccess GetAutoDeletionDataAccess();
        IAnalysisDataAccess GetAnalysisDataAccess();
        IObjectStorageDataAccess GetObjectStorageDataAccess();
        IDGMigrationDataAccess GetDGMigrationDataAccess();
        IS3AnalysisDataAccess GetS3AnalysisDataAccess();

        /// <summary>
        /// Despite following the data access section, these five properties return factories rather
        /// than data access objects. Four of them come from the Processors namespaces imported
        /// above.
        /// </summary>
        IAnalysisFactory Analysis { get; }

        IS3DGProcessingPartFactory S3DGAnalysis { get; }

        IPlatterInitializerFactory PlatterInitializer { get; }

        IIncompleteDeleteQueueFactory IncompleteDelete { get; }

        IDGMigrationFactory DGMigration { get; }
    }
}
