/*
 * Runs the auto-deletion job operations for one session. Each method checks its arguments, then
 * calls the auto-deletion data access that it gets from the session context's factory. The
 * approve, deny, hold, release and reset calls pass the session user's ID and return the data
 * access result through jobInState. The listing methods clamp their entry limits and volume
 * ranges, then copy each row into a model whose backing element goes into an ElementList. Ad hoc
 * creation runs under a job lock and checks for an existing job and for eligibility before
 * inserting, while ad hoc processing hands a valid job to a PlatterDeletionImplementation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Model;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Data;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Services;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.PlatterManagement.Core.Services
{
	internal class PlatterDeletionService : IPlatterDeletionService
	{
		/// <summary>
		/// Session context that supplies the factory for data access, the lock manager and the
		/// report archiver, and the current user.
		/// </summary>
		private IPMSessionContext _context;

		internal PlatterDeletionService(IPMSessionContext context)
		{
			_context = context;
		}

		/// <summary>
		/// jobInState is whatever the data access returns for the approval; a false result goes
		/// back to the caller and is not thrown.
		/// </summary>
		public void ApproveAutoDeletionJob(long autoDeletionJobNum, out bool jobInState)
		{
			Guard.VerifyArgumentGreaterThanZero(autoDeletionJobNum, "AutoDeletionJobNum");

			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();
			jobInState = autoDeletionDA.ApproveAutoDeletionJob(autoDeletionJobNum, _context.User.ID);
		}

		/// <summary>
		/// The possible results are LockAcquisitionFailed, Duplicate (with the existing job's
		/// number), Success (with the new number), Failure when the insert returns false, and
		/// DoesNotQualify when CanDeletePlatter refuses.
		/// </summary>
		public void CreateAdHocAutoDeletionJob(long diskGroupNum, long volumeNum, long copyNum,
			out AutoDeletionJobCreationResult result, out long autoDeletionJobNum)
		{
			Guard.VerifyArgumentGreaterThanZero(diskGroupNum, "DiskGroupNum");
			Guard.VerifyArgumentGreaterThanZero(volumeNum, "VolumeNum");
			Guard.VerifyArgumentGreaterThanZero(copyNum, "CopyNum");

			// -1 means no job number, and it stays that way for every result except Duplicate and
			// Success.
			autoDeletionJobNum = -1;

			// A null lock means the lock was not obtained, and C# allows using on null, so the
			// early return below does not fail on disposal; the duplicate check and the insert
			// both happen while the lock is held.
			using (var jobLock = _context.Factory.GetJobLockManager().TryAcquireLock(_context, JobLockKey.MakeAutoDeletionRuleKey()))
			{
				if (jobLock is null)
				{
					result = AutoDeletionJobCreationResult.LockAcquisitionFailed;
					return;
				}

				var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();

				// Looks up a job for this exact disk group, volume and copy; if one exists, no new
				// job is created.
				var existingJob = autoDeletionDA.GetAutoDeletionJobForPhysicalPlatter(diskGroupNum, volumeNum, copyNum);

				if (existingJob is not null)
				{
					result = AutoDeletionJobCreationResult.Duplicate;
					autoDeletionJobNum = existingJob.JobNumber;
					return;
				}
				else if (Processors.AutoDeletionLogic.CanDeletePlatter(_context, diskGroupNum, volumeNum, copyNum))
				{
					var autoDeletionJob = new AutoDeletionJob(diskGroupNum, volumeNum, copyNum);
					// After a successful insert, the returned job number is read from this same
					// object.
					var success = autoDeletionDA.InsertAutoDeletionJob(autoDeletionJob);

					if (success)
					{
						result = AutoDeletionJobCreationResult.Success;
						autoDeletionJobNum = autoDeletionJob.JobNumber;
						return;
					}
					else
					{
						result = AutoDeletionJobCreationResult.Failure;
						return;
					}
				}
				else
				{
					result = AutoDeletionJobCreationResult.DoesNotQualify;
				}
			}
		}

		/// <summary>
		/// reason must be 1 to 255 characters; null, empty or a 256-character string throws before
		/// any data access.
		/// </summary>
		public void DenyAutoDeletionJob(long autoDeletionJobNum, string reason, out bool jobInState)
		{
			Guard.VerifyArgumentGreaterThanZero(autoDeletionJobNum, "AutoDeletionJobNum");
			if (StringUtils.IsNullOrEmpty(reason) || reason.Length > 255)
			{
				throw new PlatterManagementException("Invalid deny reason length");
			}

			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();
			jobInState = autoDeletionDA.DenyAutoDeletionJob(autoDeletionJobNum, _context.User.ID, reason);
		}

		/// <summary>
		/// The create-document privilege on the platter management reports type is checked before
		/// the argument is.
		/// </summary>
		public void GeneratePlatterDeletionReport(string autoDeletionHistoryNums, out long reportNum)
		{
			if (!_context.User.HasSystemDocTypePrivilege(DocumentPrivilege.CreateDocument,
				SystemDocumentTypes.PlatterManagementReports))
			{
				throw new InvalidOperationException($"User ({_context.User.DisplayName}) does not have permission to create documents of type SYS Platter Management Reports");
			}

			Guard.VerifyArgumentNotNull(autoDeletionHistoryNums, "AutoDeletionHistoryNums");

			// The input is a comma-separated string such as "12,15,40", and only the first 1000
			// numbers are used. The sequence is lazy, so long.Parse runs while the data access
			// enumerates it. A blank piece, such as one left by a trailing comma, throws
			// FormatException at that point.
			var autoDeletionHistoryNumsList = autoDeletionHistoryNums
				.Split(',')
				.Select(str => long.Parse(str))
				.Take(1000);

			var historyNumsToDescriptions =
				_context
				.Factory
				.GetAutoDeletionDataAccess()
				.GetAutoDeletionJobHistoryModelsWithLastUsedDriveByIDs(autoDeletionHistoryNumsList);

			// The builder renders the history descriptions into sections and archives the result;
			// reportNum is the archived report's number.
			var reportBuilder =
				new PlatterDeletionReportBuilder(
					_context.Factory.GetReportArchiver(),
					historyNumsToDescriptions);

			reportNum = reportBuilder.CreateAndArchiveReport();
		}

		/// <summary>
		/// An entryLimit outside 1 to 1000 becomes 1000. When diskGroupNum is above zero, history
		/// is read for that disk group's volume range; otherwise the latest history is read and the
		/// range is ignored.
		/// </summary>
		public void GetAutoDeletionJobHistory(long diskGroupNum, long volumeRangeStart, long volumeRangeEnd,
			long entryLimit, out ElementList autoDeletionJobHistoryItems, out bool entryLimitReached)
		{
			if (entryLimit <= 0 || entryLimit > 1000)
			{
				entryLimit = 1000;
			}

			IEnumerable<Tuple<AutoDeletionJobHistory, string, string, string>> resultSet;
			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();

			if (diskGroupNum > 0)
			{
				// A bound of zero or less opens the range: a start of 0 becomes 1 and an end of 0
				// becomes long.MaxValue.
				if (volumeRangeStart <= 0)
				{
					volumeRangeStart = 1;
				}

				if (volumeRangeEnd <= 0)
				{
					volumeRangeEnd = long.MaxValue;
				}

				// A start above the end is pulled down to the end, so 50..20 becomes 20..20, a
				// single volume.
				if (volumeRangeStart > volumeRangeEnd)
				{
					volumeRangeStart = volumeRangeEnd;
				}

				resultSet = autoDeletionDA.GetAutoDeletionJobHistoryForLP(diskGroupNum, volumeRangeStart, volumeRangeEnd);
			}
			else
			{
				resultSet = autoDeletionDA.GetLatestAutoDeletionJobHistory();
			}

			long numEntriesFilled = 0;
			entryLimitReached = false;
			autoDeletionJobHistoryItems = new ElementList();

			foreach (var historyRecord in resultSet)
			{
				// The check runs before the next model is built, so the flag is set only when a
				// row exists beyond the limit. For example, a limit of 2 with 3 rows gives 2 items
				// and true, while exactly 2 rows leaves the flag false.
				if (numEntriesFilled >= entryLimit)
				{
					entryLimitReached = true;
					break;
				}

				// In each tuple, Item2 is the approver's username, Item3 is the disk group name
				// and Item4 is the rule name.
				var autoDeletionJobHistModel = new AutoDeletionJobHistoryModel
				{
					JobHistoryNumber = historyRecord.Item1.JobHistoryNumber,
					RuleNumber = historyRecord.Item1.RuleNumber,
					RuleName = historyRecord.Item4,
					DiskGroup = historyRecord.Item1.DiskGroup,
					DiskGroupName = historyRecord.Item3,
					LogicalPlatter = historyRecord.Item1.LogicalPlatter,
					PhysicalPlatter = historyRecord.Item1.PhysicalPlatter,
					TimeQueued = historyRecord.Item1.TimeQueued,
					TimeFinished = historyRecord.Item1.TimeFinished,
					ApprovedBy = historyRecord.Item1.ApprovedBy,
					ApprovedByUsername = historyRecord.Item2
				};

				autoDeletionJobHistoryItems.Add(autoDeletionJobHistModel.BackingElement);
				numEntriesFilled++;
			}
		}

		/// <summary>
		/// Picks one of four queries: all jobs or jobs in one state, and either one can be limited
		/// to a disk group's volume range when diskGroupNum is above zero.
		/// </summary>
		public void GetAutoDeletionJobs(AutoDeletionJobState autoDeletionJobState,
			long entryLimit, long diskGroupNum, long volumeRangeStart, long volumeRangeEnd,
			out ElementList autoDeletionJobs, out bool entryLimitReached)
		{
			bool getAllJobStates = autoDeletionJobState == AutoDeletionJobState.Any;

			// A value outside the enum throws unless it equals Any.
			if (!Enum.IsDefined(typeof(AutoDeletionJobState), autoDeletionJobState) && !getAllJobStates)
			{
				throw new PlatterManagementException($"Invalid Auto Deletion Job State selection");
			}

			IEnumerable<Tuple<AutoDeletionJob, string, string, string>> resultSet;
			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();

			if (entryLimit <= 0 || entryLimit > 1000)
			{
				entryLimit = 1000;
			}

			if (diskGroupNum <= 0 && getAllJobStates)
			{
				resultSet = autoDeletionDA.GetAllDetailedAutoDeletionJobs();
			}
			else if (diskGroupNum <= 0)
			{
				resultSet = autoDeletionDA.GetDetailedAutoDeletionJobsByJobState(autoDeletionJobState);
			}
			else
			{
				// The volume range is normalized the same way as in GetAutoDeletionJobHistory.
				if (volumeRangeStart <= 0)
				{
					volumeRangeStart = 1;
				}

				if (volumeRangeEnd <= 0)
				{
					volumeRangeEnd = long.MaxValue;
				}

				if (volumeRangeStart > volumeRangeEnd)
				{
					volumeRangeStart = volumeRangeEnd;
				}

				if (getAllJobStates)
				{
					resultSet = autoDeletionDA.GetAllDetailedAutoDeletionJobsForLP(diskGroupNum, volumeRangeStart, volumeRangeEnd);
				}
				else
				{
					resultSet = autoDeletionDA.GetDetailedAutoDeletionJobsByJobStateForLP(autoDeletionJobState,
						diskGroupNum, volumeRangeStart, volumeRangeEnd);
				}
			}

			long numEntriesFilled = 0;
			entryLimitReached = false;
			autoDeletionJobs = new ElementList();

			foreach (var jobRecord in resultSet)
			{
				// The limit flag is set only when a row exists beyond entryLimit, the same as in
				// the history listing.
				if (numEntriesFilled >= entryLimit)
				{
					entryLimitReached = true;
					break;
				}

				// Here Item2 is the username of the last modifier, Item3 is the disk group name
				// and Item4 is the rule name.
				var autoDeletionJobModel = new AutoDeletionJobModel
				{
					JobNumber = jobRecord.Item1.JobNumber,
					RuleNumber = jobRecord.Item1.RuleNumber,
					RuleName = jobRecord.Item4,
					DiskGroup = jobRecord.Item1.DiskGroup,
					DiskGroupName = jobRecord.Item3,
					LogicalPlatter = jobRecord.Item1.LogicalPlatter,
					PhysicalPlatter = jobRecord.Item1.PhysicalPlatter,
					TimeQueued = jobRecord.Item1.TimeQueued,
					LastAbortTime = jobRecord.Item1.LastAbortTime,
					LastAbortReason = jobRecord.Item1.LastAbortReason,
					Disabled = jobRecord.Item1.Disabled,
					LastModifiedByUsernum = jobRecord.Item1.LastModifiedByUsernum,
					LastModifiedByUsername = jobRecord.Item2,
					Reason = jobRecord.Item1.Reason,
					HoldUntil = jobRecord.Item1.HoldUntil,
					JobState = jobRecord.Item1.JobState
				};

				autoDeletionJobs.Add(autoDeletionJobModel.BackingElement);
				numEntriesFilled++;
			}
		}

		/// <summary>
		/// Along with the 1 to 255 character reason, releaseDate must not be earlier than
		/// DateTime.Now in local time; a date equal to now passes.
		/// </summary>
		public void HoldAutoDeletionJob(long autoDeletionJobNum, string reason, DateTime releaseDate, out bool jobInState)
		{
			Guard.VerifyArgumentGreaterThanZero(autoDeletionJobNum, "AutoDeletionJobNum");
			if (StringUtils.IsNullOrEmpty(reason) || reason.Length > 255)
			{
				throw new PlatterManagementException("Invalid hold reason length");
			}
			if (releaseDate < DateTime.Now)
			{
				throw new PlatterManagementException("Cannot set a hold time in the past");
			}

			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();
			jobInState = autoDeletionDA.HoldAutoDeletionJob(autoDeletionJobNum,
				_context.User.ID, reason, releaseDate);
		}

		/// <summary>
		/// jobInState is the data access result for releasing the hold, recorded against the
		/// session user.
		/// </summary>
		public void ReleaseAutoDeletionJobHold(long autoDeletionJobNum, out bool jobInState)
		{
			Guard.VerifyArgumentGreaterThanZero(autoDeletionJobNum, "AutoDeletionJobNum");

			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();
			jobInState = autoDeletionDA.ReleaseAutoDeletionJobHold(autoDeletionJobNum,
				_context.User.ID);

		}

		/// <summary>
		/// Calls ResetAutoDeletionJobFromDeny with the user's ID and returns its result through
		/// jobInState.
		/// </summary>
		public void ResetAutoDeletionJobFromDenied(long autoDeletionJobNum, out bool jobInState)
		{
			Guard.VerifyArgumentGreaterThanZero(autoDeletionJobNum, "AutoDeletionJobNum");

			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();
			jobInState = autoDeletionDA.ResetAutoDeletionJobFromDeny(autoDeletionJobNum, _context.User.ID);
		}

		/// <summary>
		/// The implementation is built before the lookup. If GetValidAutoDeletionJobByJobNumber
		/// returns null, an exception naming the job number is thrown; otherwise jobSuccessful is
		/// the result of ProcessJob.
		/// </summary>
		public void StartProcessJobAdHoc(CancellationToken cancellation,
			IProgress<PlatterManagementFileProgress> progress, long autoDeletionJobNum, long parallelism, out bool jobSuccessful)
		{
			var autoDeletionDA = _context.Factory.GetAutoDeletionDataAccess();
			var platterDeletionImpl = new Processors.PlatterDeletionImplementation(_context, (int)parallelism, cancellation, progress);

			var job = autoDeletionDA.GetValidAutoDeletionJobByJobNumber(autoDeletionJobNum);

			if (job is null)
			{
				throw new PlatterManagementException($"Auto Deletion Job: {autoDeletionJobNum} does not exist or is not runnable");
			}

			jobSuccessful = platterDeletionImpl.ProcessJob(job);
		}
	}
}
