/*
 * Single entry point through which callers obtain each platter management feature: retrieval,
 * archival, commit, delete, promote, FileNet and third-party ECM checks, caches, services and the
 * two document lockers. Every queue processor is handed out as an IQueueProcessor. Only the
 * analysis and platter deletion processors take a task configuration; the others take no
 * arguments. This contract does not say whether a call builds a new object or returns a shared
 * one.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Processors;
using Meldanix.PlatterManagement.Services;

namespace Meldanix.PlatterManagement
{
    public interface IFeatureFactory
    {
        IRetrieval GetRetrieval();
        IArchival GetArchival();
        ICommit GetCommit();
        IDelete GetDelete();
        IPromote GetPromote();
        IFileNet GetFileNet();
        IThirdPartyEcm GetThirdPartyEcm();
        ITempCache GetTempCache();
        ITemporaryFileCache GetTemporaryFileCache();
        IDiskGroupConfigCache GetDiskGroupConfigCache();
        IQueueProcessor GetS3UploadCacheProcessor();
        IQueueProcessor GetAnalysisProcessor(AnalysisTaskConfiguration taskConfiguration);
        IQueueProcessor GetS3DGAnalysisProcessor();
        IQueueProcessor GetPlatterDeletionProcessor(AutoDeletionTaskConfiguration taskConfiguration);
        IQueueProcessor GetIncompleteDeleteProcessor();
        IQueueProcessor GetIncompleteCommitProcessor();
        IQueueProcessor GetDiskGroupMigrationProcessor();
        IAnalysisService GetAnalysisService();
        IPlatterDeletionService GetPlatterDeletionService();
        IS3Service GetS3Service();
        IPlatterManagementService GetPlatterManagementService();

        IDGMigrationService GetDGMigrationService();

        IF3DocumentLocker GetF3DocumentLocker();
        IF3CrawlerLocker GetF3CrawlerLocker();
    }
}
