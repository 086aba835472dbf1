using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	/// A persistent checkout of one document, stored as a checkouttable row. After a successful
	/// undo or check-in the instance is marked deleted and its session is dropped, so it cannot be
	/// reused.
	/// </summary>
	public class CheckOutItemPersistent : CoreDataObjectContainerSessionBased<checkouttable>, ICheckOutItemPersistent
	{
		/// <summary>
		/// Stored as a long in the checkouttype column. Rows are cast back to this type on read, so
		/// existing numeric values must keep their meaning.
		/// </summary>
		public enum CheckOutItemType : long
		{
			// Represents a normal persistent checkout
			Standard = 0,

			// Represents a persistent checkout from a Web Application (WOPI) Integration 
			WOPI = 1,

			// Represents a persistent checkout from a DocuSign integration
			DocuSign = 2
		}

		private Document _document;

		private bool _isDeleted;

		[Obsolete]
		public CheckOutItemPersistent()
			: base()
		{
		}

		/// <summary>
		/// Builds the row in memory only. Nothing is written until InsertNewPersistentCheckOutItem
		/// is called, and registernum and checkoutpath are left unset here.
		/// </summary>
		private CheckOutItemPersistent(Session session, Document document, string checkOutComment, CheckOutItemType checkOutType, DateTime checkoutDate)
		{
			Session = session;
			_document = document;
			// A new GUID as 32 hex digits with no dashes.
			dataObject.guid = Guid.NewGuid().ToString().Replace("-", "");
			dataObject.checkoutcomment = checkOutComment;
			dataObject.itemnum = _document.ID;
			dataObject.usernum = Session.User.ID;
			dataObject.checkouttype = (long)checkOutType;
			dataObject.checkoutdate = checkoutDate;
		}

		public static bool IsDocumentCheckedOut(Session session, long docID)
		{
			Guard.VerifyArgumentNotNull(session, "Session");
			if (docID <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(docID), "Document ID's may only be positive numbers");
			}
			var da = new DocumentDataAccess(session);
			return da.IsCheckedOutPersistent(docID);
		}

		/// <summary>
		/// Returns the Document's persistent check out by ID number.
		/// </summary>
		/// <exception cref="InvalidOperationException">Throws if the current session does not have permissions to access the checkouts of the document.</exception>
		public static CheckOutItemPersistent GetCheckOutItem(Session session, long docID)
		{
			CheckOutItemPersistent coItem;
			if (!TryGetCheckOutItem(session, docID, out coItem))
			{
				throw new InvalidOperationException(string.Format("Failed to retrieve persistent check out entry for document ID #({0}) with user ID #({1})", docID, session.User.ID));
			}
			return coItem;
		}

		public static bool TryGetCheckOutItem(Session session, long docID, out CheckOutItemPersistent coItem)
		{
			Guard.VerifyArgumentNotNull(session, "Session");
			if (docID <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(docID), "Document ID's may only be positive numbers");
			}
			var da = new DocumentDataAccess(session);
			return da.GetPersistentCheckOut(docID, out coItem);
		}

		public static bool TryGetCheckOutItem(Session session, Document doc, out CheckOutItemPersistent coItem)
		{
			Guard.VerifyArgumentNotNull(session, "Session");
			Guard.VerifyArgumentNotNull(doc, "Document");

			var da = new DocumentDataAccess(session);
			return da.GetPersistentCheckOut(doc.ID, out coItem);
		}

		/// <summary>
		/// If a caller without SystemAdmin asks for all users, the request is quietly reduced to
		/// the caller's own checkouts instead of failing.
		/// </summary>
		public static CheckOutItemPersistentList GetAllCheckOutItems(Session session, bool allUsers)
		{
			Guard.VerifyArgumentNotNull(session, "Session");
			if (allUsers && !User.AccessPermissionsWithOverrides(session, ClientPrivilege.SystemAdmin))
			{
				allUsers = false;
			}

			var da = new DocumentDataAccess(session);
			return da.GetAllPersistentCheckOuts(allUsers);
		}

		/// <summary>
		/// Looks the document up by ID and then follows the same path as the Document overload,
		/// reporting failure through the return value and the status.
		/// </summary>
		public static bool TryCheckOut(Session session, long docID, string checkOutComment, out CheckOutItemPersistent coItem, out CheckOutStatus coStatus, CheckOutItemType checkOutType = CheckOutItemType.Standard)
		{
			var doc = Document.FromID(session, docID);
			coStatus = tryCheckOut(session, doc, checkOutComment, out coItem, FailureOptions.None, checkOutType);
			if (coStatus != CheckOutStatus.Succeeded)
			{
				return false;
			}

			return true;
		}

		public static bool TryCheckOut(Session session, Document doc, string checkOutComment, out CheckOutItemPersistent coItem, out CheckOutStatus coStatus, CheckOutItemType checkOutType = CheckOutItemType.Standard)
		{
			coStatus = tryCheckOut(session, doc, checkOutComment, out coItem, FailureOptions.None, checkOutType);
			if (coStatus != CheckOutStatus.Succeeded)
			{
				return false;
			}

			return true;
		}

		public static bool TryCheckOut(Session session, long docID, string checkOutComment, out CheckOutItemPersistent coItem, CheckOutItemType checkOutType = CheckOutItemType.Standard)
		{
			CheckOutStatus status;
			return TryCheckOut(session, docID, checkOutComment, out coItem, out status, checkOutType);
		}

		/// <summary>
		/// Uses FailureOptions.Exception, so every rejection becomes an InvalidOperationException
		/// instead of a status code.
		/// </summary>
		public static CheckOutItemPersistent CheckOut(Session session, long docID, string checkOutComment, CheckOutItemType checkOutType = CheckOutItemType.Standard)
		{
			CheckOutItemPersistent coItem;
			var doc = Document.FromID(session, docID);
			tryCheckOut(session, doc, checkOutComment, out coItem, FailureOptions.Exception, checkOutType);
			return coItem;
		}

		public static CheckOutItemPersistent CheckOut(Session session, Document doc, string checkOutComment, CheckOutItemType checkOutType = CheckOutItemType.Standard)
		{
			CheckOutItemPersistent coItem;
			tryCheckOut(session, doc, checkOutComment, out coItem, FailureOptions.Exception, checkOutType);
			return coItem;
		}

		/// <summary>
		/// The checks run in this order: user rights, document type, lock, insert, audit. The first
		/// failure decides the status that is returned. When options is Exception, the call throws
		/// before that status would be returned.
		/// </summary>
		private static CheckOutStatus tryCheckOut(Session session, Document document, string checkOutComment, out CheckOutItemPersistent coItem, FailureOptions options, CheckOutItemType checkOutType)
		{
			Guard.VerifyArgumentNotNull(session, "Session");

			if (document == null)
			{
				throw new ArgumentNullException(nameof(document), "Invalid Document specified.");
			}

			coItem = null;

			if (!validateUserPersistentCheckOutRequirements(session, document))
			{
				CommonCoreGuard.ThrowOptionalInvalidOperationException(string.Format("User is not authorized to check out - Failed to check out document ID #({0}) with user ID #({1})", document.ID, session.User.ID), options);
				return CheckOutStatus.UserNotAuthorizedToCheckOut;
			}

			if (!validateDocumentPersistentCheckOutRequirements(session, document))
			{
				CommonCoreGuard.ThrowOptionalInvalidOperationException(string.Format("Document does not allow check outs - Failed to check out document ID #({0}) with user ID #({1})", document.ID, session.User.ID), options);
				return CheckOutStatus.DocumentDoesNotAllowCheckOuts;
			}

			DocumentLockStatus status;
			// A failed lock is accepted only when this session already holds the page lock and no
			// persistent lock exists. Either of the other cases blocks the checkout.
			if (!document.TryLock(LockTypes.CheckOut, out status) && ShouldVerifyLock(status))
			{
				CommonCoreGuard.ThrowOptionalInvalidOperationException(string.Format("Document is locked - Failed to check out document ID #({0}) with user ID #({1})", document.ID, session.User.ID), options);
				// When both a persistent lock and a standard checkout are present, the persistent
				// lock decides the status.
				if (status.PersistentLock != null)
				{
					return CheckOutStatus.PersistentCheckOutExists;
				}

				// A standard checkout whose lock is being cancelled is not treated as an existing
				// checkout.
				if (status.DocCheckoutLock != null && status.DocCheckoutLock.LockStatus != LockStatus.CancelCheckOut)
				{
					return CheckOutStatus.StandardCheckOutExists;
				}

				return CheckOutStatus.DocumentLocked;
			}

			DateTime lockTime;
			// Uses the time of the lock when it has one; otherwise the data source clock gives the
			// checkout date.
			if (status.LockTime.HasValue)
			{
				lockTime = status.LockTime.Value;
			}
			else
			{
				lockTime = DataSource.GetDataSourceTime(session.DataSourceName);
			}

			coItem = new CheckOutItemPersistent(session, document, checkOutComment, checkOutType, lockTime);
			var da = new DocumentDataAccess(session);
			if (!da.InsertNewPersistentCheckOutItem(coItem))
			{
				// Releases the lock taken above so that a failed insert does not leave the
				// document locked.
				document.Unlock(LockTypes.CheckOut);
				CommonCoreGuard.ThrowOptionalInvalidOperationException(string.Format("Unable to add checkout to database - Failed to check out document ID #({0}) with user ID #({1})", document.ID, session.User.ID), options);
				return CheckOutStatus.NotCheckedOut;
			}

			var audit = AuditEntry.NewEntry<DocModCheckedOut>(session);
			audit.Document = document;
			audit.Save();

			// After the row exists, the persistent checkout itself marks the document. A lock
			// taken only for this call is released, while a lock this session already held on the
			// page is kept.
			UnlockIfLockObtainedLocally(document, status);

			return CheckOutStatus.Succeeded;
		}

		private static void UnlockIfLockObtainedLocally(Document lockedDoc, DocumentLockStatus status)
		{
			if (status.Status == DocumentLock.LockedLocal)
			{
				lockedDoc.Unlock(LockTypes.CheckOut);
			}
		}

		/// <summary>
		/// True when the lock failure must be reported. That happens when another holder has the
		/// lock, or when a persistent checkout already exists.
		/// </summary>
		private static bool ShouldVerifyLock(DocumentLockStatus status)
		{
			return ThisSessionDoesNotAlreadyHaveTheLock(status) || LockIsPersistent(status);
		}

		private static bool ThisSessionDoesNotAlreadyHaveTheLock(DocumentLockStatus status)
		{
			return status.Status != DocumentLock.LockedOnPage;
		}

		private static bool LockIsPersistent(DocumentLockStatus status)
		{
			return status.PersistentLock != null;
		}


		/// <summary>
		/// Values are implicit from Succeeded = 0. Inserting a member in the middle renumbers every
		/// member after it.
		/// </summary>
		public enum CheckOutStatus : long
		{
			Succeeded = 0,
			StandardCheckOutExists,
			PersistentCheckOutExists,
			UserNotAuthorizedToCheckOut,
			DocumentDoesNotAllowCheckOuts,
			NotCheckedOut,
			DocumentLocked,
			// A check-out that failed for another reason (the Unity EDM service's name); the next
			// unused number.
			ObjectFailure,
			// The Unity EDM service's names for the results above.
			Ok = Succeeded,
			AlreadyCheckedOut = PersistentCheckOutExists,
			Locked = StandardCheckOutExists,
			UserNotAuthorized = UserNotAuthorizedToCheckOut,
			NotAllowed = DocumentDoesNotAllowCheckOuts
		}

		private static bool validateUserPersistentCheckOutRequirements(Session session, Document document)
		{
			// Modify rights on the document type are enough, and so is a per-document override of
			// the Modify privilege.
			return User.GetDocumentTypePrivileges(session, DocumentPrivilege.Modify, document.DocumentTypeID) || session.Security.IsDocumentPrivilegeOverridden(document.ID, DocumentPrivilege.Modify);
		}

		/// <summary>
		/// The document can be checked out if the type allows persistent checkout, if that setting
		/// is overridden, or if the first page's file type displays as a Record. When the document
		/// has no pages, the document type's file type is used instead.
		/// </summary>
		private static bool validateDocumentPersistentCheckOutRequirements(Session session, Document document)
		{
			DocumentType documentType = document.DocumentType;
			bool allowCheckOut = (session.Security.IsDocumentTypeAllowPersistentCheckoutConfigurationOverridden() || documentType.Options.AllowPersistentCheckout);
			
			if (!allowCheckOut)
			{
				// Check file type of first page to see if it is a record (e.g., XML record or PDF Container)
				FileType t = documentType.FileType;
				DocumentPageList pages = new DocumentPageList();
				// Reading the pages needs View and DeletePage. They are overridden here, so a user
				// without them can still pass this check.
				using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.View, DocumentPrivilege.DeletePage }))
				{
					pages = document.DefaultRenditionOfLatestRevision.Pages;
				}

				if (pages.Count > 0)
				{
					t = pages[0].FileType;
				}

				if (DisplayType.Record == t.DisplayType)
				{
					allowCheckOut = true;
				}
			}

			return allowCheckOut;
		}

		/// <summary>
		/// Returns the Document associated with the document ID of the CheckOut.
		/// </summary>
		public Document Document
		{
			// Loaded lazily with query security bypassed, so an item can still reach its document
			// when the user could not find that document by search.
			get
			{
				if (_document == null)
				{
					using (Session.Security.OverrideDocumentQuerySecurityChecks())
					{
						_document = Document.FromID(Session, dataObject.itemnum);
					}
				}
				return _document;
			}
		}

		/// <summary>
		/// Returns the ID of the Document associated with the CheckOut.
		/// </summary>
		public long DocumentID
		{
			get
			{
				return dataObject.itemnum;
			}
		}

		/// <summary>
		/// Comments associated with the persistent check out item.
		/// </summary>
		public string CheckOutComment
		{
			get { return dataObject.checkoutcomment; }
		}

		public string CheckOutPath
		{
			get
			{
				return dataObject.checkoutpath;
			}
		}

		/// <summary>
		/// The GUID associated with the persistent check out item.
		/// </summary>
		public string GUID
		{
			get
			{
				return dataObject.guid;
			}
		}

		/// <summary>
		/// Returns the ID of the User associated with the CheckOut
		/// </summary>
		public long UserID
		{
			get
			{
				return dataObject.usernum;
			}
		}

		/// <summary>
		/// Gets the register number of the checkout item.
		/// </summary>
		public long RegisterNum
		{
			get
			{
				return dataObject.registernum;
			}
		}

		public CheckOutItemType CheckOutType
		{
			get
			{
				return (CheckOutItemType)dataObject.checkouttype;
			}
		}

		public DateTime CheckoutDate
		{
			get
			{
				return dataObject.checkoutdate;
			}
		}

		/// <summary>
		/// Removes the current user's checkout on the document if it exists.
		/// </summary>
		/// <returns>True if the persistent checkout was able to be successfully undone.</returns>
		/// <exception cref="InvalidOperationException">Throws if a previous persistent checkout on this object was already undone.</exception>
		public bool TryUndo()
		{
			if (_isDeleted)
				throw new InvalidOperationException("Operation failed.  This item was related to a DB entry that was removed.");

			// Only the owner of the checkout or a SystemAdmin may undo it. Anyone else gets false,
			// not an exception.
			if (dataObject.usernum != Session.User.ID && !User.AccessPermissionsWithOverrides(Session, ClientPrivilege.SystemAdmin))
			{
				return false;
			}

			var da = new DocumentDataAccess(Session);

			if (da.RemovePersistentCheckOut(this))
			{
				var audit = AuditEntry.NewEntry<DocModUndoCheckOut>(Session);
				audit.Document = Document;
				audit.Save();

				// Set only after the row is removed and the audit entry is saved. A failed removal
				// leaves the item usable.
				_isDeleted = true;

				clear();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the current user's checkout on the document if it exists.
		/// </summary>
		/// <exception cref="InvalidOperationException">Throws if the persistent checkout was not able to be successfully undone.</exception>
		/// <exception cref="InvalidOperationException">Throws if a previous persistent checkout on this object was already undone.</exception>
		public void Undo()
		{
			if (!TryUndo())
			{
				throw new InvalidOperationException(string.Format("Undo failed for Document with ID# {0}", dataObject.itemnum));
			}
		}

		/// <summary>
		/// Check in the Document associated with the persistent checkout.  Note - no changes will be made to the document.
		/// </summary>
		/// <param name="checkInComment">Check in comments to be associated with the Document generated after the check in.</param>
		public void CheckIn(string checkInComment)
		{
			// With no page data, only the checkout row is removed and no new revision is stored.
			checkIn(checkInComment, null, null);
		}

		/// <summary>
		/// Check in the Document associated with the persistent checkout with changes made to the document.
		/// </summary>
		/// <param name="checkInComment">Check in comments to be associated with the Document generated after the check in.</param>
		/// <param name="fileStream">File stream containing the data for the Document after the check in.</param>
		/// <param name="extension">The file extension of the new rendition (as contained by the file stream object).</param>
		/// <param name="fileType">File type of the rendition being checked-in. If null, uses an existing file type based on the document type.</param>
		/// <exception cref="ArgumentNullException">Thrown if the file stream is null.</exception>
		/// <exception cref="ArgumentNullException">Thrown if the file extension is null.</exception>
		public void CheckIn(string checkInComment, Stream fileStream, string extension, FileType fileType)
		{
			if (_isDeleted)
				throw new InvalidOperationException("Operation failed. This item was related to a DB entry that was removed.");

			Guard.VerifyArgumentNotNull(fileStream, nameof(fileStream));
			Guard.VerifyArgumentNotNull(extension, nameof(extension));
			checkIn(checkInComment, new PageData(fileStream, extension), fileType);
		}

		/// <summary>
		/// Returns the check out item associated with the document data in the state that was checked in.
		/// </summary>
		public PageData GetDocumentData()
		{
			var dataProvider = new DocumentDataProvider(Session);
			using (Session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>() { DocumentPrivilege.View, DocumentPrivilege.DeletePage }))
			{
				return dataProvider.GetDocument(Document.DefaultRenditionOfLatestRevision, ContentType.AutoDetect);
			}
		}

		private void clear()
		{
			this.Session = null;
			_document = null;
		}

		private void checkIn(string checkInComment, PageData pageData, FileType fileType)
		{
			if (_isDeleted)
				throw new InvalidOperationException("Operation failed.  This item was related to a DB entry that was removed.");

			// Only the owner or a SystemAdmin may check in; anyone else gets an exception.
			if (dataObject.usernum != Session.User.ID && !User.AccessPermissionsWithOverrides(Session, ClientPrivilege.SystemAdmin))
			{
				throw new InvalidOperationException("Operation failed.  User does not have access to check in this document");
			}

			if (pageData != null)
			{
				var storageProvider = new StorageProvider(Session);
				DocumentStorageProperties properties = new DocumentStorageProperties();
				properties.DocumentProperties.Document = Document;
				properties.SystemProperties.FileType = fileType ?? Document.DocumentType.FileType;
				properties.DocumentProperties.Comment = checkInComment;

				// The revision is stored before the checkout row is removed. If storing throws,
				// the checkout stays in place.
				storageProvider.StoreRevision(pageData, properties);
			}

			var da = new DocumentDataAccess(Session);
			// The result is ignored, so the check-in is audited and the item marked deleted even
			// when no row was removed.
			da.RemovePersistentCheckOut(this);

			var audit = AuditEntry.NewEntry<DocModCheckedIn>(Session);
			audit.Document = Document;
			audit.Save();

			_isDeleted = true;
			clear();
		}

		/// <summary>
		/// The path can be set once. A second call throws, but a null or empty path leaves the item
		/// open to being set again.
		/// </summary>
		public bool SetCheckoutPath(Session session, string path)
		{
			if (!string.IsNullOrEmpty(dataObject.checkoutpath))
			{
				throw new InvalidOperationException("Cannot update an existing path");
			}
			DocumentDataAccess da = new DocumentDataAccess(session);
			dataObject.checkoutpath = path;
			// True only when the update changed at least one row.
			return da.Update(this) > 0;
		}

		public bool SetCheckoutComment(Session session, string checkOutComment)
		{
			DocumentDataAccess da = new DocumentDataAccess(session);
			dataObject.checkoutcomment = checkOutComment;
			return da.Update(this) > 0;
		}
	}
}
