namespace Meldanix.PlatterManagement.Core
{
	using Meldanix.Data.Legacy;
	using Meldanix.Localization;
	using Meldanix.PlatterManagement.DataObjects;
	using Meldanix.PlatterManagement.Dependencies;
	using Meldanix.Types;
	using System;
	using System.Collections.Generic;
	using System.Text;

	// this object contains all the private implementation of the promote routines.
	internal class PromoteImpl
	{
		private IPMSessionContext _context;
		private Meldanix.PlatterManagement.DataAccess.Interfaces.IDiskgroupDataAccess _diskgroupDataAccess;
		private IFileAccessImpl _fileAccess;
		private DiskgroupAliasList _aliases;

		internal PromoteImpl(IPMSessionContext context, Meldanix.PlatterManagement.DataAccess.Interfaces.IDiskgroupDataAccess diskgroupDataAccess, IFileAccessImpl fileAccess, DiskgroupAliasList aliases)
		{
			_context = context;
			_diskgroupDataAccess = diskgroupDataAccess;
			_fileAccess = fileAccess;
			_aliases = aliases;
		}

		/// <summary>
		/// Promotes a diskgroup to its next logical platter. The last platter number is captured
		/// before taking the lock, so a concurrent promote that finished first is detected after
		/// the refresh and this call does nothing.
		/// </summary>
		internal void DoPromote(Diskgroup diskgroup)
		{
			long before = diskgroup.LastLogicalPlatter;
			bool updateSuccessful = false;
			PhysicalPlatterList oldPlatters = null;

			IDiskGroupLock diskgroupLock = _context.Factory.GetDiskGroupLock();
			using (diskgroupLock.LockDiskGroup(diskgroup.ID))
			{
				// Re-read under the lock so the comparison with the captured number sees any
				// promote committed by another session.
				_diskgroupDataAccess.RefreshDiskgroup(ref diskgroup);

				if (before == diskgroup.LastLogicalPlatter)
				{
					this.PromoteDiskgroup(diskgroup, out oldPlatters);
					try
					{
						// A DEK failure is logged but does not undo the promote; the new volume
						// stays in place.
						_context.Factory.GetDekHelper().GetAndCacheDEK(diskgroup, diskgroup.LastLogicalPlatter, diskgroupLock);
					}
					catch (Exception ex)
					{
						String errorMessage = String.Format("Warning: Failed to create DEK for diskgroup [{0}:{1}]", diskgroup.ID, diskgroup.LastLogicalPlatter);
						_context.Logger.LogMessage(errorMessage);
						_context.Logger.LogError(ex);
						_context.Logger.LogDatabaseCriticalVolumeFailedToGetDEK(diskgroup.ID, diskgroup.LastLogicalPlatter, null);
					}
					updateSuccessful = true;
					this._context.Logger.LogMessage(String.Format("Diskgroup promote succeeded [{0}:{1}].", diskgroup.ID, diskgroup.LastLogicalPlatter));
				}
				else
				{
					this._context.Logger.LogError("Diskgroup promote aborted [{0}:{1}] because the diskgroup was already promoted.", diskgroup.ID, diskgroup.LastLogicalPlatter);
				}
			} //end lock

			// The admin email is sent outside the lock so a slow mail path does not hold the
			// diskgroup lock, and an email failure never fails the promote.
			if (updateSuccessful)
			{
				// An AdminUsernum of zero means no administrator is set, so no email is sent.
				if (diskgroup.AdminUsernum != 0)
				{
					try
					{
						SendVolumeClosedEmail(diskgroup.AdminUsernum, diskgroup, oldPlatters);
					}
					catch (Exception ex)
					{
						this._context.Logger.LogError("Diskgroup promote admin email failed [{0}:{1}]", diskgroup.ID, diskgroup.LastLogicalPlatter);
						this._context.Logger.LogError(ex);
					}
				}
			}
		}

