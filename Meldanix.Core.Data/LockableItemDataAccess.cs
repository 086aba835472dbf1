/*
 * Reads, creates, deletes and lists record locks kept in three tables: doccheckout rows for
 * version locks, workitemlock rows for workflow locks whose content type is not a queue, and
 * lockkeys rows for every other lock. Each lock operation tests the LockableItem in that same
 * order (version lock first, then non-queue workflow lock, then the general case). It then runs a
 * prebuilt static query or a row insert through a new DataOperation, sets the item's LockStatus
 * from the affected row count and writes a lock log message. The static InTransaction helpers do
 * the same work through a passed instance, using its LockContext for the data source clock and
 * session. The remaining lookups turn record IDs into display names, mostly returning an empty
 * string when the record is missing.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Notifications;
using Meldanix.Core.Locking;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Core.Data
{
	/// <summary>
	/// Derives from DataAccessBase, which supplies NewDataOperation, DataSourceName, transaction
	/// scopes and sustained connections used throughout this class.
	/// </summary>
	internal class LockableItemDataAccess : DataAccessBase
	{
		/// <summary>
		/// Holds the data source name and current session ID; the static InTransaction helpers
		/// reach it through the instance they are given, since they have no instance of their own.
		/// </summary>
		private LockContext _context;

		/// <summary>
		/// The base class gets context.DataSourceName, so every DataOperation created here targets
		/// the same data source the lock context names.
		/// </summary>
		internal LockableItemDataAccess(LockContext context) : base(context.DataSourceName)
		{
			_context = context;
		}

		/// <summary>
		/// Looks up the stored lock matching lockable and, when found, returns it in currentLock
		/// with a status relative to the caller. A different UserID gives LockedByOther, the same
		/// user and session gives LockedBySameUserSameSession, and the same user in another session
		/// gives LockedBySameUserOtherSession. For example, caller user 5 in session A against a
		/// stored row of user 5 in session B yields LockedBySameUserOtherSession. With no row,
		/// currentLock stays null, LockNotFound is logged and false is returned.
		/// </summary>
		internal bool GetLockableItem(LockableItem lockable, out LockableItem currentLock)
		{
			currentLock = null;
			// Null for plain items; the workflow branch runs only when this cast succeeds and the
			// content type is not Queue, so queue workflow locks fall through to the lockkeys
			// branch.
			WorkflowLockableItem wfLockable = lockable as WorkflowLockableItem;
			DataOperation dataOp = NewDataOperation();

			if (lockable.LockType == LockType.VersionLock)
			{
				// Version locks are matched by item number alone, regardless of user or session;
				// the ownership comparison below is what turns the found row into a status.
				DocCheckout checkout = _getCheckoutForItemQuery.ExecuteAs<DocCheckout>(dataOp, lockable.KeyID);
				if (checkout != null)
				{
					// The returned item is built from the stored row, so its UserID and SessionID
					// are those of the holder, not of the caller.
					currentLock = new LockableItem(_context, checkout);
					if (lockable.UserID != checkout.UserID)
					{
						currentLock.LockStatus = LockStatus.LockedByOther;
					}
					else
					{
						if (lockable.SessionID == checkout.SessionID)
						{
							currentLock.LockStatus = LockStatus.LockedBySameUserSameSession;
						}
						else
						{
							currentLock.LockStatus = LockStatus.LockedBySameUserOtherSession;
						}
					}
					// The display name only feeds the log; a user missing from the cache logs an
					// empty name.
					string displayName = getDisplayNameForLockLog(currentLock.UserID);
					// The version and general branches log with the default content type and
					// class, while the workflow branch logs its own content type and class ID.
					Core.Locking.LockLogWriter.LockFound(lockable.LockType.ToString(),
						lockable.KeyID,
						currentLock.LockStatus.ToString(),
						displayName,
						currentLock.SessionID,
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
				else
				{
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockNotFound,
						lockable.LockType.ToString(),
						lockable.KeyID,
						LockStatus.UnableToUnlock.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return false;
				}
			}
			else if (wfLockable != null && wfLockable.WFLockContentType != WorkItemType.Queue)
			{
				// Five positional values must follow the query's column order: content number,
				// content class, workflow content type, state number passed as 0, and lock type.
				// Only rows stored with statenum 0 match, which is what both insert paths in this
				// class write.
				WorkItemLockKey wilk = _getWorkItemLockForItemQuery.ExecuteAs<WorkItemLockKey>(dataOp, wfLockable.KeyID,
					wfLockable.KeyClassID, (Int64)wfLockable.WFLockContentType, 0 /*stubbed out for v6.2*/, (Int64)wfLockable.LockType);
				if (wilk != null)
				{
					// A WorkflowLockableItem is returned here, so callers can read workflow fields
					// from currentLock in this branch.
					currentLock = new WorkflowLockableItem(_context, wilk);
					if (wfLockable.UserID != wilk.UserID)
					{
						currentLock.LockStatus = LockStatus.LockedByOther;
					}
					else
					{
						if (wfLockable.SessionID == wilk.SessionID)
						{
							currentLock.LockStatus = LockStatus.LockedBySameUserSameSession;
						}
						else
						{
							currentLock.LockStatus = LockStatus.LockedBySameUserOtherSession;
						}
					}
					string displayName = getDisplayNameForLockLog(wilk.UserID);
					Core.Locking.LockLogWriter.LockFound(wfLockable.LockType.ToString(),
						wfLockable.KeyID,
						currentLock.LockStatus.ToString(),
						displayName,
						currentLock.SessionID,
						(int)wfLockable.WFLockContentType,
						wfLockable.KeyClassID);
					return true;
				}
				else
				{
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockNotFound,
						wfLockable.LockType.ToString(),
						wfLockable.KeyID,
						LockStatus.UnableToUnlock.ToString(),
						(int)wfLockable.WFLockContentType,
						wfLockable.KeyClassID);
					return false;
				}
			}
			else
			{
				// lockkeys rows are matched by lock type and key number only; product type,
				// workstation and session of the stored row play no part in finding it.
				LockKey lk = _getLockKeyForItemQuery.ExecuteAs<LockKey>(dataOp, Convert.ToInt64(lockable.LockType), lockable.KeyID);
				if (lk != null)
				{
					currentLock = new LockableItem(_context, lk);
					if (lockable.UserID != lk.UserID)
					{
						currentLock.LockStatus = LockStatus.LockedByOther;
					}
					else
					{
						if (lockable.SessionID == lk.SessionID)
						{
							currentLock.LockStatus = LockStatus.LockedBySameUserSameSession;
						}
						else
						{
							currentLock.LockStatus = LockStatus.LockedBySameUserOtherSession;
						}
					}
					string displayName = getDisplayNameForLockLog(currentLock.UserID);
					Core.Locking.LockLogWriter.LockFound(lockable.LockType.ToString(),
						lockable.KeyID,
						currentLock.LockStatus.ToString(),
						displayName,
						currentLock.SessionID,
						(int)LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
				else
				{
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockNotFound,
						lockable.LockType.ToString(),
						lockable.KeyID,
						LockStatus.UnableToUnlock.ToString(),
						(int)LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return false;
				}
			}
		}

		/// <summary>
		/// Resolves a user ID to a display name through the cached user info for this data source,
		/// returning an empty string when the user is not found.
		/// </summary>
		private string getDisplayNameForLockLog(long userId)
		{
			UserInfo info = CachedUserInfoProvider.GetCachedUserInfo(DataSourceName).Find(userId);

			return info?.DisplayName ?? string.Empty;
		}

		/// <summary>
		/// Removes the caller's own lock row. A positive affected-row count sets LockStatus to
		/// Unlocked and logs LockRemoved; zero rows sets UnableToUnlock and logs LockNotFound.
		/// Because user (and for version and general locks, session) is part of every match, a lock
		/// held by another user is never removed here.
		/// </summary>
		internal bool DeleteLockableItem(LockableItem lockable)
		{
			WorkflowLockableItem wfLockable = lockable as WorkflowLockableItem;
			DataOperation dataOp = NewDataOperation();

			if (lockable.LockType == LockType.VersionLock)
			{
				// Values follow _deleteDocCheckoutForItemQuery's column order: document revision
				// 0, item, session, user; only checkouts stored with docrevnum 0, as
				// InsertLockableItem writes them, are removed.
				if (_deleteDocCheckoutForItemQuery.Execute(dataOp, 0, lockable.KeyID, lockable.SessionID, lockable.UserID) > 0)
				{
					lockable.LockStatus = LockStatus.Unlocked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockRemoved,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
				else
				{
					lockable.LockStatus = LockStatus.UnableToUnlock;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockNotFound,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return false;
				}
			}
			else if (wfLockable != null && wfLockable.WFLockContentType != WorkItemType.Queue)
			{
				// The workflow delete matches user but not session, so any session of the same
				// user can release the lock.
				if (_deleteWorkItemLockKeyForItemQuery.Execute(dataOp, wfLockable.KeyID, wfLockable.KeyClassID,
					(Int64)wfLockable.WFLockContentType, 0 /*stubbed out for v6.2*/, (Int64)wfLockable.LockType, wfLockable.UserID) > 0)
				{
					wfLockable.LockStatus = LockStatus.Unlocked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockRemoved,
						wfLockable.LockType.ToString(),
						wfLockable.KeyID,
						wfLockable.LockStatus.ToString(),
						(int)wfLockable.WFLockContentType,
						wfLockable.KeyClassID);
					return true;
				}
				else
				{
					wfLockable.LockStatus = LockStatus.UnableToUnlock;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockNotFound,
						wfLockable.LockType.ToString(),
						wfLockable.KeyID,
						wfLockable.LockStatus.ToString(),
						(int)wfLockable.WFLockContentType,
						wfLockable.KeyClassID);
					return false;
				}
			}
			else
			{
				// Matches product type, session, key, lock type and user; the workstation is not
				// part of this match, unlike the delete in DeleteInTransaction.
				if (_deleteLockKeyForItemQuery.Execute(dataOp, lockable.ProductType, lockable.SessionID, lockable.KeyID,
					lockable.LockType, lockable.UserID) > 0)
				{
					lockable.LockStatus = LockStatus.Unlocked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockRemoved,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
				else
				{
					lockable.LockStatus = LockStatus.UnableToUnlock;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockNotFound,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return false;
				}
			}
		}

		/// <summary>
		/// Deletes a lock by the explicit itemID rather than item.KeyID, still requiring the item's
		/// session and user to match. Version locks go to doccheckout; every other lock type,
		/// workflow locks included, goes to lockkeys. The log records item.KeyID, and a false
		/// return writes no log.
		/// </summary>
		internal bool ForceDeleteLockableItemForCurrentUserSession(LockableItem item, long itemID)
		{
			DataOperation dataOp = NewDataOperation();

			// No workflow branch here: the lock type alone chooses the table.
			if (item.LockType == LockType.VersionLock)
			{
				if (_forceDeleteDocCheckoutForID.Execute(dataOp, itemID, item.SessionID, item.UserID) > 0)
				{
					item.LockStatus = LockStatus.Unlocked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockRemoved,
						item.LockType.ToString(),
						item.KeyID,
						item.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
			}
			else
			{
				if (_forceDeleteLockKeyForID.Execute(dataOp, item.SessionID, itemID, item.UserID) > 0)
				{
					item.LockStatus = LockStatus.Unlocked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockRemoved,
						item.LockType.ToString(),
						item.KeyID,
						item.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
			}

			return false;
		}

		internal bool ForceDeleteLockableItem(LockableItem lockable)
		{
			DataOperation dataOp = NewDataOperation();

			// Only BatchBeingReturned and PacketBeingReturned locks may be force-removed. The
			// delete ignores session, so the lock goes no matter which session of that user holds
			// it; any other lock type throws a plain Exception naming the type.
			if (lockable.LockType == LockType.BatchBeingReturned
				|| lockable.LockType == LockType.PacketBeingReturned)
			{
				if (_forceDeleteLockKeyForItemQuery.Execute(dataOp, lockable.ProductType, lockable.KeyID, lockable.LockType, lockable.UserID) > 0)
				{
					lockable.LockStatus = LockStatus.Unlocked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockRemoved,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
				else
				{
					// No row matched; nothing is logged and the status is left as it was.
					return false;
				}
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Locktype: {0} does not have permission to be forcibly removed.",
					lockable.LockType.ToString());
				throw new Exception(sb.ToString());
			}
		}

		/// <summary>
		/// Takes a lock by inserting a row into the table for its branch, using lockable.LockTime
		/// as given, whereas InsertInTransaction stamps it from the data source clock first. A true
		/// result from Insert sets Locked and logs LockInserted; false sets UnableToLock and logs
		/// LockUnavailable.
		/// </summary>
		internal bool InsertLockableItem(LockableItem lockable)
		{
			WorkflowLockableItem wfLockable = lockable as WorkflowLockableItem;
			DataOperation dataOp = NewDataOperation();

			if (lockable.LockType == LockType.VersionLock)
			{
				doccheckout ro = new doccheckout();
				// Revision 0 matches the DOCREVNUM value DeleteLockableItem passes when it
				// releases the checkout.
				ro.docrevnum = 0;
				ro.itemnum = lockable.KeyID;
				ro.usernum = lockable.UserID;
				ro.checkouttime = lockable.LockTime;
				ro.sessionid = lockable.SessionID;
				if (dataOp.Insert(ro))
				{
					lockable.LockStatus = LockStatus.Locked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockInserted,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
				else
				{
					lockable.LockStatus = LockStatus.UnableToLock;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockUnavailable,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return false;
				}
			}
			else if (wfLockable != null && wfLockable.WFLockContentType != WorkItemType.Queue)
			{
				workitemlock wil = new workitemlock();
				wil.contentnum = wfLockable.KeyID;
				wil.contentclassnum = wfLockable.KeyClassID;
				wil.locktime = wfLockable.LockTime;
				wil.locktype = Convert.ToInt64(wfLockable.LockType);
				wil.sessionid = wfLockable.SessionID;
				wil.registernum = wfLockable.WorkstationID;
				// State 0 keeps the row findable by GetLockableItem and removable by
				// DeleteLockableItem and DeleteInTransaction, which all pass 0 for STATENUM.
				wil.statenum = 0; //STUBBED OUT FOR 6.2
				wil.usernum = wfLockable.UserID;
				wil.wfcontenttype = (Int64)(wfLockable.WFLockContentType);

				if (dataOp.Insert(wil))
				{
					wfLockable.LockStatus = LockStatus.Locked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockInserted,
						wfLockable.LockType.ToString(),
						wfLockable.KeyID,
						wfLockable.LockStatus.ToString(),
						(int)wfLockable.WFLockContentType,
						wfLockable.KeyClassID);
					return true;
				}
				else
				{
					wfLockable.LockStatus = LockStatus.UnableToLock;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockUnavailable,
						wfLockable.LockType.ToString(),
						wfLockable.KeyID,
						wfLockable.LockStatus.ToString(),
						(int)wfLockable.WFLockContentType,
						wfLockable.KeyClassID);
					return false;
				}
			}
			else
			{
				lockkeys lk = new lockkeys();
				lk.producttype = lockable.ProductType;
				lk.registernum = lockable.WorkstationID;
				lk.sessionid = lockable.SessionID;
				lk.keynum = lockable.KeyID;
				// The lock type is stored as its numeric value; GetLockableItem queries with the
				// same Convert.ToInt64 form, so the two stay comparable.
				lk.keykeytype = Convert.ToInt64(lockable.LockType);
				lk.usernum = lockable.UserID;
				lk.locktime = lockable.LockTime;
				if (dataOp.Insert(lk))
				{
					lockable.LockStatus = LockStatus.Locked;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockInserted,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return true;
				}
				else
				{
					lockable.LockStatus = LockStatus.UnableToLock;
					LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockUnavailable,
						lockable.LockType.ToString(),
						lockable.KeyID,
						lockable.LockStatus.ToString(),
						LockLogWriter.DefaultContentType,
						LockLogWriter.DefaultContentClassType);
					return false;
				}
			}
		}

		/// <summary>
		/// Static insert working through the passed instance. It first overwrites lockItem.LockTime
		/// with the data source time, then inserts the row for its branch. Insert results are not
		/// read and lockItem.LockStatus is left unchanged, so the log always records LockSucceeded
		/// with status Locked.
		/// </summary>
		public static void InsertInTransaction(LockableItemDataAccess da, LockableItem lockItem)
		{
			lockItem.LockTime = DataSource.GetDataSourceTime(da._context.DataSourceName);

			// These stay 0 except in the workflow branch and only feed the final log call.
			Int64 lockContentType = 0;
			Int64 lockClasstype = 0;
			WorkflowLockableItem wfLockable = lockItem as WorkflowLockableItem;

			if (lockItem.LockType == LockType.VersionLock)
			{
				doccheckout ro = new doccheckout();
				ro.docrevnum = 0;
				ro.itemnum = lockItem.KeyID;
				ro.usernum = lockItem.UserID;
				ro.checkouttime = lockItem.LockTime;
				ro.sessionid = lockItem.SessionID;
				da.NewDataOperation().Insert(ro);
			}
			else if (wfLockable != null && wfLockable.WFLockContentType != WorkItemType.Queue)
			{
				lockContentType = (int)wfLockable.WFLockContentType;
				lockClasstype = wfLockable.KeyClassID;

				workitemlock wil = new workitemlock();
				wil.contentnum = wfLockable.KeyID;
				wil.contentclassnum = lockClasstype;
				wil.wfcontenttype = lockContentType;
				wil.statenum = 0; //STUBBED OUT FOR 6.2
				wil.locktype = Convert.ToInt64(wfLockable.LockType);
				wil.usernum = wfLockable.UserID;
				wil.sessionid = wfLockable.SessionID;
				wil.registernum = wfLockable.WorkstationID;
				wil.locktime = wfLockable.LockTime;
				da.NewDataOperation().Insert(wil);
			}
			else
			{
				lockkeys lk = new lockkeys();
				lk.producttype = lockItem.ProductType;
				lk.sessionid = lockItem.SessionID;
				lk.registernum = lockItem.WorkstationID;
				lk.keynum = lockItem.KeyID;
				lk.keykeytype = Convert.ToInt64(lockItem.LockType);
				lk.usernum = lockItem.UserID;
				lk.locktime = lockItem.LockTime;
				da.NewDataOperation().Insert(lk);
			}

			LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockSucceeded,
				lockItem.LockType.ToString(),
				lockItem.KeyID,
				LockStatus.Locked.ToString(),
				lockContentType,
				lockClasstype);
		}

		/// <summary>
		/// Re-takes an existing lockkeys lock for da's session by rewriting its session ID and lock
		/// time; version and non-queue workflow locks throw NotSupportedException. The update
		/// matches product type, workstation, key, lock type and user but not session, so a row
		/// left by another session of the same user on the same workstation moves to the current
		/// session. Zero updated rows returns false without logging.
		/// </summary>
		public static bool UpdateInTransaction(LockableItemDataAccess da, LockableItem currentLock)
		{
			Int64 lockContentType = 0;
			Int64 lockClasstype = 0;
			WorkflowLockableItem wfLockable = currentLock as WorkflowLockableItem;

			if (currentLock.LockType == LockType.VersionLock)
			{
				throw new System.NotSupportedException("Unable to reacquire a lock in the doccheckout table");
			}
			else if (wfLockable != null && wfLockable.WFLockContentType != WorkItemType.Queue)
			{
				throw new System.NotSupportedException("Unable to reacquire a lock in the workitemlock table");
			}
			else
			{
				// currentLock is stamped before the update runs, so on a false return it already
				// carries the new time and session although the row was not changed.
				currentLock.LockTime = DataSource.GetDataSourceTime(da._context.DataSourceName);
				currentLock.SessionID = da._context.SessionID;

				// Values follow _updateLockKeyAgg's order: the two SET values (session, time)
				// first, then the five WHERE values.
				bool didUpdate = _updateLockKeyAgg.Execute(da.NewDataOperation(), da._context.SessionID, currentLock.LockTime,
					currentLock.ProductType, currentLock.WorkstationID, currentLock.KeyID, Convert.ToInt64(currentLock.LockType),
					currentLock.UserID) > 0;
				if (!didUpdate)
				{
					return false;
				}
			}

			// Content type and class are always 0 here, since only the lockkeys branch reaches
			// this log.
			LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockReacquired,
				currentLock.LockType.ToString(),
				currentLock.KeyID,
				LockStatus.ReacquiredLock.ToString(),
				lockContentType,
				lockClasstype);
			return true;
		}

		/// <summary>
		/// Static delete matching every identifying column of the lock, including session and, for
		/// workflow and general locks, workstation, so only the exact row written by that session
		/// and workstation is removed. Affected rows are not read; LockRemoved is logged either
		/// way.
		/// </summary>
		public static void DeleteInTransaction(LockableItemDataAccess da, LockableItem lockItem)
		{
			Int64 lockContentType = 0;
			Int64 lockClasstype = 0;
			WorkflowLockableItem wfLockable = lockItem as WorkflowLockableItem;

			if (lockItem.LockType == LockType.VersionLock)
			{
				// Values are item, user, session, following _deleteDocCheckoutAgg's column order,
				// which differs from _deleteDocCheckoutForItemQuery.
				_deleteDocCheckoutAgg.Execute(da.NewDataOperation(), lockItem.KeyID, lockItem.UserID, lockItem.SessionID);
			}
			else if (wfLockable != null && wfLockable.WFLockContentType != WorkItemType.Queue)
			{
				lockContentType = (int)wfLockable.WFLockContentType;
				lockClasstype = wfLockable.KeyClassID;

				_deleteWorkItemLockKeyAgg.Execute(da.NewDataOperation(), wfLockable.KeyID, lockClasstype,
					lockContentType, 0 /*stubbed out for v6.2*/, (Int64)wfLockable.LockType, wfLockable.UserID,
					wfLockable.SessionID, wfLockable.WorkstationID);
			}
			else
			{
				// Six values in _deleteLockKeyAgg order: product type, session, workstation, key,
				// lock type, user.
				_deleteLockKeyAgg.Execute(da.NewDataOperation(), lockItem.ProductType, lockItem.SessionID, lockItem.WorkstationID, lockItem.KeyID, Convert.ToInt64(lockItem.LockType), lockItem.UserID);
			}

			LockLogWriter.WriteLockMessage(LockLogWriter.LockMessages.LockRemoved,
				lockItem.LockType.ToString(),
				lockItem.KeyID,
				LockStatus.Unlocked.ToString(),
				lockContentType,
				lockClasstype);
		}

		/// <summary>
		/// Maps each BatchProcessing lock's key number to the locking user's name. ToDictionary
		/// raises ArgumentException if a key number appears twice, such as two different users
		/// holding the same key.
		/// </summary>
		public Dictionary<long, string> GetLockedBatches(bool includeCustomQueues)
		{
			return _getBatchLockData.ExecuteList(NewDataOperation()).Select(ado =>
			{
				return new KeyValuePair<long, string>(ado.GetDataObject<lockkeys>().keynum,
					ado.GetDataObject<useraccount>().username);
			}).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
		}

		/// <summary>
		/// Same mapping for DocumentSet locks; this query has no Distinct, so any repeated key
		/// number also makes ToDictionary throw.
		/// </summary>
		public Dictionary<long, string> GetLockedDocSets()
		{
			return _getDocSetLockData.ExecuteList(NewDataOperation()).Select(ado =>
			{
				return new KeyValuePair<long, string>(ado.GetDataObject<lockkeys>().keynum,
					ado.GetDataObject<useraccount>().username);
			}).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
		}

		private long executeNonQuery(CompiledOperation sql, params object[] paramz)
		{
			return NewDataOperation().ExecuteNonQuery(sql, paramz);
		}

		/// <summary>
		/// All queries below take positional Value parameters: each Execute call supplies values in
		/// the order the columns appear in Where and And.
		/// </summary>
		private static IQuery _getCheckoutForItemQuery =
			Select.From<doccheckout>().
			Where.Column(doccheckout.Columns.ITEMNUM).Equals.Value.
			EndQuery;

		private static IQuery _getLockKeyForItemQuery =
			Select.From<lockkeys>().
			Where.Column(lockkeys.Columns.KEYKEYTYPE).Equals.Value.
			And.Column(lockkeys.Columns.KEYNUM).Equals.Value.
			EndQuery;

        private static IQuery _getWorkItemLockForItemQuery =
            Select.From<workitemlock>().
            Where.Column(workitemlock.Columns.CONTENTNUM).Equals.Value.
            And.Column(workitemlock.Columns.CONTENTCLASSNUM).Equals.Value.
            And.Column(workitemlock.Columns.WFCONTENTTYPE).Equals.Value.
            And.Column(workitemlock.Columns.STATENUM).Equals.Value.
            And.Column(workitemlock.Columns.LOCKTYPE).Equals.Value.
            EndQuery;

		/// <summary>
		/// Used both to release the caller's checkout with revision 0 and by RemoveLock with the
		/// listed object's own revision.
		/// </summary>
		private static IModifierQuery<doccheckout> _deleteDocCheckoutForItemQuery =
			Meldanix.Data.Delete<doccheckout>.Where
				.Column(doccheckout.Columns.DOCREVNUM).Equals.Value
				.And.Column(doccheckout.Columns.ITEMNUM).Equals.Value
				.And.Column(doccheckout.Columns.SESSIONID).Equals.Value
				.And.Column(doccheckout.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Session is part of this match, so only the session that wrote the row can remove it
		/// through this query.
		/// </summary>
		private static IModifierQuery<lockkeys> _deleteLockKeyForItemQuery =
			Meldanix.Data.Delete<lockkeys>.Where
				.Column(lockkeys.Columns.PRODUCTTYPE).Equals.Value
				.And.Column(lockkeys.Columns.SESSIONID).Equals.Value
				.And.Column(lockkeys.Columns.KEYNUM).Equals.Value
				.And.Column(lockkeys.Columns.KEYKEYTYPE).Equals.Value
				.And.Column(lockkeys.Columns.USERNUM).Equals.Value
				.EndQuery;

		private static IModifierQuery<workitemlock> _deleteWorkItemLockKeyForItemQuery =
			Meldanix.Data.Delete<workitemlock>.Where
				.Column(workitemlock.Columns.CONTENTNUM).Equals.Value
				.And.Column(workitemlock.Columns.CONTENTCLASSNUM).Equals.Value
				.And.Column(workitemlock.Columns.WFCONTENTTYPE).Equals.Value
				.And.Column(workitemlock.Columns.STATENUM).Equals.Value
				.And.Column(workitemlock.Columns.LOCKTYPE).Equals.Value
				.And.Column(workitemlock.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// No session column: removes the lock whatever session holds it, as long as product, key,
		/// lock type and user match.
		/// </summary>
		private static IModifierQuery<lockkeys> _forceDeleteLockKeyForItemQuery =
			Meldanix.Data.Delete<lockkeys>.Where
				.Column(lockkeys.Columns.PRODUCTTYPE).Equals.Value
				.And.Column(lockkeys.Columns.KEYNUM).Equals.Value
				.And.Column(lockkeys.Columns.KEYKEYTYPE).Equals.Value
				.And.Column(lockkeys.Columns.USERNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Returns the base class transaction scope; the static InTransaction helpers create their
		/// DataOperations from the same instance.
		/// </summary>
		internal TransactionScope BeginTransaction()
		{
			return ObtainTransactionScope();
		}

		/// <summary>
		/// Lists every lock in all three tables for all users, lockkeys first, then checkouts, then
		/// workflow locks. The sustained connection keeps the three selects on one connection.
		/// </summary>
		internal LockedObjectList GetLockedObjects()
		{
			LockedObjectList returnList = new LockedObjectList();

			using (ObtainSustainedConnection())
			{
				DataOperation dataOp = NewDataOperation();
				LockKeyList lockKeyList = dataOp.SelectList<LockKeyList>();
				DocCheckoutList docCheckoutList = dataOp.SelectList<DocCheckoutList>();
				var workItemLockList = dataOp.SelectList<WorkItemLockKeyList>();

				foreach (LockKey lockKey in lockKeyList)
				{
					returnList.Add(LockedObject.FromLockKey(lockKey));
				}

				foreach (DocCheckout docCheckout in docCheckoutList)
				{
					returnList.Add(LockedObject.FromDocCheckout(docCheckout));
				}

				foreach (WorkItemLockKey wfLock in workItemLockList)
				{
					returnList.Add(LockedObject.FromWorkItemLockKey(wfLock));
				}
			}

			return returnList;
		}

		/// <summary>
		/// Same listing limited to rows whose user number is the session's user, covering all of
		/// that user's sessions, the current one included.
		/// </summary>
		internal LockedObjectList GetLockedObjects(Session session)
		{
			LockedObjectList returnList = new LockedObjectList();

			using (ObtainSustainedConnection())
			{
				DataOperation dataOp = NewDataOperation();
				DocCheckoutList docCheckoutList = _getMyDocCheckout.ExecuteListAs<DocCheckoutList>(dataOp, session.User.ID);
				LockKeyList lockKeyList = _getMyLockedKeys.ExecuteListAs<LockKeyList>(dataOp, session.User.ID);
				WorkItemLockKeyList wfLockKeyList = _getMyWorkItemLock.ExecuteListAs<WorkItemLockKeyList>(dataOp, session.User.ID);

				foreach (LockKey lockKey in lockKeyList)
				{
					returnList.Add(LockedObject.FromLockKey(lockKey));
				}

				foreach (DocCheckout docCheckout in docCheckoutList)
				{
					returnList.Add(LockedObject.FromDocCheckout(docCheckout));
				}

				foreach (WorkItemLockKey wfLock in wfLockKeyList)
				{
					returnList.Add(LockedObject.FromWorkItemLockKey(wfLock));
				}
			}

			return returnList;
		}

		/// <summary>
		/// The count query counts loggeduser rows for this user on a workstation other than the
		/// current one whose CHECKIN is not 0; a null result counts as 0. Only when the count is 0
		/// are the user's ScannedPages lockkeys rows and doccheckout rows from sessions other than
		/// the current one returned. Workflow locks are not gathered, and a nonzero count gives an
		/// empty list.
		/// </summary>
		internal LockedObjectList GetMyAbandonedLockedObjects(Session session)
		{
			LockedObjectList returnList = new LockedObjectList();

			using (ObtainSustainedConnection())
			{
				// There must not exist any active Session for this user id other than current session to be actually be abandoned
				DataOperation dataOp = NewDataOperation();
				// Values in order: user, workstation to exclude, and 0 as the CHECKIN value to
				// exclude.
				AggregateDataObject ado = _isUserActivelyLoggedInOnSeparateWorkstationsCount.Execute(dataOp, session.User.ID, session.Workstation.ID, 0 /*stubbed out for v6.2*/);
				if ((ado != null ? ado.GetSqlCount(loggeduser.Columns.PRODUCTTYPE) : 0) == 0)
				{
					dataOp = NewDataOperation();
					DocCheckoutList docCheckoutList = _getMyAbandonedDocCheckout.ExecuteListAs<DocCheckoutList>(dataOp, session.User.ID, session.SessionID);
					// Values in order: user, session to exclude, and the lock type, which limits
					// lockkeys rows to ScannedPages.
					LockKeyList lockKeyList = _getMyAbandonedLockedKeys.ExecuteListAs<LockKeyList>(dataOp, session.User.ID, session.SessionID, LockType.ScannedPages);

					foreach (LockKey lockKey in lockKeyList)
					{
						returnList.Add(LockedObject.FromLockKey(lockKey));
					}

					foreach (DocCheckout docCheckout in docCheckoutList)
					{
						returnList.Add(LockedObject.FromDocCheckout(docCheckout));
					}
				}
			}

			return returnList;
		}

		/// <summary>
		/// Deletes the exact row a LockedObject describes, choosing the table from its flags;
		/// workflow locks pass QueueID as the STATENUM value. Affected rows are not read and
		/// nothing is logged.
		/// </summary>
		internal void RemoveLock(LockedObject obj)
		{
			DataOperation dataOp = NewDataOperation();

			if (obj.IsDocCheckout)
			{
				_deleteDocCheckoutForItemQuery.Execute(dataOp, obj.DocRevisionId, obj.ItemId, obj.SessionId, obj.UserId);
			}
			else if (obj.IsWorkflowLock)
			{
				_deleteWorkItemLockKeyForItemQuery.Execute(dataOp, obj.ItemId, obj.ItemTypeID, obj.ContentType, obj.QueueID, obj.Type, obj.UserId);
			}
			else
			{
				_deleteLockKeyForItemQuery.Execute(dataOp, obj.ProductType, obj.SessionId, obj.ItemId, obj.Type, obj.UserId);
			}
		}

		/// <summary>
		/// Session-independent removal is allowed only when the object's product type is 513; any
		/// other product type throws a plain Exception.
		/// </summary>
		internal void ForcedRemoveLock(LockedObject obj)
		{
			DataOperation dataOp = NewDataOperation();

			if (obj.ProductType == 513)
			{
				_forceDeleteLockKeyForItemQuery.Execute(dataOp, obj.ProductType, obj.ItemId, obj.Type, obj.UserId);
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.AppendFormat("Locked object does not have permission to be forcibly removed.");
				throw new Exception(sb.ToString());
			}
		}

		/// <summary>
		/// Returns the life cycle's name, or an empty string when no record has that ID.
		/// </summary>
		internal string GetLifeCycleName( long lifeCycleID )
		{
			DataOperation dataOp = NewDataOperation();
			lifecycle lcRecord = _getLifeCycleName.Execute<lifecycle>( dataOp, lifeCycleID );

			if( lcRecord == null )
			{
				return string.Empty;
			}
			else
			{
				return lcRecord.lifecyclename;
			}
		}

		/// <summary>
		/// Document-tracking notifications take their name from NotificationUtils using the
		/// tracking record's message type; if that record is missing the method falls through to an
		/// empty string. Other notifications return their list name, and a missing notification
		/// returns an empty string.
		/// </summary>
		internal string GetNotificationName( long notificationID )
		{
			DataOperation dataOp = NewDataOperation();
			notificationlist nlRecord = _getNotificationName.Execute<notificationlist>( dataOp, notificationID );

			if( nlRecord != null )
			{

				// if its doctracking, name the notification creatively
				if( nlRecord.processscope == (long)NotificationProcessScope.DocumentTracking )
				{
					doctracknotification dtRecord = _getDocTrackNotificationName.Execute< doctracknotification >( dataOp, notificationID );

					if( dtRecord != null )
					{
						return NotificationUtils.GetDocTrackingNotificationName( (DocTrackNotificationType)dtRecord.messagetype );
					}
				}
				else
				{
					return nlRecord.notilistname;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns the dashboard name, suffixed with the owner's display name in brackets when the
		/// requester is not the owner. Example: dashboard Sales owned by user 7 and requested by
		/// user 3 gives "Sales [display name of user 7]"; an owner absent from the cache gives
		/// "Sales []". A missing dashboard returns an empty string.
		/// </summary>
		internal string GetReportingItemName( long itemID, long currentUserID )
		{
			DataOperation dataOp = NewDataOperation();
			dashboardinfo nlRecord = _getReportingItem.Execute<dashboardinfo>( dataOp, itemID );

			string dashboardName = ( nlRecord != null ? nlRecord.dashboardname : string.Empty);

			if( nlRecord != null && nlRecord.usernum != currentUserID )
			{
				UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo( DataSourceName ).Find( nlRecord.usernum );

				dashboardName = string.Format( "{0} [{1}]", dashboardName, userInfo?.DisplayName ?? string.Empty );
			}

			return dashboardName;
		}

		/// <summary>
		/// Same ownership suffix rule as GetReportingItemName, applied to dashboard categories.
		/// </summary>
		internal string GetDashboardCategoryName( long categoryID, long currentUserID )
		{
			DataOperation dataOp = NewDataOperation();
			dashboardcategory nlRecord = _getDashboardCategory.Execute<dashboardcategory>( dataOp, categoryID );

			string categoryName = ( nlRecord != null ? nlRecord.categoryname : string.Empty );

			if( nlRecord != null && nlRecord.usernum != currentUserID )
			{
				UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo( DataSourceName ).Find( nlRecord.usernum );

				categoryName = string.Format( "{0} [{1}]", categoryName, userInfo?.DisplayName ?? string.Empty );
			}

			return categoryName;
		}

		/// <summary>
		/// Same ownership suffix rule, applied to report data providers.
		/// </summary>
		internal string GetRptDataProviderName( long dataProviderID, long currentUserID )
		{
			DataOperation dataOp = NewDataOperation();
			rptdataprovider nlRecord = _getRptDataProvider.Execute<rptdataprovider>( dataOp, dataProviderID );

			string providerName = ( nlRecord != null ? nlRecord.rptdataprovidername : string.Empty );

			if( nlRecord != null && nlRecord.usernum != currentUserID )
			{
				UserInfo userInfo = CachedUserInfoProvider.GetCachedUserInfo( DataSourceName ).Find( nlRecord.usernum );

				providerName = string.Format( "{0} [{1}]", providerName, userInfo?.DisplayName ?? string.Empty );
			}

			return providerName;
		}

		/// <summary>
		/// Empty string when no report has that ID.
		/// </summary>
		internal string GetGIReportName( long id )
		{
			DataOperation dataOp = NewDataOperation();
			gireport record = _getGIReport.Execute<gireport>( dataOp, id );

			if( record == null )
			{
				return string.Empty;
			}
			else
			{
				return record.gireportname;
			}
		}

		/// <summary>
		/// The query matches only scripts whose TPSDELETED is 0, so a deleted script yields an
		/// empty string like a missing one.
		/// </summary>
		internal string GetTPSUserScriptName( long userScriptID )
		{
			DataOperation dataOp = NewDataOperation();
			tpsscript record = _getTPSUserScriptName.Execute<tpsscript>( dataOp, userScriptID );

			if( record == null )
			{
				return string.Empty;
			}
			else
			{
				return record.tpsscriptname;
			}
		}

		/// <summary>
		/// Empty string when no mobile app has that ID.
		/// </summary>
		internal string GetWVMobileAppName(long mobileAppID)
		{
			DataOperation dataOp = NewDataOperation();
			rmmobileapp record = _getWVMobileAppName.Execute<rmmobileapp>(dataOp, mobileAppID);

			if (record == null)
			{
				return string.Empty;
			}
			else
			{
				return record.mobileappname;
			}
		}

		/// <summary>
		/// Joins the task and schedule names with a colon: task Purge with schedule Nightly gives
		/// "Purge:Nightly". No joined row returns an empty string; a missing task object leaves a
		/// leading colon, a missing schedule leaves just the task name.
		/// </summary>
		internal string GetSchedulerJobName(long jobid)
		{
			DataOperation dataOp = NewDataOperation();
			string jobName = string.Empty;

			AggregateDataObject ado = _getAllSchedulerJobDetails.Execute(dataOp, jobid);
			if (ado != null)
			{
				schedulertask task = ado.GetDataObject<schedulertask>();
				if (task != null)
				{
					jobName = task.schedtaskname;
				}

				schedulerschedule schedule = ado.GetDataObject<schedulerschedule>();
				if (schedule != null)
				{
					jobName += ":" + schedule.schedulename;
				}
			}

			return jobName;
		}

		/// <summary>
		/// Returns 0 when no packet batch row has that ID.
		/// </summary>
		internal long GetROIRequestIDForPacket(long packetID)
		{
			roipacketbatch record = _getRoiPacketBatch.Execute<roipacketbatch>(NewDataOperation(), packetID);

			if (record == null)
			{
				return 0L;
			}
			return record.roirequestnum;
		}

		private static IQuery _getRoiPacketBatch =
			Select.From<roipacketbatch>().
			Where.Column(roipacketbatch.Columns.ROIPACKETBATCHNUM).Equals.Value.
			EndQuery;

		private static IQuery _getWVMobileAppName =
			Select.From<rmmobileapp>().
			Where.Column(rmmobileapp.Columns.MOBILEAPPID).Equals.Value.
			EndQuery;

		/// <summary>
		/// Inner joins mean a job without a matching task or schedule returns no row, so
		/// GetSchedulerJobName returns an empty string for it.
		/// </summary>
		private static IQuery _getAllSchedulerJobDetails =
			Select.Columns(schedulerjob.Columns.All, schedulertask.Columns.All, schedulerschedule.Columns.All)
			.From<schedulerjob>()
			.InnerJoin<schedulertask>()
			.On.Column(schedulerjob.Columns.SCHEDTASKNUM).Equals.Column(schedulertask.Columns.SCHEDTASKNUM)
			.InnerJoin<schedulerschedule>()
			.On.Column(schedulerjob.Columns.SCHEDULENUM).Equals.Column(schedulerschedule.Columns.SCHEDULENUM)
			.Where.Column(schedulerjob.Columns.SCHEDJOBNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Distinct collapses repeated key and user pairs, such as several rows for the same batch
		/// by the same user.
		/// </summary>
		private static IQuery _getBatchLockData =
			Select.Distinct.Columns(lockkeys.Columns.KEYNUM, useraccount.Columns.USERNAME)
			.From<lockkeys>().InnerJoin<useraccount>().On.Column(lockkeys.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
			.Where.Column(lockkeys.Columns.KEYKEYTYPE).Equals.ConstantValue(LockType.BatchProcessing)
			.EndQuery;

		private static IQuery _getDocSetLockData =
			Select.Columns(lockkeys.Columns.KEYNUM, useraccount.Columns.USERNAME).From<lockkeys>()
			.InnerJoin<useraccount>()
			.On.Column(lockkeys.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
			.Where.Column(lockkeys.Columns.KEYKEYTYPE).Equals.ConstantValue(LockType.DocumentSet)
			.EndQuery;

		/// <summary>
		/// The left outer join keeps locks that have no itemdataxstatus row, leaving DOCUMENTSETNUM
		/// null for them.
		/// </summary>
		private static IQuery _getBatchDocSetLockData =
			Select.Distinct.Columns(lockkeys.Columns.KEYNUM, useraccount.Columns.USERNAME, itemdataxstatus.Columns.DOCUMENTSETNUM).From<lockkeys>()
			.InnerJoin<useraccount>()
			.On.Column(lockkeys.Columns.USERNUM).Equals.Column(useraccount.Columns.USERNUM)
			.LeftOuterJoin<itemdataxstatus>()
			.On.Column(itemdataxstatus.Columns.DOCUMENTSETNUM).Equals.Column(lockkeys.Columns.KEYNUM)
			.Where.Column(lockkeys.Columns.KEYKEYTYPE).Equals.ConstantValue(LockType.BatchProcessing)
			.Or.Column(lockkeys.Columns.KEYKEYTYPE).Equals.ConstantValue(LockType.DocumentSet)
			.EndQuery;

		/// <summary>
		/// Three values: user, session to exclude, and lock type.
		/// </summary>
		private static IQuery _getMyAbandonedLockedKeys =
			Select.From<lockkeys>()
				.Where.Column(lockkeys.Columns.USERNUM).Equals.Value.
				And.Column(lockkeys.Columns.SESSIONID).NotEquals.Value.
				And.Column(lockkeys.Columns.KEYKEYTYPE).Equals.Value.
				EndQuery;

		private static IQuery _getMyAbandonedDocCheckout =
			Select.From<doccheckout>()
				.Where.Column(doccheckout.Columns.USERNUM).Equals.Value.
				And.Column(doccheckout.Columns.SESSIONID).NotEquals.Value.
				EndQuery;

		private static IQuery _getLifeCycleName =
			Select.From<lifecycle>().Where.Column(lifecycle.Columns.LCNUM).Equals.Value.EndQuery;

		private static IQuery _getNotificationName =
			Select.From<notificationlist>().Where.Column(notificationlist.Columns.NOTILISTNUM).Equals.Value.EndQuery;

		private static IQuery _getDocTrackNotificationName =
			Select.From<doctracknotification>().Where.Column(doctracknotification.Columns.NOTILISTUM).Equals.Value.EndQuery;

		private static IQuery _getGIReport =
			Select.From<gireport>().Where.Column(gireport.Columns.GIREPORTNUM).Equals.Value.EndQuery;

		private static IQuery _getReportingItem =
			Select.From<dashboardinfo>().Where.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.Value.EndQuery;

		private static IQuery _getDashboardCategory =
			Select.From<dashboardcategory>().Where.Column(dashboardcategory.Columns.CATEGORYNUM).Equals.Value.EndQuery;

		private static IQuery _getRptDataProvider =
			Select.From<rptdataprovider>().Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.Value.EndQuery;

		/// <summary>
		/// ConstantValue(0) is built into the query, so callers pass only the script number.
		/// </summary>
		private static IQuery _getTPSUserScriptName =
			Select.From<tpsscript>()
				.Where.Column(tpsscript.Columns.TPSSCRIPTNUM).Equals.Value
				.And.Column(tpsscript.Columns.TPSDELETED).Equals.ConstantValue(0)
				.EndQuery;

		private static IQuery _getMyLockedKeys =
			Select.From<lockkeys>().Where.Column(lockkeys.Columns.USERNUM).Equals.Value.EndQuery;

		private static IQuery _getMyDocCheckout =
			Select.From<doccheckout>().Where.Column(doccheckout.Columns.USERNUM).Equals.Value.EndQuery;

		private static IQuery _getMyWorkItemLock =
			Select.From<workitemlock>().Where.Column(workitemlock.Columns.USERNUM).Equals.Value.EndQuery;

		private static IModifierQuery<doccheckout> _forceDeleteDocCheckoutForID =
			Meldanix.Data.Delete<doccheckout>.Where
			.Column(doccheckout.Columns.ITEMNUM).Equals.Value
			.And.Column(doccheckout.Columns.SESSIONID).Equals.Value
			.And.Column(doccheckout.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Returns a single count rather than rows; GetMyAbandonedLockedObjects reads it with
		/// GetSqlCount on the same column.
		/// </summary>
		private static IQuery _isUserActivelyLoggedInOnSeparateWorkstationsCount =
			Select.Columns(FunctionExtensions.SQLCountOf(loggeduser.Columns.PRODUCTTYPE))
			.From<loggeduser>()
			.Where.Column(loggeduser.Columns.USERNUM).Equals.Value
			.And.Column(loggeduser.Columns.REGISTERNUM).NotEquals.Value
			.And.Column(loggeduser.Columns.CHECKIN).NotEquals.Value
			.EndQuery;

		/// <summary>
		/// Matches session, key and user only; lock type and product type are not part of this
		/// match.
		/// </summary>
		private static IModifierQuery<lockkeys> _forceDeleteLockKeyForID =
			Meldanix.Data.Delete<lockkeys>.Where
			.Column(lockkeys.Columns.SESSIONID).Equals.Value
			.And.Column(lockkeys.Columns.KEYNUM).Equals.Value
			.And.Column(lockkeys.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IQuery _getDistributionInfo =
			Select.From<distributionqueue>()
				.Where.Column(distributionqueue.Columns.DISTREQUESTNUM).Equals.Value
				.EndQuery;

		/// <summary>
		/// Formats the localized request-details string with request number, type, status and date.
		/// A missing row gives the localized unknown-item text followed by the ID, such as that
		/// text then 42 for itemid 42.
		/// </summary>
		internal string GetDistributionInfo(long itemid)
		{
			DataOperation dataOp = NewDataOperation();
			distributionqueue record = _getDistributionInfo.Execute<distributionqueue>(dataOp, itemid);

			if (record != null)
			{
				return string.Format(Strings.GetString("STR_RC_DISTRIBUTION_REQUEST_DETAILS"), record.distrequestnum, record.requesttype, record.requeststatus, record.requestdate);
			}

			return string.Format("{0} {1}", Strings.GetString("STR_RC_UNKNOWNITEM"), itemid);
        }
        #region Comapre and swap lock

        #region Data Access

        /// <summary>
        /// Sets SESSIONID and LOCKTIME, then matches product type, workstation, key, lock type and
        /// user; session is deliberately not in the WHERE part, so the row is found whichever
        /// session last held it.
        /// </summary>
        private static IModifierQuery<lockkeys> _updateLockKeyAgg =
			Meldanix.Data.Update<lockkeys>.Set
				.Column(lockkeys.Columns.SESSIONID).Equals.Value
				.Column(lockkeys.Columns.LOCKTIME).Equals.Value
			.Where
			.Column(lockkeys.Columns.PRODUCTTYPE).Equals.Value
			.And.Column(lockkeys.Columns.REGISTERNUM).Equals.Value
			.And.Column(lockkeys.Columns.KEYNUM).Equals.Value
			.And.Column(lockkeys.Columns.KEYKEYTYPE).Equals.Value
			.And.Column(lockkeys.Columns.USERNUM).Equals.Value
			.EndQuery;

		/// <summary>
		/// Stricter than _deleteLockKeyForItemQuery: the workstation must also match.
		/// </summary>
		private static IModifierQuery<lockkeys> _deleteLockKeyAgg =
			Meldanix.Data.Delete<lockkeys>.Where
			.Column(lockkeys.Columns.PRODUCTTYPE).Equals.Value
			.And.Column(lockkeys.Columns.SESSIONID).Equals.Value
			.And.Column(lockkeys.Columns.REGISTERNUM).Equals.Value
			.And.Column(lockkeys.Columns.KEYNUM).Equals.Value
			.And.Column(lockkeys.Columns.KEYKEYTYPE).Equals.Value
			.And.Column(lockkeys.Columns.USERNUM).Equals.Value
			.EndQuery;

		private static IModifierQuery<doccheckout> _deleteDocCheckoutAgg =
			Meldanix.Data.Delete<doccheckout>.Where
			.Column(doccheckout.Columns.ITEMNUM).Equals.Value
			.And.Column(doccheckout.Columns.USERNUM).Equals.Value
			.And.Column(doccheckout.Columns.SESSIONID).Equals.Value
			.EndQuery;

		/// <summary>
		/// Eight positional values; DeleteInTransaction passes 0 for STATENUM and includes session
		/// and workstation, unlike _deleteWorkItemLockKeyForItemQuery.
		/// </summary>
		private static IModifierQuery<workitemlock> _deleteWorkItemLockKeyAgg =
			Meldanix.Data.Delete<workitemlock>.Where
			.Column(workitemlock.Columns.CONTENTNUM).Equals.Value
			.And.Column(workitemlock.Columns.CONTENTCLASSNUM).Equals.Value
			.And.Column(workitemlock.Columns.WFCONTENTTYPE).Equals.Value
			.And.Column(workitemlock.Columns.STATENUM).Equals.Value
			.And.Column(workitemlock.Columns.LOCKTYPE).Equals.Value
			.And.Column(workitemlock.Columns.USERNUM).Equals.Value
			.And.Column(workitemlock.Columns.SESSIONID).Equals.Value
			.And.Column(workitemlock.Columns.REGISTERNUM).Equals.Value
			.EndQuery;

		#endregion
        #endregion
    }
}
