/*
 * Wraps one ad hoc OCR work item record, keyed by its item number, and offers static helpers that
 * change its stored status, remove it, and lock or unlock it. The status helpers and
 * RemoveDocument each build a DataCaptureDataAccess from the session and hand the work to it. The
 * lock helpers first reload the document by id through fromID, then wrap it in a LockableItem for
 * LockManager. Locking and unlocking accept only LockType.OnBaseAdhocOcrDocument, the same value
 * this object reports through ILockable.
 */
using System;
using Meldanix.Common;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core;

namespace Meldanix.Core
{
	/// <summary>
	/// Contains the data and functionality for a single data capture action.
	/// </summary>
	public class AdHocOcrDocument : CoreDataObjectContainerSessionBased<adhococr>, IDataIndexedById, ILockable
	{
		#region Initializer

		/// <summary>
		/// Marked obsolete with the error flag set, so any source that calls this constructor fails
		/// to compile; within this class new instances come through CreateNewAdHocOcrDocument.
		/// </summary>
		[Obsolete("Do not use.", true)]
		public AdHocOcrDocument(){}

		/// <summary>
		/// A new document starts with process type 0 and the Awaiting status, all written straight
		/// into the wrapped data object.
		/// </summary>
		private AdHocOcrDocument(long documentId)
		{
			this.ID = documentId;
			this.ProcessType      = 0;
			this.AdHocOcrDocumentStatus = AdHocOcrDocumentStatus.Awaiting;
		}

		#endregion

		#region Standard Properties

		/// <summary>
		/// The set Item ID to process through Data Capture
		/// </summary>
		public long ID
		{
			get{return base.dataObject.itemnum;}
			set{base.dataObject.itemnum = value;}
		}

		/// <summary>
		/// Process type
		/// </summary>
		public long ProcessType
		{
			get{return base.dataObject.processtype;}
			set{base.dataObject.processtype = value;}
		}

		/// <summary>
		/// Defines what state the document is currently in
		/// </summary>
		public AdHocOcrDocumentStatus AdHocOcrDocumentStatus
		{
			// The status is stored in the numeric flags column, and the cast does no check, so a
			// flags value with no matching member comes back as an unnamed AdHocOcrDocumentStatus.
			get{return (AdHocOcrDocumentStatus)base.dataObject.flags;}
			set{base.dataObject.flags = (long)value;}
		}

		public long RegisterNum
		{
			get{return base.dataObject.registernum;}
			set{base.dataObject.registernum = value;}
		}

		#endregion

		#region ILockable Implementation

		public long LockKeyID
		{
			// The lock key is the document's item number, so every instance for the same id
			// reports the same key.
			get { return this.ID; }
		}

		public LockType LockType
		{
			get { return LockType.OnBaseAdhocOcrDocument; }
		}

		public DateTime LockTime
		{
			// Read from the clock of the session's data source, not the local machine clock, on
			// every read of the property.
			get { return DataSource.GetDataSourceTime(this.Session.DataSourceName); }
		}

		#endregion

		#region Public Methods

		public static AdHocOcrDocument CreateNewAdHocOcrDocument(long documentId)
		{
			return new AdHocOcrDocument(documentId);
		}

		/// <summary>
		/// The three Mark methods differ only in the status they write; each passes the session's
		/// workstation id along and returns whatever the data access update reports.
		/// </summary>
		public static bool MarkDocumentAwaiting(Session session, long documentId)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(session);

			return dataAccess.UpdateAdHocOcrDocument(documentId, AdHocOcrDocumentStatus.Awaiting, session.Workstation.ID);
		}

		public static bool MarkDocumentPending(Session session, long documentId)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(session);