		/// <summary>
		/// Builds the next logical platter and one physical copy per template, creates the volume,
		/// then updates the diskgroup row. If the update throws, the new logical and physical rows
		/// are deleted on a best-effort basis and the original exception is rethrown.
		/// </summary>
		private void PromoteDiskgroup(Diskgroup diskgroup, out PhysicalPlatterList oldPlatters)
		{
			// NOTE: Do not put a entry into the action log from within the database
			// transaction. It will not be visible outside of the transaction and
			// will be backed out if the transaction aborts.
			LogicalPlatter lastLogicalPlatter = _diskgroupDataAccess.GetLogicalPlatterForDiskgroup(diskgroup, diskgroup.LastLogicalPlatter);
			PhysicalPlatterTmplList platterTmpls = _diskgroupDataAccess.GetPhysicalPlatterTmplsForDiskgroup(diskgroup);
			// oldPlatters is assigned before anything can throw, so the caller can use it for the
			// email once the promote succeeds.
			oldPlatters = _diskgroupDataAccess.GetPhysicalPlattersForLogicalPlatter(lastLogicalPlatter, true);

			PhysicalPlatterList newPlatters = new PhysicalPlatterList();
			LogicalPlatter newLogicalPlatter = CreateLogicalPlatter(lastLogicalPlatter);

			foreach (PhysicalPlatterTmpl t in platterTmpls)
			{
				PhysicalPlatter platter = CreatePhysicalPlatter(diskgroup, t, newLogicalPlatter.ID, oldPlatters);
				newPlatters.Add(platter);
			}

			// The diskgroup is pointed at the new platter with its directory reset to 0 before
			// PromoteVolume runs. The database row is only written after the volume exists.
			diskgroup.LastLogicalPlatter = newLogicalPlatter.ID;
			diskgroup.CurrentDirectory = 0;

			this.PromoteVolume(diskgroup, newLogicalPlatter, newPlatters);

			try
			{
				// I don't want the diskgroup record to appear to be updated if the data disk isn't there,
				// which is why I create the data disk first. The downside of this approach is that someone
				// might open the data disk, lock it, and thus our update of the diskgroup will fail.
				if (!_diskgroupDataAccess.UpdateDiskgroupForPromote(diskgroup))
				{
					this._context.Logger.LogError("Diskgroup db update failed for diskgroup {0}:{1}, diskgroup already updated",
						diskgroup.ID, newLogicalPlatter.ID);
				}
				// Auto-deletion failures are contained here so they never trigger the promote
				// rollback below.
				try
				{
					this.ProcessDGForAutoDeletionJobs(diskgroup, newPlatters);
				}
				catch (Exception ex)
				{
					this._context.Logger.LogError("Error creating auto deletion jobs for platters. Diskgroup: {0} New Logical Platter: {1}", diskgroup.ID, newLogicalPlatter.ID);
					this._context.Logger.LogError(ex);
				}
			}
			catch (Exception ex)
			{
				this._context.Logger.LogError("Un-doing promote action for {0}:{1}", diskgroup.ID, newLogicalPlatter.ID);
				// We don't want to throw this exception. We want to throw the outer exception

				// Do your best to back out of this gracefully
				try
				{
					try
					{
						// Each delete has its own catch, so one failed delete does not stop the
						// others from being attempted.
						_diskgroupDataAccess.Delete(newLogicalPlatter);
					}
					catch (Exception) { }

					foreach (PhysicalPlatter p in newPlatters)
					{
						try
						{
							_diskgroupDataAccess.Delete(p);
						}
						catch (Exception) { }
					}
				}
				catch (Exception) { }

				// Rethrown with "throw ex", which resets the stack trace to this method.
				throw ex;
			}
		}

		/// <summary>
		/// Inserts the new logical platter row and then its physical copies. The logical row is
		/// deleted again only if this call inserted it.
		/// </summary>
		private void PromoteVolume(Diskgroup diskgroup, LogicalPlatter newLogicalPlatter, PhysicalPlatterList newPlatters)
		{
			//NOTE: we no longer use an ID file lock because messing with ID files can
			//potentially cause problems with residing volumes.
			//we also do not append the ID file information to the log file because it would
			//make the log file a contention point
			//create the new logical and physical platter rows
			bool platterInserted = false;
			try
			{
				// A false return means the row already exists. It is treated as a failure, and
				// nothing is deleted because this call did not insert it.
				if (_diskgroupDataAccess.InsertLogicalPlatterIfNotExists(newLogicalPlatter))
				{
					platterInserted = true;
					this.PromoteVolumePlatters(diskgroup, newLogicalPlatter, newPlatters);
				}
				else
				{
					this._context.Logger.LogDatabaseCriticalVolumeFailedToInsertPlatter(newLogicalPlatter.DiskgroupID, newLogicalPlatter.ID);
					throw new VolumeException(String.Format("Failed to insert logical platter {0}:{1}", newLogicalPlatter.DiskgroupID, newLogicalPlatter.ID), newLogicalPlatter.GetDGVolumeID());
				}
			}
			catch (Exception ex)
			{
				if (platterInserted)
				{
					try
					{
						_diskgroupDataAccess.Delete(newLogicalPlatter);
						this._context.Logger.LogError(
							(int)newLogicalPlatter.ID,
							"Undoing logical platter update");
					}
					catch (Exception) { }
				}
				throw ex;
			}
		}

