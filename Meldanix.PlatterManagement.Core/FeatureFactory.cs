/*
 * Builds the platter management objects on demand: feature objects, queue processors, services and
 * lockers. Each getter constructs a new instance around a new PMContext over the one dependency
 * factory given to the constructor, so repeated calls never return the same object. Queue
 * processors use the two-argument context with a log prefix, while features, services and lockers
 * use the one-argument form. The analysis and platter deletion processors also receive the task
 * configuration their caller passes in. Nothing is cached, and no call order is required after
 * construction.
 */
using Meldanix.Common.Core.Scheduler.PlatterManagement;
using Meldanix.PlatterManagement.Core.Processors;
using Meldanix.PlatterManagement.Core.Processors.Analysis;
using Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration;
using Meldanix.PlatterManagement.Core.Processors.IncompleteDeleteQueue;
using Meldanix.PlatterManagement.Core.Services;
using Meldanix.PlatterManagement.Core.StorageImpl.FileNet;
using Meldanix.PlatterManagement.Core.StorageImpl.ThirdPartyEcm;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Processors;
using Meldanix.PlatterManagement.Services;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.Core
{
    /// <summary>
    /// Excluded from coverage because it only wires constructors together and has no logic of its
    /// own.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class FeatureFactory : IFeatureFactory
    {
        /// <summary>
        /// Set only in the constructor and never reassigned; every getter below hands it to the new
        /// context it creates.
        /// </summary>
        private IDependencyFactory _dependencyFactory;

        /// <summary>
        /// Every object built here gets its own new context over this shared dependency factory, so
        /// no session state is shared between them.
        /// </summary>
        internal FeatureFactory( IDependencyFactory dependencyFactory )
        {
            _dependencyFactory = dependencyFactory;
        }

        /// <summary>
        /// Each feature getter follows the same pattern, so a caller that needs one context across
        /// several operations must keep the returned object rather than call the getter again.
        /// </summary>
        public IArchival GetArchival()
        {
            return new Archival( new PMContext( _dependencyFactory ) );
        }

        public ICommit GetCommit()
        {
            return new Commit( new PMContext( _dependencyFactory ) );
        }

        /// <summary>
        /// The returned Delete keeps this context and reaches its data access, mounting, platter
        /// access and logging only through the context's Factory and Logger.
        /// </summary>
        public IDelete GetDelete()
        {
            return new Delete( new PMContext( _dependencyFactory ) );
        }

        public IFileNet GetFileNet()
        {
            return new FileNet( new PMContext( _dependencyFactory ) );
        }

        public IPromote GetPromote()
        {
            return new Promote( new PMContext( _dependencyFactory ) );
        }

        public IRetrieval GetRetrieval()
        {
            return new Retrieval( new PMContext( _dependencyFactory ) );
        }

        public ITempCache GetTempCache()
        {
            return new TempCache( new PMContext( _dependencyFactory ) );
        }

        public IThirdPartyEcm GetThirdPartyEcm()
        {
            return new ThirdPartyEcm( new PMContext( _dependencyFactory ) );
        }

        public ITemporaryFileCache GetTemporaryFileCache()
        {
            return new TemporaryFileCache( new PMContext( _dependencyFactory ) );
        }

        public IDiskGroupConfigCache GetDiskGroupConfigCache()
        {
            return new DiskGroupConfigCache( new PMContext( _dependencyFactory ) );
        }

        public IQueueProcessor GetS3UploadCacheProcessor()
        {
            // The prefix string marks this processor's log output; each queue processor passes its
            // own prefix.
            return new S3UploadCacheProcessor( new PMContext( _dependencyFactory, "S3 Upload Cache - " ) );
        }

        public IQueueProcessor GetAnalysisProcessor( AnalysisTaskConfiguration taskConfiguration )
        {
            // Task configuration is passed in by the caller on each call, so it is never cached
            // here.
            return new AnalysisProcessor( new PMContext( _dependencyFactory, "Analysis - " ), taskConfiguration );
        }

        public IQueueProcessor GetS3DGAnalysisProcessor()
        {
            return new Processors.S3DGAnalysis.S3DGAnalysisProcessor( new PMContext( _dependencyFactory, "S3 DG Analysis - " ) );
        }

        /// <summary>
        /// As with the analysis processor, the configuration is passed straight to the constructor,
        /// so each call yields a processor bound to that call's configuration.
        /// </summary>
        public IQueueProcessor GetPlatterDeletionProcessor( AutoDeletionTaskConfiguration taskConfiguration )
        {
            return new PlatterDeletionProcessor( new PMContext( _dependencyFactory, "Platter Deletion - " ), taskConfiguration );
        }

        public IQueueProcessor GetIncompleteDeleteProcessor()
        {
            // This is the processor that retries entries added by the delete code, which calls
            // delete with processingIncompleteDelete set to true.
            return new IncompleteDeleteProcessor( new PMContext( _dependencyFactory, "Incomplete Delete - " ) );
        }

        /// <summary>
        /// Its prefix differs from the incomplete delete processor's, so the output of the two
        /// incomplete queues can be told apart in the logs.
        /// </summary>
        public IQueueProcessor GetIncompleteCommitProcessor()
        {
            return new IncompleteCommitProcessor( new PMContext( _dependencyFactory, "Incomplete Commit - " ) );
        }

        public IQueueProcessor GetDiskGroupMigrationProcessor()
        {
            return new DGMigrationQueueProcessor( new PMContext( _dependencyFactory, "Disk Group Migration - " ) );
        }

        /// <summary>
        /// Services, like the features above, use the one-argument PMContext constructor with no
        /// processor prefix string.
        /// </summary>
        public IAnalysisService GetAnalysisService()
        {
            return new AnalysisService( new PMContext( _dependencyFactory ) );
        }

        public IPlatterDeletionService GetPlatterDeletionService()
        {
            return new PlatterDeletionService( new PMContext( _dependencyFactory ) );
        }

        public IS3Service GetS3Service()
        {
            return new S3Service( new PMContext( _dependencyFactory ) );
        }

        public IPlatterManagementService GetPlatterManagementService()
        {
            return new PlatterManagementService( new PMContext( _dependencyFactory ) );
        }

        public IDGMigrationService GetDGMigrationService()
        {
            return new DGMigrationService( new PMContext ( _dependencyFactory ) );
        }

        /// <summary>
        /// Both lockers are created fresh on each call with a plain context, the same way as the
        /// services.
        /// </summary>
        public IF3DocumentLocker GetF3DocumentLocker()
        {
            return new Core.Locking.F3DocumentLocker( new PMContext( _dependencyFactory ) );
        }

        public IF3CrawlerLocker GetF3CrawlerLocker()
        {
            return new Core.Locking.F3CrawlerLocker( new PMContext( _dependencyFactory ) );
        }
    }
}