			return dataAccess.UpdateAdHocOcrDocument(documentId, AdHocOcrDocumentStatus.Pending, session.Workstation.ID);
		}

		public static bool MarkDocumentProcessing(Session session, long documentId)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(session);

			return dataAccess.UpdateAdHocOcrDocument(documentId, AdHocOcrDocumentStatus.Processing, session.Workstation.ID);
		}

		public static AdHocOcrDocument RemoveDocument(Session session, long documentId)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(session);

			return dataAccess.RemoveAdHocOcrDocument(documentId);
		}

		/// <summary>
		/// Attempts to acquire a database lock for the given key.
		/// Worker process uses this to ensure non-concurrent processing.
		/// </summary>
		/// <returns>True if the request lock succeeds.  False if the document is not found.</returns>
		public static bool TryLock(Session session, long documentId, LockType lockType, bool reacquireLock = false)
		{
			// With ThrowOnFailure, a refused lock raises AdHocOcrDocumentLockedException, so a
			// false result here only means no document was found for the id.
			FailureOptions options = FailureOptions.ThrowOnFailure;

			return tryLock(session, documentId, lockType, options, reacquireLock);
		}

		/// <summary>
		/// Attempts to unlock a lock of the specified type.
		/// </summary>
		/// <param name="session">Current application session.</param>
		/// <param name="adHocOcrDocument">AdHocOcrDocument containing the lock to be removed</param>
		/// <param name="lockType">Type of lock to remove.</param>
		public static void Unlock(Session session, AdHocOcrDocument adHocOcrDocument, LockType lockType)
		{
			// ThrowOnFailure is passed to tryUnlock, which hands it to CommonCoreGuard when the
			// lock type is wrong or the unlock is refused; the bool result is not used here.
			FailureOptions options = FailureOptions.ThrowOnFailure;

			tryUnlock(session, adHocOcrDocument, lockType, options);
		}

		public static void Unlock(Session session, long documentId, LockType lockType)
		{
			// If no document is found for the id, tryUnlock receives null and returns false, so
			// this overload ends without unlocking anything or reporting it.
			AdHocOcrDocument adHocOcrDocument = fromID(session, documentId);

			Unlock(session, adHocOcrDocument, lockType);
		}

		#endregion

		#region Private Methods

		private static AdHocOcrDocument fromID(Session session, long documentId)
		{
			DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(session);

			// Callers in this class treat a null result as "no such document".
			return dataAccess.GetAdHocDocumentByID(documentId);
		}

		private static bool tryLock(Session session, long documentId, LockType lockType, FailureOptions options, bool reacquireLock = false)
		{
			AdHocOcrDocument adHocOcrDocument = fromID(session, documentId);

			// An unknown id returns false before the lock type is checked, so a bad lock type is
			// rejected only for documents that exist.
			if (adHocOcrDocument != null)
			{
				if (lockType != LockType.OnBaseAdhocOcrDocument)
				{
					throw new InvalidOperationException(string.Format("Invalid lock type: '{0}'", lockType.ToString()));
				}

				LockManager lockApi = new LockManager(session);
				LockableItem lockableItem = new LockableItem(session, adHocOcrDocument);
				lockableItem.LockType = lockType;
				LockableItem foundLock = null;

				// reacquireLock is passed to LockManager.TryLock unchanged; a refused lock then
				// either throws or returns false, depending on options.
				if (!lockApi.TryLock(lockableItem, reacquireLock, out foundLock))
				{
					if (options == FailureOptions.ThrowOnFailure)
					{
						throw new AdHocOcrDocumentLockedException(adHocOcrDocument, lockType);
					}

					return false;
				}

				return true;
			}

			return false;
		}

		private static bool tryUnlock(Session session, AdHocOcrDocument adHocOcrDocument, LockType lockType, FailureOptions options)
		{
			if (adHocOcrDocument != null)
			{
				// The same single lock type as in tryLock is accepted; any other type is reported
				// through CommonCoreGuard with the caller's options and, if that call returns,
				// yields false.
				if (lockType != LockType.OnBaseAdhocOcrDocument)
				{
					CommonCoreGuard.ThrowOptionalApplicationException(string.Format("Could not unlock Ad Hoc OCR document #{0}.", adHocOcrDocument.ID), options);
					return false;
				}

				LockManager lockAPI = new LockManager(session);
				LockableItem lockableItem = new LockableItem(session, adHocOcrDocument);
				lockableItem.LockType = lockType;

				// A refused unlock is reported with the same message as a wrong lock type, so the
				// message text does not tell the two cases apart.
				bool success = lockAPI.TryUnlock(lockableItem);
				if (success)
				{
					return true;
				}
				else
				{
					CommonCoreGuard.ThrowOptionalApplicationException(string.Format("Could not unlock Ad Hoc OCR document #{0}.", adHocOcrDocument.ID), options);
					return false;
				}
			}

			return false;
		}

		#endregion
	}
}