		/// <summary>
		/// Creates the platter file for the first uncommitted copy, then inserts every physical
		/// platter row. On any failure, copies marked created are flagged as aborted in their ID
		/// file.
		/// </summary>
		private void PromoteVolumePlatters(Diskgroup diskgroup, LogicalPlatter newLogicalPlatter, PhysicalPlatterList newPlatters)
		{
			try
			{
				// Create the platter
				//Get the new platter
				PhysicalPlatter platter = newPlatters.FindUncommitted();
				// Should never happen, given the way PromoteDiskgroup code is implemented, but just in case
				if (platter == null)
				{
					this._context.Logger.LogDatabaseCriticalPlatter(new DGPlatterID(diskgroup.ID, newLogicalPlatter.ID, 1));
					throw new PlatterException("Uncommitted platter not found for " + diskgroup.ID + ":" + newLogicalPlatter.ID,
						diskgroup.ID, newLogicalPlatter.ID, 1);
				}
				// Create platter file
				this.CreatePlatter(platter);
				//update the database
				long hightestPlatterID = 0;
				try
				{
					foreach (PhysicalPlatter p in newPlatters)
					{
						this._diskgroupDataAccess.InsertPhysicalPlatterIfNotExists(p);
						// Rollback deletes rows with IDs up to the last successful insert. This
						// assumes newPlatters is in ascending ID order, following template order.
						hightestPlatterID = p.ID; //assume that the ids are in acending order which they should be in the newPlatters list
					}
				}
				catch (Exception ex)
				{
					foreach (PhysicalPlatter rp in newPlatters)
					{
						if (rp.ID <= hightestPlatterID)
						{
							try
							{
								this._diskgroupDataAccess.Delete(rp);
							}
							catch
							{
							} //Continue with the rest and map the exception to the original.
						}
					}
					throw ex;
				}
			}
			catch (Exception ex)
			{
				foreach (PhysicalPlatter rp in newPlatters)
				{
					if (rp.PlatterCreated)
					{
						try
						{
							this.SetPlatterCreationAbortedInIdFile(rp);
						}
						catch
						{
						} //Continue with the rest and map the exception to the original.
					}
				}
				throw ex;
			}
		}



		/// <summary>
		/// The new logical platter number is the previous one plus 1, e.g. 41 becomes 42. Both
		/// timestamps use the data source clock, not the local clock.
		/// </summary>
		private LogicalPlatter CreateLogicalPlatter(LogicalPlatter lastLogicalPlatter)
		{
			LogicalPlatter newLogicalPlatter = new LogicalPlatter();
			newLogicalPlatter.DiskgroupID = lastLogicalPlatter.DiskgroupID;
			newLogicalPlatter.ID = lastLogicalPlatter.ID + 1;
			DateTime dbTime = this._context.GetDataSourceTime();
			newLogicalPlatter.CreateTime = dbTime;
			newLogicalPlatter.PromoteTime = dbTime;
			return newLogicalPlatter;
		}

