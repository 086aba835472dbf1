using System;
using System.Threading;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Represents the state of the progress of a repository on-demand operation.
    /// </summary>
    public class RepositoryOnDemandProgressInfo
    {
        /// <summary>
        /// Order matters only for readers that compare values; new members should be appended so
        /// existing numeric values stay the same.
        /// </summary>
        public enum Status
        {
            /// <summary>
            /// The status of the on-demand operation is unknown.
            /// </summary>
            Unknown,

            /// <summary>
            /// The on-demand operation has finished.
            /// </summary>
            Finished,

            /// <summary>
            /// The on-demand operation for a specific relationship is in progress.
            /// </summary>
            RequestingRelationship,

            /// <summary>
            /// The on-demand operation for all repository contents is in progress.
            /// </summary>
            RequestingRepositoryContents,

            /// <summary>
            /// Repository items are being serialized in the In Memory Repository.
            /// </summary>
            SerializingRepositoryItems,

            /// <summary>
            /// The on-demand operation for repository contents is downloading items from the Repository.
            /// </summary>
            DownloadingRepositoryContents,

            /// <summary>
            /// The on-demand operation for repository contents is populating items in the In Memory Repository.
            /// </summary>
            PopulatingRepositoryItems,

            /// <summary>
            /// The on-demand operation for repository contents is updating relationships in the In Memory Repository.
            /// </summary>
            UpdatingRelationships,

            /// <summary>
            /// The on-demand operation for repository contents is waiting for its turn on the In Memory Repository transaction queue.
            /// </summary>
            WaitingForTransaction,

            /// <summary>
            /// The on-demand operation for repository contents is validating the changes.
            /// </summary>
            ValidatingChanges,

            /// <summary>
            /// The on-demand operation for rehydrate the configuration.
            /// </summary>
            UpdatingConfiguration,

            /// <summary>
            /// Requesting the License information from the On-Demand routine.
            /// </summary>
            GettingLicenseInformation
        }

        /// <summary>
        /// Shared by every instance so sequence numbers rise across all progress reports, letting a
        /// consumer tell which report came later.
        /// </summary>
        private static long _nextSequence;

        public RepositoryOnDemandProgressInfo(Repository repository,
            RepositoryItemType repositoryItemType, Status status)
        {
            // Interlocked makes the increment atomic, so instances built on different threads
            // never share a sequence number. The first instance gets 1.
            AllocateSequence();
            Repository = repository;
            RepositoryItemType = repositoryItemType;
            CurrentStatus = status;
        }

        public RepositoryOnDemandProgressInfo(Repository repository, RepositoryItemType parentItemType,
            RepositoryRelationshipKey relationship, Status status)
        {
            AllocateSequence();
            Repository = repository;
            RepositoryItemType = parentItemType;
            Relationship = relationship;
            CurrentStatus = status;
        }

        /// <summary>
        /// The progress argument is not read; the status always starts as Unknown with no
        /// relationship set.
        /// </summary>
        public RepositoryOnDemandProgressInfo(Repository repository,
            RepositoryItemType repositoryItemType, RepositoryProgressInfo progress)
        {
            AllocateSequence();
            Repository = repository;
            RepositoryItemType = repositoryItemType;
            Status status = Status.Unknown;
            CurrentStatus = status;
        }

        public Repository Repository { get; private set; }
        public long Sequence { get; private set; }
        public Status CurrentStatus { get; private set; }
        public RepositoryItemType RepositoryItemType { get; set; }
        public RepositoryRelationshipKey Relationship { get; set; }

        private void AllocateSequence()
        {
            // A long counter will not wrap in practice; two reports with the same sequence would
            // make their order ambiguous.
            Sequence = Interlocked.Increment(ref _nextSequence);
        }
    }
}
