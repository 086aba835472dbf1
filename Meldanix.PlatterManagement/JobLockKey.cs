/*
 * Builds lock keys for background jobs from a job type and up to three numbers, with private
 * construction behind named factories. A key's identity is its ToString text: Equals and
 * GetHashCode both use that string, so keys with the same type name and the same nonzero numbers
 * are equal. Factories for job-, chunk-, file- and item-scoped locks put their number in the
 * DiskGroup slot, and rule-processing keys carry no numbers. LockType and DeserializeFromDbRecord
 * convert between the enum and its stored numeric value.
 */
namespace Meldanix.PlatterManagement
{
	public sealed class JobLockKey
	{
		private readonly JobLockType _lockableJobType;

		private JobLockKey(JobLockType lockableJobType, long diskGroup = 0, long logicalPlatter = 0, long physicalPlatter = 0)
		{
			_lockableJobType = lockableJobType;
			DiskGroup = diskGroup;
			LogicalPlatter = logicalPlatter;
			PhysicalPlatter = physicalPlatter;
		}

		public long DiskGroup { get; }
		public long LogicalPlatter { get; }
		public long PhysicalPlatter { get; }

		/// <summary>
		/// Casts the enum to its int value; for example, AutoDeletionProcessing gives 3.
		/// </summary>
		public long LockType => (int)_lockableJobType;

		public static JobLockKey DeserializeFromDbRecord(long jobType, long diskGroup = 0, long logicalPlatter = 0, long physicalPlatter = 0)
		{
			// Casts the stored number through int to the enum without any range check; a number
			// with no matching member still forms a key, whose text shows the number in place of a
			// name.
			return new JobLockKey((JobLockType)(int)jobType, diskGroup, logicalPlatter, physicalPlatter);
		}

		public static JobLockKey MakeNonKey(long diskGroup, long logicalPlatter, long physicalPlatter)
		{
			// Uses the Unknown type, so this key differs from every typed key with the same
			// numbers.
			return new JobLockKey(JobLockType.Unknown, diskGroup, logicalPlatter, physicalPlatter);
		}

		public static JobLockKey MakeIncompleteCommitQueueKey(long diskGroup, long logicalPlatter)
		{
			return new JobLockKey(JobLockType.IncompleteCommitQueueProcessing, diskGroup, logicalPlatter);
		}

		public static JobLockKey MakeIncompleteDeleteQueueKey(long diskGroup, long logicalPlatter, long physicalPlatter)
		{
			return new JobLockKey(JobLockType.IncompleteDeleteQueueProcessing, diskGroup, logicalPlatter, physicalPlatter);
		}

		public static JobLockKey MakeAutoDeletionKey(long diskGroup, long logicalPlatter)
		{
			return new JobLockKey(JobLockType.AutoDeletionProcessing, diskGroup, logicalPlatter);
		}

		public static JobLockKey MakeCoreAnalysisKey(long diskGroup, long logicalPlatter)
		{
			return new JobLockKey(JobLockType.CoreAnalysisProcessing, diskGroup, logicalPlatter);
		}

		public static JobLockKey MakeAutoDeletionRuleKey()
		{
			return new JobLockKey(JobLockType.AutoDeletionRuleProcessing);
		}

		public static JobLockKey MakeCoreAnalysisRuleKey()
		{
			return new JobLockKey(JobLockType.CoreAnalysisRuleProcessing);
		}

		public static JobLockKey MakeS3UploadCacheKey(long diskGroup)
		{
			return new JobLockKey(JobLockType.S3UploadCacheProcessing, diskGroup);
		}

		/// <summary>
		/// The job number goes in the DiskGroup slot, as do the numbers in the factories below.
		/// </summary>
		public static JobLockKey MakeDGMigrationJobProcessingKey(long jobNum)
		{
			return new JobLockKey(JobLockType.DGMigrationJobProcessing, jobNum);
		}

		public static JobLockKey MakeDGMigrationFileProcessingKey(long queuedFileNum)
		{
			return new JobLockKey(JobLockType.DGMigrationFileProcessing, queuedFileNum);
		}

		public static JobLockKey MakeS3AnalysisJobPreparationKey(long jobNum)
		{
			return new JobLockKey(JobLockType.S3AnalysisJobPreparation, jobNum);
		}

		public static JobLockKey MakeS3AnalysisChunkProcessingKey(long chunkNum)
		{
			return new JobLockKey(JobLockType.S3AnalysisChunkProcessing, chunkNum);
		}

		public static JobLockKey MakeS3AnalysisJobCleanupKey(long jobNum)
		{
			return new JobLockKey(JobLockType.S3AnalysisJobCleanup, jobNum);
		}

		public static JobLockKey MakeSS3AnalysisRuleProcessingKey()
		{
			return new JobLockKey(JobLockType.S3AnalysisRuleProcessing);
		}

		public static JobLockKey MakeF3DocumentLockKey(long itemnum)
		{
			return new JobLockKey(JobLockType.F3DocumentLock, itemnum);
		}

		public static JobLockKey MakeF3CrawlerLockKey(long itemnum)
		{
			return new JobLockKey(JobLockType.F3CrawlerLock, itemnum);
		}

		private string ToStringHelper(long value)
		{
			// A zero field is left out of the text entirely.
			if (value == 0)
			{
				return string.Empty;
			}

			return $" : {value}";
		}

		public override string ToString()
		{
			// Example: MakeAutoDeletionKey(7, 3) gives "Job Lock Key AutoDeletionProcessing : 7 :
			// 3", and MakeAutoDeletionRuleKey() gives "Job Lock Key AutoDeletionRuleProcessing".
			return $"Job Lock Key {_lockableJobType}{ToStringHelper(DiskGroup)}{ToStringHelper(LogicalPlatter)}{ToStringHelper(PhysicalPlatter)}";
		}

		public override bool Equals(object obj)
		{
			var key = obj as JobLockKey;
			if (key == null)
			{
				return false;
			}

			// The rendered texts are compared ordinally, so the enum member name and each number
			// must match exactly.
			return ToString().Equals(key.ToString());
		}

		public override int GetHashCode()
		{
			return ToString().GetHashCode();
		}

		/// <summary>
		/// These numbers are what LockType reports and DeserializeFromDbRecord reads back, and the
		/// member names are part of each key's text, so renumbering or renaming a member changes
		/// which keys match.
		/// </summary>
		public enum JobLockType
		{
			Unknown = 0,
			IncompleteCommitQueueProcessing = 1,
			IncompleteDeleteQueueProcessing = 2,
			AutoDeletionProcessing = 3,
			CoreAnalysisProcessing = 4,
			AutoDeletionRuleProcessing = 5,
			CoreAnalysisRuleProcessing = 6,
			S3UploadCacheProcessing = 7,
			DGMigrationJobProcessing = 8,
			DGMigrationFileProcessing = 9,
			S3AnalysisJobPreparation = 10,
			S3AnalysisChunkProcessing = 11,
			S3AnalysisJobCleanup = 12,
			S3AnalysisRuleProcessing = 13,
			F3DocumentLock = 14,
			F3CrawlerLock = 15,
		}
	}
}