		private PhysicalPlatter CreatePhysicalPlatter(Diskgroup diskgroup, PhysicalPlatterTmpl platterTmpl, long newLogicalPlatterID, PhysicalPlatterList oldPlatters)
		{
			long platterTmplID = platterTmpl.ID;
			// Every template must have a copy on the previous volume. Without one the promote
			// fails before any rows are written.
			PhysicalPlatter oldPlatter = oldPlatters.Find(platterTmplID);
			if (oldPlatter == null)
			{
				this._context.Logger.LogDatabaseCriticalPlatter(new DGPlatterID(diskgroup.ID, newLogicalPlatterID - 1, platterTmplID));
				throw new PlatterException(String.Format("Previous volume platter not found: {0}:{1}:{2}", diskgroup.ID, newLogicalPlatterID - 1, platterTmplID), diskgroup.ID, newLogicalPlatterID - 1, platterTmplID);
			}

			string newPath = GetNextPlatterPath(diskgroup, platterTmpl, oldPlatter, newLogicalPlatterID);

			// Replicated Platter
			bool platterCreated = false;
			PlatterBackup backup = PlatterBackup.BackupDisabled;

			// A copy that was uncommitted on the previous volume stays uncommitted. It must have a
			// real path because PromoteVolumePlatters creates its file.
			if (oldPlatter.IsUncommitted)
			{
				// Uncommitted
				platterCreated = false;
				backup = PlatterBackup.BackupDisabled;
				if (Utility.Paths.IsEqualToNotCreated(newPath))
				{
					this._context.Logger.LogDatabaseCriticalPlatter(new DGPlatterID(diskgroup.ID, newLogicalPlatterID - 1, platterTmplID));
					throw new PlatterException(String.Format("ERROR: no path for new uncommitted platter [{0}:{1}:{2}] specified", diskgroup.ID, newLogicalPlatterID - 1, platterTmplID), diskgroup.ID, newLogicalPlatterID - 1, platterTmplID);
				}
			}
			else if (platterTmpl.IsBackup)
			{
				// Backup
				platterCreated = false;
				// Backup copies start with no file and are queued as needing verification.
				backup = PlatterBackup.NeedsVerification;
			}
			else if (platterTmpl.IsReplicationDest)
			{
				// Replicated
				platterCreated = true;
			}
			else
			{
				// Retention
				platterCreated = false;
				backup = PlatterBackup.BackupDisabled;
			}

			return new PhysicalPlatter(platterTmpl)
			{
				DiskgroupId = diskgroup.ID,
				LogicalPlatterId = newLogicalPlatterID,
				LastUsedDrive = newPath,
				PlatterCreated = platterCreated,
				OnBackupQueue = Convert.ToInt64(backup), // Convert from enum to long
				DiskSearchOrder = oldPlatter.DiskSearchOrder
			};
		}

		/// <summary>
		/// Picks the mount path for the next copy. Backup and foreign copies get "NOT CREATED".
		/// Removable copies use the pre-path only when the diskgroup is pre-pathed, otherwise
		/// empty. Retention and replication copies reuse the previous copy's path.
		/// </summary>
		private string GetNextPlatterPath(Diskgroup diskgroup, PhysicalPlatterTmpl platterTmpl, PhysicalPlatter previousPlatter, long newLogicalPlatterID)
		{
			string newPath = string.Empty;

			if (platterTmpl.IsBackup || platterTmpl.IsForeign)
			{
				// Backup, Foreign copies never have a path
				newPath = "NOT CREATED";
			}
			else if (platterTmpl.IsRemovable)
			{
				if (diskgroup.Prepathed)
				{
					bool prepath = GetPlatterPrepathedString(platterTmpl.DiskgroupID, newLogicalPlatterID, platterTmpl.ID, out newPath);
					if (!prepath)
					{
						string msg = String.Format("Platter {0}:{1}:{2} will not be created because it was not pre-pathed", platterTmpl.DiskgroupID, newLogicalPlatterID, platterTmpl.ID);
						_context.Logger.SetData(null, platterTmpl.DiskgroupID, newLogicalPlatterID, platterTmpl.ID);
						_context.Logger.LogMessage(msg);
					}
				}
			}
			else // retention, replication
			{
				newPath = previousPlatter.LastUsedDrive;
				if (Utility.Paths.IsEqualToNotCreated(newPath))
				{
					// The previous platter path could be "NOT CREATED" if the platter type was changed from "Backup"
					// (i.e. a backup-disabled copy on volume N will become retention on volume N+1 at the next promote)
					string msg = String.Format("Platter {0}:{1}:{2} will not be created because the previous volume copy does not have a mount path" + (previousPlatter.PlatterType != platterTmpl.PlatterType ? " (the platter type was changed)" : ""), platterTmpl.DiskgroupID, newLogicalPlatterID, platterTmpl.ID);
					_context.Logger.SetData(null, platterTmpl.DiskgroupID, newLogicalPlatterID, platterTmpl.ID);
					_context.Logger.LogMessage(msg);
				}
			}

			return newPath;
		}

		/// <summary>
		/// Returns true with the stored pre-path. Returns false with an empty path when no row
		/// exists or the stored path is "NOT CREATED".
		/// </summary>
		internal bool GetPlatterPrepathedString(long diskgroupId, long logicalPlatterId, long copyNum, out string newPath)
		{
			PhysicalPlatterPaths paths;
			if (_diskgroupDataAccess.GetPhysicalPlatterPath(diskgroupId, logicalPlatterId, copyNum, out paths))
			{
				bool isPlatterNotCreated = Utility.Paths.IsEqualToNotCreated(paths.LastUsedDrive);
				if (isPlatterNotCreated == true)
				{
					_context.Logger.SetData(null, diskgroupId, logicalPlatterId, copyNum);
					_context.Logger.LogMessage(String.Format("Platter not prepathed [No path value found]"));
				}
				else
				{
					newPath = paths.LastUsedDrive;
					return true;
				}
			}
			else
			{
				_context.Logger.SetData(null, diskgroupId, logicalPlatterId, copyNum);
				_context.Logger.LogMessage(String.Format("Platter not prepathed [No pre-path specified]"));
			}
			newPath = string.Empty;
			return false;
		}

		/// <summary>
		/// Sets PlatterCreated before setup so rollback sees the copy as possibly created.
		/// </summary>
		internal void CreatePlatter(PhysicalPlatter platter)
		{
			platter.PlatterCreated = true;
			this._context.Factory.PlatterInitializer.GetPlatterInitializer(platter).SetupPlatter(platter);
		}

		//returns false when we are not sure we could have set the ID file, apparently it has been moved.
		private bool SetPlatterCreationAbortedInIdFile(PhysicalPlatter platter)
		{
			return this._context.Factory.GetIDFileAccess().SetPlatterCreationAborted(platter);
		}


		private void SendVolumeClosedEmail(long usernum, Diskgroup diskgroup, PhysicalPlatterList oldPlatters)
		{
			string sMsg = this.FormatVolumeClosedEmail(diskgroup, oldPlatters);
            // The email is only queued when the distribution service is enabled; otherwise nothing
            // is sent and no error is raised.
            if (_context.Factory.GetSystemProperties().UseDistributionService)
            {
                _context.Factory.GetDistributionEmailProvider().Enqueue(
                	"OnBase",
	                Strings.GetString("STR_RC_DGADMINEMAILSUBJECT", diskgroup.Name, diskgroup.LastLogicalPlatter.ToString(), "OnBase"), 
	                sMsg, 
	                usernum);				
            }
		}

		/// <summary>
		/// The body lists paths of old copies that are created and not deleted. A ready-for-backup
		/// line is added if any old copy is a backup copy. A null list yields only the header.
		/// </summary>
		private string FormatVolumeClosedEmail(Diskgroup diskgroup, PhysicalPlatterList oldPlatters)
		{
			StringBuilder sb = new StringBuilder(256);
			sb.AppendLine(Strings.GetString("STR_RC_DGADMINEMAILPROMOTE", diskgroup.Name, diskgroup.ID.ToString(), diskgroup.LastLogicalPlatter.ToString()));

			bool bBackup = false;
			if (oldPlatters != null)
			{
				foreach (PhysicalPlatter p in oldPlatters)
				{
					if (p.IsBackup)
					{
						bBackup = true;
					}
					if (p.PlatterCreated && (!p.PlatterDeleted))
					{
						sb.Append("\t");
						sb.AppendLine(p.LastUsedDrive);
					}
				}
			}
			sb.AppendLine();
			sb.AppendLine();
			if (bBackup)
			{
				sb.AppendLine(Strings.GetString("STR_RC_DGADMINEMAILREADYFORBACKUP"));
				sb.AppendLine();
			}
			return sb.ToString();
		}

		internal void ProcessDGForAutoDeletionJobs(Diskgroup diskgroup, PhysicalPlatterList platters)
		{
			//Lists previous copies with a physicalplatter that has a retention period that is created and not deleted
			//This info is used to see who should be deleted if there is not enough room to not delete this physicalplatter
			foreach (PhysicalPlatter p in platters)
			{
				// Only mass-storage copies with a nonzero MaxLogicalPlatter take part in
				// auto-deletion.
				if (p.IsAnyMassStorage && p.MaxLogicalPlatter != 0)
				{
					ProcessCopyForAutoDeletionJobs(diskgroup, p);
				}
			}
		}

		/// <summary>
		/// Walks logical platters upward from the minimum deletable number. For each volume it
		/// takes that volume's copies off the list and tries to queue the copy matching
		/// basePlatter. It stops at the current volume or when the distance from it is within
		/// MinLogicalPlatter.
		/// </summary>
		internal void ProcessCopyForAutoDeletionJobs(Diskgroup diskgroup, PhysicalPlatter basePlatter)
		{
			long platterMin = _diskgroupDataAccess.GetMinDeletablePlatterNumber(diskgroup, basePlatter);
			PhysicalPlatterList platters = null;
			if (platterMin > 0)
			{
				platters = _diskgroupDataAccess.GetMinDeletablePlatters(diskgroup, platterMin);
				if (platters == null || platters.IsEmpty)
				{
					this._context.Logger.LogError("Unable to load Physical Platter list {0}:{1}", diskgroup.ID, platterMin);
				}
			}
			if (platters == null || platters.IsEmpty)
			{
				return;
			}
			long currentLogicalPlatter = platterMin;
			bool continueLoop = true;
			while (continueLoop)
			{
				if (diskgroup.LastLogicalPlatter == currentLogicalPlatter ||
					(basePlatter.MinLogicalPlatter > 0 && basePlatter.MinLogicalPlatter >= diskgroup.LastLogicalPlatter - currentLogicalPlatter))
				{
					break;
				}

				LinkedList<PhysicalPlatter> targetPlatters = new LinkedList<PhysicalPlatter>();
				PhysicalPlatter targetPlatter = null;

				//Cant use yield return because we alter the list variable within this for each
				foreach (PhysicalPlatter p in platters)
				{
					// Relies on the list being ordered by logical platter. The loop stops at the
					// first copy beyond the current volume.
					if (p.LogicalPlatterId > currentLogicalPlatter)
					{
						break;
					}
					if (p.LogicalPlatterId >= currentLogicalPlatter)
					{
						targetPlatters.AddLast(p);
						if (p.ID == basePlatter.ID)
						{
							targetPlatter = p;
						}
					}
				}
				foreach (PhysicalPlatter p in targetPlatters)
				{
					// Processed copies are removed so the next iteration starts at the next
					// volume.
					platters.Remove(p);
				}
				// If the base copy is missing for a volume, the whole walk stops rather than
				// skipping that volume.
				if (targetPlatter == null)
				{
					this._context.Logger.LogError("Physical Platter not loaded {0}:{1}:{2}", diskgroup.ID, currentLogicalPlatter, basePlatter.ID);
					continueLoop = false;
					break;
				}
				else
				{
					CreateAutoDeletionJobForPlatter(targetPlatter, targetPlatters);
				}
				currentLogicalPlatter++;
			}
		}

		// There is an exact comparative function to this one, so make sure to update it if you update this
		internal void CreateAutoDeletionJobForPlatter(PhysicalPlatter targetPlatter, LinkedList<PhysicalPlatter> platters)
		{
			var dataAccess = this._context.Factory.GetAutoDeletionDataAccess();
			bool exists = dataAccess.AutoDeletionJobExistsForPhysicalPlatter(targetPlatter);

			// Only queues a copy that exists, is not deleted, has no job yet, and is mass storage.
			if (targetPlatter.PlatterCreated && !targetPlatter.PlatterDeleted && !exists && targetPlatter.IsAnyMassStorage)
			{
				bool backupIssues = false;
				bool hasMoreRecentCopyDeleted = false;

				foreach (var platter in platters)
				{
					//platter is in current volume, dont check current volume copies
					if (targetPlatter.ID != platter.ID)
					{
						if (platter.PlatterCreated || platter.PlatterDeleted) // copy is guaranteed committed
						{
							hasMoreRecentCopyDeleted = true;
						}
					}

					// Any backup copy on the same volume that is not yet created blocks deletion.
					if (platter.IsBackup && !platter.PlatterCreated)
					{
						backupIssues = true;
						this._context.Logger.LogError(
							"Required backups have not been made. Cannot queue up platter for delete: {0}:{1}:{2}",
							targetPlatter.DiskgroupId, targetPlatter.LogicalPlatterId, targetPlatter.ID);
					}
				}

				// Deletion is refused if no infinite-size copy of this volume would remain outside
				// the deletion queue.
				if (dataAccess.GetCountNonQueuedDeletionInfinitePlatters(targetPlatter.DiskgroupId, targetPlatter.LogicalPlatterId) <= 0)
				{
					_context.Logger.LogError(
						"Cannot create platter deletion job for [{0}:{1}:{2}]. Not enough infinite volume size copies will remain after platter deletion.",
						targetPlatter.DiskgroupId, targetPlatter.LogicalPlatterId, targetPlatter.ID);

					return;
				}

				// A job is queued only if another copy of the same volume is created or deleted,
				// and no backup is outstanding.
				if (!backupIssues && hasMoreRecentCopyDeleted)
				{
					AutoDeletionJob job = new AutoDeletionJob(targetPlatter);
					dataAccess.InsertAutoDeletionJob(job);
				}
			}
		}
	}
}
