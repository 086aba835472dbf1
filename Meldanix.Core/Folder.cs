/*
 * Holds one folder row (dataObject) and the rules for working with it. It loads folders through
 * security checks, stores them with audit entries and first-save side effects, links and unlinks
 * documents, edits keywords on a folder and its contents, and manages holds, seals, managed status
 * and deletion. Most operations read the same row fields and the cached FolderType, and stop
 * through verifyIsNotNew or verifyNotManaged before changing anything. StoreFolder is the central
 * write path: it saves keyword changes and regenerates the name through internalStoreKeywords and
 * AutoName before the row is saved. Adding or removing documents, deleting and placing holds need
 * a folder that has already been stored once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Records;
using Meldanix.Core.Security;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.DocLock;
using Meldanix.Foldering;
using Meldanix.Keywords;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
	/// <summary>
	///     Folder
	/// </summary>
	/// <seealso cref="T:Meldanix.Core.KeywordContainerCore`1"/>
	/// <seealso cref="T:Meldanix.Workflow.IWorkItemWithKeywords"/>
	/// <seealso cref="T:System.IEquatable`1"/>
	public class Folder : KeywordContainerCore<folder>, ILockable, INameLocalized, IWorkItemWithKeywords, IEquatable<IWorkItem>, IEquatable<Folder>, IAutoNameable, IFolder
	{
		/// <summary>
		/// Keywords (32) is the only distinct bit. The other members alias it, so
		/// IsFlagSet(LockTypes.Keywords) is true whichever of the three names a caller passes.
		/// </summary>
		[Flags]
		public enum LockTypes : long
		{
			Keywords = 32,
			// The Canvas foldering and keyword panel services' names for the keyword lock.
			KeywordEdit = Keywords,
			KeywordLock = Keywords,
		}
		private enum SealedValues : long
		{
			Unsealed = 0,
			Sealed = 1
		}
		/// <summary>
		/// Values stored in the row's status column. internalDeleteFolder writes DeletedTop (0x18,
		/// 24) for the folder the delete started on and DeletedSub (0x10, 16) for every descendant.
		/// IWorkItem.IsActive is true only for Active (0).
		/// </summary>
		public enum FolderStatus : long
		{
			Active = 0x00,
			DeletedSub = 0x10,
			DeletedTop = 0x18,
			Current = 25,
		}
		/// <summary>
		/// AutoName, NameLocalized and DecoratedNameLocalized cut generated names to this many
		/// characters and then trim trailing whitespace. A stored name can therefore end up shorter
		/// than 150 characters.
		/// </summary>
		private const int FOLDERNAME_LENGTH = 150;

        /// <summary>
        /// Set by AutoName when the generated text differs from the stored name. StoreFolder clears
        /// it after every save, so it only reflects the latest store.
        /// </summary>
        private bool _autoNameChanged;
		private FolderType _folderType;
		/// <summary>
		/// One cache shared by ParentFolder and ParentFolderIgnoreSecurity. Whichever getter runs
		/// first fills it, and the other getter then returns that same instance.
		/// </summary>
		private Folder _parentFolder;
		/// <summary>
		/// Set only at the end of a successful internalDeleteFolder. From then on, StoreFolder
		/// throws, so a deleted instance can't be saved again.
		/// </summary>
		private bool _deleted;
		/// <summary>
		/// AddDocument checks the AddItems privilege only while this is true. Internal callers can
		/// turn it off through ApplyUserRights.
		/// </summary>
		private bool _applyUserRights = true;
		/// <summary>
		/// While true, the first successful StoreFolder also asks FolderManager to create this
		/// folder's child folders.
		/// </summary>
		private bool _allowAutoCreate = true;
        private bool _logKeywordChanges = true;
        /// <summary>
        /// Lazy cache for DisableKeywordEditing. Nothing in this class clears it, so the value is
        /// computed once per instance and later changes to privileges or managed status are not
        /// seen.
        /// </summary>
        private bool? _disableKeywordEditing;
        /// <summary>
        /// Baseline modified date that StoreFolder compares with when it audits a modified-date
        /// change. The constructor and the FolderModifiedDate setter fill it, and
        /// PreviousModifiedDate exposes it.
        /// </summary>
        private DateTime? _oldModifiedDate;
        /// <summary>
        /// Raised by the FolderModifiedDate setter. StoreFolder writes a modified-date audit entry
        /// only while it is true, and clears it after every save.
        /// </summary>
        private bool _setFolderModifiedDateCalled;
        /// <summary>
        /// Built by Load from the loader's tag. It stays null when the loader carries no display
        /// item list or an empty one.
        /// </summary>
        private DocumentDisplayItemList _displayItems;

		#region Constructors

		/// <summary>
		/// Marked obsolete with the error flag set, so any code that calls it fails to compile. It
		/// hands a null session to the base class.
		/// </summary>
		[Obsolete("Do not use", true)]
		public Folder()
			: base(null)
		{
		}

		/// <summary>
		/// Wraps a row that already exists. FolderType is not resolved here; the getter looks it up
		/// on first use.
		/// </summary>
		public Folder(Session session, folder fld)
			: base(session)
		{
			dataObject = fld;
		}

		/// <summary>
		/// Builds a new, unsaved folder whose creator is the session user. A null folderType leaves
		/// foldertypenum as the row already has it, and the FolderType getter resolves it later.
		/// </summary>
		public Folder(Session session, FolderType folderType)
			: base(session)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			dataObject.usernum = session.User.ID;
			if (folderType != null)
			{
				dataObject.foldertypenum = folderType.ID;
				_folderType = folderType;
			}
            // Gives PreviousModifiedDate a value before the FolderModifiedDate setter is ever
            // used.
            _oldModifiedDate = FolderModifiedDate;
		}

		#endregion

		/// <summary>
		/// Returns null for IDs of zero or below and for IDs with no row. A found folder is also
		/// turned into null when the folder map gives no clearance and either its type is not among
		/// the session's folder types or its retrieval security keywords fail.
		/// </summary>
		public static Folder FromID(Session session, long folderId)
		{
			if (folderId <= 0)
			{
				return null;
			}

			FolderDataAccess dataAccess = new FolderDataAccess(session);

			Folder folder = dataAccess.GetFolderByID(folderId);
			if (folder != null)
			{
				// With folder-map clearance, both checks below are skipped and the loaded folder
				// is returned as is.
				if (! FolderMap.GetFolderMap(session).HasSecurityClearance(folderId) )
				{
					// The type list is filtered by session, so a type missing from it means the
					// user can't see this kind of folder.
					if (FolderType.GetFolderTypes(session).Find(folder.FolderTypeID) == null)
					{
						folder = null;
					}
					else if (!SecurityManager.GetSecurityManager(session).CheckRetrievalSecurityKeywordsOnFolder(folder, true))
					{
						folder = null;
					}
				}
			}
			return folder;
		}

		/// <summary>
		/// Returns the localized text for a managed status, with the hold text appended when the folder is on hold.
		/// </summary>
		internal static string ManagedStatusToText(FolderManagedStatus status, CultureInfo cultureInfo)
		{
			// OnHold is a flag bit that can sit on top of any base status. It is masked off so the
			// switch sees only the base status; for example, Closed|OnHold is switched as Closed.
			FolderManagedStatus baseStatus = status & ~FolderManagedStatus.OnHold;
			string text;
			switch (baseStatus)
			{
				case FolderManagedStatus.Open:
					text = Strings.GetString("STR_RC_OPEN", cultureInfo);
					break;
				case FolderManagedStatus.Closed:
					text = Strings.GetString("STR_RC_CLOSED", cultureInfo);
					break;
				case FolderManagedStatus.Destroyed:
					text = Strings.GetString("STR_RC_DESTROYED", cultureInfo);
					break;
				case FolderManagedStatus.CutOff:
					text = Strings.GetString("STR_RC_CUTOFF", cultureInfo);
					break;
				case FolderManagedStatus.AwaitingApproval:
					text = Strings.GetString("STR_RC_AWAITING_APPROVAL", cultureInfo);
					break;
				case FolderManagedStatus.Permanent:
					text = Strings.GetString("STR_RC_PERMANENT", cultureInfo);
					break;
				// Any base status without its own case, such as Declared, None or a combination of
				// bits, gets the unknown text.
				default:
					text = Strings.GetString("STR_RC_UNKNOWN", cultureInfo);
					break;
			}
			// The hold text is appended after a space. For example, Closed|OnHold yields the
			// closed text, a space, then the on-hold text.
			if ((status & FolderManagedStatus.OnHold) != 0)
			{
				return text + " " + Strings.GetString("STR_RC_ONHOLD", cultureInfo);
			}
			return text;
		}

		#region FolderType

		/// <summary>
		/// Gets the FolderType for this Folder.
		/// <note><para>If this is a new folder the database will be queried for
		/// the FolderType.</para></note>
		/// </summary>
		public FolderType FolderType
		{
			get
			{
				// Looked up by data source name and cached. If Find returns null, nothing is
				// cached, so the lookup runs again on the next read.
				if (_folderType == null)
				{
					_folderType = FolderType.GetFolderTypes(Session.DataSourceName).Find(dataObject.foldertypenum);
				}
				return _folderType;
			}
            internal set
            {
                // The row and the cache are replaced only when nothing is cached yet or the type
                // ID differs. Assigning the same type again changes nothing. Because value.ID is
                // read, value must not be null.
                if (_folderType == null || FolderType.ID != value.ID)
                {
                    dataObject.foldertypenum = value.ID;
                    _folderType = value;
                }
            }
		}

        IFolderType IFolder.FolderType => FolderType;

        public long FolderTypeID
        {
            get => dataObject.foldertypenum;
            set
            {
                // Clearing the cache makes the next FolderType read load the type matching the new
                // ID, so the cached object never disagrees with the stored ID.
                dataObject.foldertypenum = value;
                _folderType = null;
            }
        }

		public bool AutoNameChanged
		{
			get => _autoNameChanged;
            set => _autoNameChanged = value;
        }

		/// <summary>
		/// Read through FolderType each time, so it follows FolderTypeID changes right away.
		/// </summary>
		public bool IsManaged => FolderType.IsContentTypeRecordsManaged;

		public FolderManagedStatus FolderManagedStatus
		{
			get => (FolderManagedStatus) dataObject.managedstatus;
            private set => dataObject.managedstatus = (long) value;
        }

        /// <summary>
        /// True whenever the OnHold bit is set, whatever the base status is.
        /// </summary>
        internal bool IsOnHold => FolderManagedStatus.IsFlagSet(FolderManagedStatus.OnHold);

		public bool DisableKeywordEditing
		{
			get
			{
				if (!_disableKeywordEditing.HasValue)
				{
					// Editing is disabled when the user lacks ManageKeywords on this folder type,
					// or when the folder is managed and its status is anything other than exactly
					// Open. For example, a privileged user on a Closed managed folder gets true,
					// and so does one on an Open|OnHold folder.
					_disableKeywordEditing = !User.GetFolderTypePrivileges(Session, FolderPrivilege.ManageKeywords, FolderTypeID)
                                                || (IsManaged && FolderManagedStatus != FolderManagedStatus.Open);
				}
				return _disableKeywordEditing.Value;
			}
		}

		/// <summary>
		/// Get the documents in this folder.  Parent document folders will include the documents in its child folders.
		/// </summary>
		/// <returns></returns>
		public DocumentResults GetDocuments()
		{
			// Not static-only, so documents from subfolders are included when the folder type has
			// the ViewChildren flag. No filter, and deleted documents are not loaded.
			return getDocuments(false, null, false);
		}

		/// <summary>
		/// Get the documents in this folder with the specified filters.  
		/// Parent document folders will include the documents in its child folders.
		/// </summary>
		/// <param name="docQuery"></param>
		/// <returns></returns>
		public DocumentResults GetFilteredDocuments(DocumentQuery docQuery)
		{
			// The caller's query is cloned inside getDocuments, so the object passed in is not
			// changed.
			Guard.VerifyArgumentNotNull(docQuery, "DocumentQuery");
			
            return getDocuments(false, docQuery, false);
		}

		/// <summary>
		/// Get the documents in this folder, excluding any documents
		/// in child folders.
		/// </summary>
		/// <returns></returns>
		public DocumentResults GetStaticDocuments()
		{
			// Static-only: only documents linked directly to this folder, and no subfolders are
			// added to the query.
			return getDocuments(true, null, false);
		}

		/// <summary>
		/// Get a list of the sub-folders for this Folder.
		/// </summary>
		public FolderList SubFolders
		{
			get
			{
				// Each read runs a new query for the direct children only, so code that reads
				// SubFolders repeatedly queries each time.
				FolderQuery folderQuery = new FolderQuery(Session);
				folderQuery.AddParentFolder(this);

				FolderList folderList = new FolderList();

				// The results are copied into a plain list and disposed, so the returned list
				// stays usable after the query is closed.
				using (FolderResults results = folderQuery.Execute())
				{
					foreach (Folder folder in results)
					{
						folderList.Add(folder);
					}
				}

				return folderList;
			}
		}

		/// <summary>
		/// Get a list of the reference subfolders for this Folder.
		/// </summary>
		/// <returns></returns>
		public FolderList GetReferenceFolders()
		{
			// Same pattern as SubFolders, but the query selects folders that reference this folder
			// instead of child folders.
			FolderQuery folderQuery = new FolderQuery(Session);
			folderQuery.AddReferenceFolder(this);

			FolderList folderList = new FolderList();

			using (FolderResults results = folderQuery.Execute())
			{
				foreach (Folder folder in results)
				{
					folderList.Add(folder);
				}
			}
			return folderList;
		}
		#endregion

		#region ParentFolder

		/// <summary>
		/// ParentFolderID
		/// </summary>
		public long ParentFolderID => dataObject.parentfoldernum;

        /// <summary>
		/// Get/Set the <see cref="Folder"/> 
		/// parent of the current Folder.  A Folder is considered
		/// a "Top Level" folder if this parent is <c>null</c>.
		/// <note><para>Not recommended for use.  If the Folderis a
		/// new folder, a system generated FolderID will be used to
		/// update the keyword records, invalidating any
		/// KeywordRecords on this object for this relationship.</para>
		/// <para>This method was designed for internal use only.</para>
		/// </note>
		/// </summary>
		public Folder ParentFolder
		{
			get
			{
				// A parent number of 0 marks a top-level folder, so null is returned without any
				// query.
				if (dataObject.parentfoldernum == 0)
				{
					return null;
				}
				else
				{
					// The parent is loaded through FromID with its security checks. If FromID
					// yields null, nothing is cached and the next read queries again.
					if (_parentFolder == null)
					{
						_parentFolder = FromID(Session, dataObject.parentfoldernum);
					}
					return _parentFolder;
				}
			}
			set
			{
				if (value != null)
				{
					// Managed folders cannot take children, so they are rejected before the row
					// changes.
					if (value.IsManaged)
					{
						throw new InvalidOperationException("Managed folders cannot have children.");
					}
					dataObject.parentfoldernum = value.ID;
					_parentFolder = value;
				}
				else
				{
					// Clearing both the parent number and the cache makes this folder top-level.
					dataObject.parentfoldernum = 0;
					_parentFolder = null;
				}
			}
		}

		/// <summary>
		/// Get the parent folder for this Folder ignoring security
		/// <remarks>Used for backward compatibility and should
		/// not be used.</remarks>
		/// </summary>
		internal Folder ParentFolderIgnoreSecurity
		{
			get
			{
				if (dataObject.parentfoldernum == 0)
				{
					return null;
				}
				else
				{
					if (_parentFolder == null)
					{
						// The security override lasts only for this lookup. Because the cache is
						// shared, ParentFolder then returns this same instance without checking
						// security again.
						using (Session.Security.OverrideFolderQuerySecurityChecks())
						{
							_parentFolder = FromID(Session, dataObject.parentfoldernum);
						}
					}
					return _parentFolder;
				}
			}
		}
		#endregion

		#region FolderModifiedDate

        public DateTime FolderCreateDate
        {
            get => dataObject.foldercreatedate;
            internal set => dataObject.foldercreatedate = value;
        }

		/// <summary>
		/// FolderModifiedDate
		/// </summary>
		public DateTime FolderModifiedDate
		{
			get => dataObject.datemodified;
            set
            {
                // The old value is kept before it is overwritten, so the next StoreFolder can tell
                // whether the calendar date moved and audit the old date.
                _oldModifiedDate = dataObject.datemodified;
                dataObject.datemodified = value;
                _setFolderModifiedDateCalled = true;
            }
		}

        private bool SetFolderModifiedDateCalled
        {
            get => _setFolderModifiedDateCalled;
            set => _setFolderModifiedDateCalled = value;
        }

        /// <summary>
        /// Sets the folder modified date.
        /// <para>
        /// Do not set the <see cref="DateTime.MinValue"/> since it will log 1/1/1753 as the previous modified date.
        /// </para>
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        public void SetFolderModifiedDate(DateTime dateTime)
        {
            // DateTime.MinValue is ignored, so it never becomes the logged previous date.
            if (dateTime != DateTime.MinValue)
                FolderModifiedDate = dateTime;
        }

        protected DateTime? PreviousModifiedDate
        {
            // The getter is private and the setter protected, so derived types can reset the
            // baseline but only this class reads it.
            private get => _oldModifiedDate;
            set => _oldModifiedDate = value;
        }

        #endregion

        protected override void OnBeforeKeywordOperation(KeywordOperationType operationType)
        {
            // Any keyword operation other than a read fails with verifyNotManaged's exception when
            // the folder is managed and not Open or None.
            if (operationType != KeywordOperationType.GetKeyword)
                verifyNotManaged();
        }

        #region ILockable Members
        /// <summary>
		/// Try to lock the folder.
		/// </summary>
		/// <param name="lockType">The type of object to try and lock</param>
		/// <param name="folderLockStatus">An out parameter representing the folder lock status used to determine if the lock
		/// succeeded or failed and why if it failed.</param>
		/// <returns>true if the lock succeeds and the folder locking object was created</returns>
		public bool TryLock(LockTypes lockType, out FolderLockStatus folderLockStatus)
		{
			// The status object is created first so the out parameter is always set, even on
			// failure. The lock covers the whole folder through LockManager; lockType is not
			// consulted.
			folderLockStatus = new FolderLockStatus(this);

			LockManager lockManager = new LockManager(Session);
			LockableItem outLockableItem = null;
			// outLockableItem is stored in the status whatever the outcome, so callers can inspect
			// who holds the lock.
			bool lockSuccess = lockManager.TryLock(new LockableItem(Session, this), out outLockableItem);
			folderLockStatus.LockableItem = outLockableItem;

			// The manager refused the lock. Status FolderLock means someone else holds it.
			if (!lockSuccess)
			{
				folderLockStatus.Status = FolderLockStatus.FolderLock.FolderLock;
				return false;
			}
			// Only a newly obtained lock returns true. Callers release a lock only when they see
			// FolderLockObtained.
			if (outLockableItem.LockStatus == Meldanix.Common.Core.LockStatus.LockObtained)
			{
				folderLockStatus.Status = FolderLockStatus.FolderLock.FolderLockObtained;
				return true;
			}
			else
			{
				// The manager succeeded without reporting LockObtained; judging by the status
				// name, the lock already belongs to this session. This returns false, and callers
				// such as ModifyContentsKeywords still go ahead and leave that lock in place.
				folderLockStatus.Status = FolderLockStatus.FolderLock.FolderLockSameSession;
				return false;
			}
		}

		/// <summary>
		/// Try to unlock the folder.
		/// </summary>
		/// <param name="lockTypes"></param>
		/// <returns></returns>
		public bool TryUnlock(LockTypes lockTypes)
		{
			LockManager lockManager = new LockManager(Session);
			// The whole-folder lockable item is released regardless of lockTypes.
			return lockManager.TryUnlock(new LockableItem(Session, this));
		}

		private LockableItemList parseAndBuildLockableItemList(LockTypes lockType)
		{
			LockableItemList lockableItemList = new LockableItemList();
			// Only the Keywords bit produces an item. Any value without it returns an empty list.
			if (lockType.IsFlagSet(LockTypes.Keywords))
			{
				lockableItemList.Add(getLockItem(LockType.AcquireKeywordLock));
			}
			return lockableItemList;
		}

		private LockableItem getLockItem(LockType lockType)
		{
			// Like the item TryLock uses, but with LockType set explicitly to the keyword lock.
			return new LockableItem(Session, this)
			{
				LockType = lockType,
			};
		}

        /// <summary>
        /// Stores the Folder
        /// </summary>
        /// <returns>true if the folder was created for the first time</returns>
        public bool StoreFolder()
        {
            // Public entry point: no date for the range, and child folders get this folder's own
            // keywords.
            return StoreFolder(null, null);
        }

        //created for other classes in the namespace to expose the date range parameter
        internal bool StoreFolder(DateTime? dateForRange, KeywordList keywordsForChildren)
		{
			// A folder deleted through internalDeleteFolder can't be saved again.
			if (_deleted)
			{
				throw new InvalidOperationException("Unable to store folder #(" + ID.ToString() + "). Folder has already been deleted.");
			}
			FolderDataAccess dataAccess = new FolderDataAccess(Session);
			// A folder number of 0 means it has never been given a key.
			if (dataObject.foldernum == 0) //first time instance
			{
				// The key is created before the insert, so the keyword store below and the date
				// range already know the ID.
				dataObject.foldernum = KeyGenerator.GenerateLegacyKey(Session.DataSourceName,LegacyKeys.WFFolder);
                // The date range is computed only once, on first save, from dateForRange or the
                // modified date.
                initializeStartAndEndDate(dateForRange);
                // Logging stays off only through internalStoreKeywords, so keywords written on the
                // first save create no change entries. It is turned back on before Save.
                LogKeywordChanges = false;    //guards against logging the keyword changes when the folder is first saved
			}

			// Keywords are saved and the name regenerated before the row is saved, so the stored
			// folder name reflects the new keyword values.
			internalStoreKeywords();
            LogKeywordChanges = true;
            // Read before Save so the branch below can tell a first insert from an update.
            bool isFirstSave = IsNew;
			bool result = dataAccess.Save(this);
			if (isFirstSave)
			{
                // On first save the modified-date flag is dropped, so the creation itself is never
                // logged as a date change.
                SetFolderModifiedDateCalled = false;
				//add first saved record to data base.
				if (FolderType.IsContentTypeRecordsManaged)
				{
					// Records-managed types get their managed-folder entry once, right after the
					// first insert.
					Records.Module recMod = new Records.Module(Session);
					recMod.CreateManagedFolder(this);
				}

				if (FolderType.DocumentTrackingParent)
				{
					// A document-tracking parent gets a detail record that takes the fiscal year
					// start from the type's checklist, plus a parent-created audit entry.
					DocTrackChecklist docTrackChecklist = DocTrackChecklist.GetDocTrackChecklist(Session.DataSourceName, FolderType);
					DocTrackDetail details = DocTrackDetail.CreateNewDocTrackDetail(this);
					details.FiscalYearStart = docTrackChecklist.FiscalYearStart;
					details.SaveDetail(Session.DataSourceName);
					var entry = AuditEntry.NewEntry<LogDocTrackItem.ParentFolderCreated>(Session);
					entry.Folder = this;
					entry.Save();
				}
				else if (FolderType.DocumentTrackingChild)
				{
					// A document-tracking child is logged against its parent's ID, not its own.
					var entry = AuditEntry.NewEntry<LogDocTrackItem.ChildFolderCreated>(Session);
					entry.FolderID = ParentFolderID;
					entry.ChildFolder = this;
					entry.Save();
				}

                // Every first save writes a folder-created audit entry, whatever the type.
                var folder = AuditEntry.NewEntry<LogTransactionItem.FolderCreated>(Session);
                folder.Folder = this;
                folder.Save();
			}
            else if (SetFolderModifiedDateCalled && PreviousModifiedDate != null)
            {
                    // Only calendar dates are compared. For example, a change from 10:00 to 15:00
                    // on the same day logs nothing, while a change to the next day logs the old
                    // date.
                    if (!FolderModifiedDate.Date.Equals(PreviousModifiedDate.Value.Date))
                    {
                        var logEntry = AuditEntry.NewEntry<LogTransactionItem.FolderModifiedDate>(Session);
                        logEntry.Folder = this;
                        logEntry.OldFolderModifiedDate = PreviousModifiedDate.Value;
                        logEntry.Save();
                    }
            }

            // Cleared after every save, so a later save without a new date change writes no entry.
            SetFolderModifiedDateCalled = false;

			// AutoNameChanged describes only the latest store and is reset after it.
			AutoNameChanged = false;
			// Child folders are created only when this call performed the first insert, the insert
			// took effect, and auto-creation was not turned off through
			// AllowAutoCreateOnFolderCreate.
			if (isFirstSave && !IsNew && _allowAutoCreate)
			{
                //If we don't have keywords yet, create it for any new
                //child folders.
                if (keywordsForChildren == null)
                {
                    // Without explicit keywords, the children receive this folder's current
                    // keywords.
                    keywordsForChildren = KeywordRecords.Keywords;
                }

                //create the child folders for the new folder
                FolderManager.GetFolderManager(Session).CreateChildFoldersForFolder(this, 0, dateForRange ?? DataSource.GetDataSourceTime(Session.DataSourceName), keywordsForChildren);
			}
			return result;
		}

        /// <summary>
        /// Stores the keywords.
        /// </summary>
        /// <returns>true if successful</returns>
        public bool StoreKeywords()
        {
            // Managed folders that are not Open or None can't store keywords, even for a folder
            // that is new.
            verifyNotManaged();

            //only store the keywords if its not a new folder, otherwise save the folder which will store the
            //keywords
            if (ID != 0)
            {
                // A stored folder saves only keyword changes, which also regenerates the name and
                // applies institutional data. A new folder (ID 0) is stored whole, and that path
                // saves its keywords too.
                return internalStoreKeywords();
            }
            else
            {
                return StoreFolder();
            }
        }

		public void RefreshKeywords()
		{
			// Invalidates the keyword package held by the base class. internalStoreKeywords calls
			// this after every save.
			InvalidatePackage();
		}

		/// <summary>
		/// Autonames the document, overrides it if the name already exists.
		/// </summary>
		/// <returns>true if successful</returns>
		public bool AutoName()
		{
			// Reset first, so the return value reflects only this call.
			_autoNameChanged = false;
			string str = AutoNameUtility.Generate(this);
			// For example, a generated name of 160 characters keeps its first 150, and any
			// trailing spaces at the cut are then trimmed.
			if (str.Length > FOLDERNAME_LENGTH)
			{
				str = str.Substring(0, FOLDERNAME_LENGTH);
				str = str.TrimEnd();
			}
			// Compared ordinally, so even a change only in letter case counts as a rename. Only a
			// real difference changes the row and sets the flag.
			if (String.Compare(dataObject.foldername, str, StringComparison.Ordinal) != 0) //string are different so it changed autonames
			{
				dataObject.foldername = str;
				_autoNameChanged = true;
			}

			return _autoNameChanged;
		}

		/// <summary>
		/// Returns the assigned value of the specific autoname symbol for the folder type
		/// </summary>
		/// <param name="customAutoNameString">the autoname pattern</param>
		public string GetCustomAutoName(string customAutoNameString)
		{
			// Expands the given pattern against this folder without changing the stored name.
			return AutoNameUtility.Generate(this, customAutoNameString);
		}

		#region helper methods

		private string checkAndExpandRealTimeDateTokens(string startString)
		{
			// Types whose autoname has no real-time date keep the stored string as is.
			if (!FolderType.AutoNameContainsRealTimeDate)
			{
				return startString;
			}
			return AutoNameUtility.ExpandPopulatedRealTimeValues(this, startString, AutoNameUtility.RegEx.FolderPopulatedRealTime);
		}
		#endregion

		#endregion

		#region Document operations

		/// <summary>
		/// Delete the folder.
		/// <note><para>You can only delete a managed folder if it doesn't have any child folders.</para></note>
		/// </summary>
		public void DeleteFolder()
		{
			// Called with toplevel true, so this folder is marked DeletedTop and its descendants
			// DeletedSub.
			internalDeleteFolder(true);
		}

		/// <summary>
		/// Adds the specified document.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="explicitOperation">if true and the user has the ChangeFolderManagedStatusOnClosedFolders
		/// patron privilege the managed status of the folder will be remembered, if not when adding a document
		/// to a managed folder the status will be set to open and updated</param>
		public void AddDocument(Document document, bool explicitOperation)
		{
			// Linking needs the folder's ID, so an unsaved folder is rejected.
			verifyIsNotNew();
            // Only static folder types without the NoDocuments flag accept documents.
            if (!FolderType.IsContentTypeStatic || FolderType.FolderTypeFlags.IsFlagSet(FolderType.TypeFlags.NoDocuments))
                throw new InvalidOperationException("Documents cannot be added to this folder type");
            if (IsSealed)
                throw new InvalidOperationException("Documents cannot be added to a sealed folder.");

			// Skipped when ApplyUserRights has been set to false by an internal caller.
			if (_applyUserRights && !User.GetFolderTypePrivileges(Session, FolderPrivilege.AddItems, dataObject.foldertypenum) )
            {
                throw new MeldanixException("User #(" + Session.User.ID.ToString() + ") does not have rights to add documents to folder", string.Empty, 0);
            }

			long docId = document.ID;
			bool isManagedFolder = false;

			// A document already linked directly to this folder makes the call a silent no-op, so
			// adding twice never creates a second link.
			if (containsSingleDocumentStatic(document))
			{
				return;
			}

			if (FolderType != null)
			{
				isManagedFolder = FolderType.IsContentTypeRecordsManaged;
			}

			//Verify this document is not in a folder with manged folder type
			if (isManagedFolder)
			{
				// A document may belong to at most one managed folder. If the managed folder found
				// is this one, the method returns without linking; any other managed folder
				// throws.
				FolderQuery folderQuery = new FolderQuery(Session);
				FolderList folderList = folderQuery.GetStaticFoldersForDocument(docId);
				foreach (Folder folder in folderList)
				{
					if (folder.FolderType.IsContentTypeRecordsManaged)
					{
                        if (folder.ID == ID)
                            return;
						throw new DocumentAlreadyInManagedFolderException("Attempting to add document #" + docId.ToString() + " to managed folder #" + ID.ToString() + " when the document is already in managed folder #" + folder.ID.ToString() + ". The document has not been added.");
					}
				}

				// A managed folder that is not exactly Open, including Open|OnHold, accepts
				// documents only on the explicit path with the
				// ChangeFolderManagedStatusOnClosedFolders privilege.
				if (FolderManagedStatus != FolderManagedStatus.Open)
				{
                    if (explicitOperation && User.AccessPermissions(Session, ClientPrivilege.ChangeFolderManagedStatusOnClosedFolders))
					{
						// Even with the privilege, a Destroyed folder never accepts documents.
						if (FolderManagedStatus == FolderManagedStatus.Destroyed)
						{
							throw new ManagedFolderClosedException("Attempting to add document #" + docId.ToString() + " to managed folder #" + ID.ToString() + " that is destroyed. The document has not been added.");
						}

						// The managed-status audit entry and the document lock are written before
						// the link row is inserted.
						LogRimItem.DocumentAdded entry = AuditEntry.NewEntry<LogRimItem.DocumentAdded>(Session);
						entry.Document = document;
						entry.Folder = this;
						entry.ManagedStatus = FolderManagedStatus;
						entry.Save();

					    var dataAccessService = RecordsDataAccessRegistry.Instance.GetService();
                        var recManip = dataAccessService.Create(this.Session.DataSourceName);
						recManip.AddDocumentLockForFolder(document, this, Session.User.ID);

					}
					else
					{
						throw new ManagedFolderClosedException("Attempting to add document #" + docId.ToString() + " to managed folder #" + ID.ToString() + " that is not open. The document has not been added.");
					}
				}
			}

			// The folder lock is taken only for the insert and audit. The token is disposed at the
			// end of the using block, and failing to lock throws before anything is linked.
			LockManager lockManager = new LockManager(Session);
			IDisposable token = null;
			LockableItem thisLockableItem = new LockableItem(Session, this);

			if (!lockManager.TryObtainLock(thisLockableItem, out token))
			{
				throw new InvalidOperationException("Failed to lock folder #" + ID.ToString() + ". Document #" + document.ID.ToString() + " was not added.");
			}
			using (token)
			{
				folderxitem link = new folderxitem();
				link.itemnum = docId;
				link.foldernum = ID;
				// The link is time-stamped with the data source clock, not the local machine time.
				link.dateadded = DataSource.GetDataSourceTime(Session.DataSourceName);

				new FolderDataAccess(Session).Insert(link);

				// Managed and unmanaged folders write different audit entry types for the same
				// link.
				if (!isManagedFolder)
				{
					LogTransactionItem.FolderAddedItem entry = AuditEntry.NewEntry<LogTransactionItem.FolderAddedItem>(this.Session);
					entry.Document = document;
					entry.Folder = this;
					entry.Save();
				}
				else
				{
					LogTransactionItem.FolderManagedAddedDocument entry = AuditEntry.NewEntry<LogTransactionItem.FolderManagedAddedDocument>(this.Session);
					entry.Document = document;
					entry.Folder = this;
					entry.Save();
				}
			}
		}

		public void AddDocument(long documentId)
		{
			// Resolves the ID through Document.FromID and takes the non-explicit path.
			AddDocument(Document.FromID(Session, documentId));
		}

		public void AddDocument(Document document)
		{
            // Non-explicit: a managed folder that is not Open always refuses the document.
            AddDocument(document, false);
		}

		/// <summary>
		/// Remove a document from the folder.
		/// </summary>
		/// <param name="document"></param>
		/// <returns></returns>
		public bool RemoveDocument(Document document)
		{
            return RemoveDocument(document, false);
		}

        /// <summary>
        /// Remove a document from the folder.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="explicitOperation">if true and the user has the ChangeFolderManagedStatusOnClosedFolders
        /// patron privilege the managed status of the folder will be remembered, if not when removing a document
        /// from a managed folder the status will be set to open and updated</param>
        /// <returns></returns>
        public bool RemoveDocument(Document document, bool explicitOperation)
        {
            verifyIsNotNew();
            // The managed-status check is skipped only for an explicit call by a user with
            // ChangeFolderManagedStatusOnClosedFolders. Otherwise a managed folder must be Open or
            // None.
            if (!explicitOperation || !User.AccessPermissions(this.Session, ClientPrivilege.ChangeFolderManagedStatusOnClosedFolders))
            {
                verifyNotManaged();
            }
            FolderTypeContentType fldTypeContentType = FolderType.FolderContentType;
            // Static and References content types refuse removals here.
            if (fldTypeContentType == FolderTypeContentType.Static || fldTypeContentType == FolderTypeContentType.References)
            {
                throw new InvalidOperationException("Documents cannot be removed from this folder type.");
            }
			if (!User.GetFolderTypePrivileges(Session, FolderPrivilege.RemoveItems, dataObject.foldertypenum) )
			{
				throw new InvalidOperationException("User does not have rights to remove documents from this folder");
            }
            if (IsSealed)
                throw new InvalidOperationException("Documents cannot be removed from a sealed folder.");

			// The destroyed check, audit entry and lock removal run only for an explicit,
			// privileged call on a managed folder that is not exactly Open.
			if (FolderManagedStatus != FolderManagedStatus.Open
				&& FolderType.IsContentTypeRecordsManaged
                && explicitOperation && User.AccessPermissions(Session, ClientPrivilege.ChangeFolderManagedStatusOnClosedFolders))
			{
				if (FolderManagedStatus == FolderManagedStatus.Destroyed)
				{
					throw new ManagedFolderClosedException("Attempting to remove document #" + document.ID.ToString() + " to managed folder #" + ID.ToString() + " that is destroyed. The document has not been removed.");
				}

				LogRimItem.DocumentRemoved entry =  AuditEntry.NewEntry<LogRimItem.DocumentRemoved>(Session);
				entry.Document = document;
				entry.Folder = this;
				entry.ManagedStatus = FolderManagedStatus;
				entry.Save();

			    var dataAccessService = RecordsDataAccessRegistry.Instance.GetService();
                var recManip = dataAccessService.Create(this.Session.DataSourceName);
				recManip.RemoveDocumentLockForFolder(document, this, Session.User.ID);
			}

			FolderDataAccess folderData = new FolderDataAccess(Session);
			// The data layer reports whether a link was actually removed. The audit entry below is
			// written only when it was.
			bool removed = folderData.RemoveDocument(document.ID, ID);

			if (removed)
			{	
				LogTransactionItem.FolderRemovedDocument entry = AuditEntry.NewEntry<LogTransactionItem.FolderRemovedDocument>(Session);
				entry.Document = document;
				entry.Folder = this;
				entry.Save();
			}
			return removed;
		}
        
		public bool RemoveDocument(long documentId)
		{
			return RemoveDocument(Document.FromID(Session, documentId));
		}

		/// <summary>
		/// Modifies the contents keywords.
		/// </summary>
		/// <param name="targetTypes">The target types.</param>
		/// <param name="newKeywords">The new keywords.</param>
		/// <param name="errors">A list of Keywords requests erroring out (can be null if no errors desired)</param>
		/// <param name="successes">A list of Keywords requests succeeding (can be null if no successes desired</param>
		public void ModifyContentsKeywords(FolderContentsKeywordsTarget targetTypes, KeywordList newKeywords, List<ModifyContentsKeywordsError> errors, List<object> successes)
		{
			// targetTypes is a flag set: Documents, Folders or both must be present, and an empty
			// keyword list is refused before any privilege check.
			if (targetTypes == FolderContentsKeywordsTarget.None)
			{
				throw new ArgumentException("ModifyKeywordsContents must be called with Documents, Folders, or both.");
			}
			if (newKeywords.Count == 0)
			{
				throw new ArgumentException("ModifyKeywordsContents may not be called with a blank keyword list.");
			}
			// Lack of privilege or disabled editing is reported through errors, not by throwing,
			// and nothing is changed.
			if (!User.GetFolderTypePrivileges(Session, FolderPrivilege.ManageKeywords, dataObject.foldertypenum))
			{
				errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderNoPrivilege, this));
				return;
			}
			if (DisableKeywordEditing)
			{
				errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderManagedStatus, this));
				return;
			}
			// All new keywords must share the first keyword's type, because modifyKeywords
			// replaces values of a single type.
			KeywordType keywordType = newKeywords[0].KeywordType;
			if (newKeywords.Count > 1)
			{
				foreach (Keyword keywordCompare in newKeywords)
				{
					if (keywordCompare.KeywordType.ID != keywordType.ID)
					{
						throw new ArgumentException("All keywords passed to ModifyKeywordsContents must be of the same type.");
					}
				}
			}
			// The audit entry is saved before the folder lock is tried, so it is written even when
			// the folder turns out to be locked.
			LogTransactionItem.FolderContentsKeywordsModified modifyEntry =  AuditEntry.NewEntry<LogTransactionItem.FolderContentsKeywordsModified>(Session);
			modifyEntry.Folder = this;
			modifyEntry.TargetTypes = targetTypes;
			modifyEntry.Save();

			DocumentList successfulDocuments = new DocumentList();
			// Documents are collected up front, including those of ViewChildren subfolders, since
			// getDocuments is called without static-only.
			if ((targetTypes & FolderContentsKeywordsTarget.Documents) == FolderContentsKeywordsTarget.Documents)
			{
				using (DocumentResults results = getDocuments(false, null, false))
				{
					successfulDocuments.AddRange(results);
				}
			}
			FolderLockStatus folderLockStatus;
			// A lock already held by this session is accepted. Only a lock obtained here is
			// released afterwards.
			if (TryLock(LockTypes.Keywords, out folderLockStatus) || folderLockStatus.Status == FolderLockStatus.FolderLock.FolderLockSameSession)
			{
				modifyKeywords(newKeywords, this);
				
				if (folderLockStatus.Status == FolderLockStatus.FolderLock.FolderLockObtained)
				{
					TryUnlock(LockTypes.Keywords);
				}
			}
			else
			{
				errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderLocked, this));
				return;
			}
			// Storing saves the folder's changed keywords, reruns AutoName and saves the row.
			StoreFolder();
			successes.Add(this);
			foreach (Document successfulDocument in successfulDocuments)
			{
				using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReadOnlyPriv, DocumentPrivilege.RelatedLinkingOnly))
				{
					// The first page of the latest revision's default rendition decides: read-only
					// HTML forms are skipped. The privilege override lets this check read the
					// document.
					if (successfulDocument.DefaultRenditionOfLatestRevision.Pages[0].ImageType == ImageType.ReadOnlyHTMLForm)
					{
						errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.ReadOnlyDocument, successfulDocument));
						continue;
					}
				}
				// Each failed check records an error and moves to the next document, so one bad
				// document doesn't stop the rest.
				if (!successfulDocument.IsActionAllowed(DocumentLockActions.CheckContents).IsAllowed)
				{
					errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.DocumentLocked, successfulDocument));
					continue;
				}
				if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.EditKeywordsPriv, successfulDocument))
				{
					errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.DocumentNoPrivilege, successfulDocument));
					continue;
				}
				DocumentLockStatus documentLockStatus;
				// As with the folder, a same-session lock is accepted and only a newly obtained
				// lock is released.
				if (successfulDocument.TryLock(Meldanix.LockTypes.Keywords, out documentLockStatus) || documentLockStatus.Status == DocumentLock.DocumentLockSameSession)
				{
					modifyKeywords(newKeywords, successfulDocument);
					successfulDocument.StoreKeywords();
					// The document's keywords are saved, its name regenerated and the document
					// saved, in that order, so the name reflects the new values.
					successfulDocument.AutoName();
					successfulDocument.Save();
					if (documentLockStatus.Status == DocumentLock.DocumentLockObtained)
					{
						successfulDocument.Unlock(Meldanix.LockTypes.Keywords);
					}
					successes.Add(successfulDocument);
				}
				else
				{
					errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.DocumentLocked, successfulDocument));
				}
			}
			if ((targetTypes & FolderContentsKeywordsTarget.Folders) == FolderContentsKeywordsTarget.Folders)
			{
				// Every direct subfolder with ManageKeywords is processed recursively with the
				// same targets, so with Documents|Folders the documents of deeper folders are
				// handled as well. Subfolders without the privilege are reported in errors.
				foreach (Folder subFolder in SubFolders)
				{
					if (User.GetFolderTypePrivileges(Session, FolderPrivilege.ManageKeywords, subFolder.FolderTypeID))
					{
						subFolder.ModifyContentsKeywords(targetTypes, newKeywords, errors, successes);
					}
					else
					{
						errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderNoPrivilege, subFolder));
					}
				}
			}
		}

        /// <summary>
        /// Modifies the contents keywords.
        /// </summary>
        /// <param name="targetTypes">The target types.</param>
        /// <param name="newKeywordRecords">The new keyword records.</param>
        /// <param name="errors">A list of Keywords requests erroring out (can be null if no errors desired)</param>
        /// <param name="successes">A list of Keywords requests succeeding (can be null if no successes desired)</param>
        public void ModifyContentsKeywords(FolderContentsKeywordsTarget targetTypes, KeywordRecordList newKeywordRecords, List<ModifyContentsKeywordsError> errors, List<object> successes)
        {
            // Keyword record counterpart of the overload above: same checks, locking, document
            // filtering and recursion, but existing records of the given record type are replaced
            // by the new records.
            if (targetTypes == FolderContentsKeywordsTarget.None)
            {
                throw new ArgumentException("ModifyKeywordsContents must be called with Documents, Folders, or both.");
            }
            if (newKeywordRecords.Count == 0)
            {
                throw new ArgumentException("ModifyKeywordsContents may not be called with a blank keyword list.");
            }
            if (!User.GetFolderTypePrivileges(Session, FolderPrivilege.ManageKeywords, dataObject.foldertypenum))
            {
                errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderNoPrivilege, this));
                return;
            }
            if (DisableKeywordEditing)
            {
                errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderManagedStatus, this));
                return;
            }
            // All records must share the first record's type ID, since modifyKeywords replaces
            // records of one type.
            long keywordRecordType = newKeywordRecords[0].KeywordRecordTypeID;
            if (newKeywordRecords.Count > 1)
            {
                foreach (KeywordRecord keywordRecord in newKeywordRecords)
                {
                    if (keywordRecord.KeywordRecordTypeID != keywordRecordType)
                    {
                        throw new ArgumentException("All keyword records passed to ModifyKeywordsContents must be of the same type.");
                    }
                }
            }
            
        	var modifyEntry =  AuditEntry.NewEntry<LogTransactionItem.FolderContentsKeywordsModified>(Session);
            modifyEntry.Folder = this;
            modifyEntry.TargetTypes = targetTypes;
            modifyEntry.Save();

            DocumentList successfulDocuments = new DocumentList();
            if ((targetTypes & FolderContentsKeywordsTarget.Documents) == FolderContentsKeywordsTarget.Documents)
            {
                using (DocumentResults results = getDocuments(false, null, false))
                {
                    successfulDocuments.AddRange(results);
                }
            }
            FolderLockStatus folderLockStatus;
            if (TryLock(LockTypes.Keywords, out folderLockStatus) || folderLockStatus.Status == FolderLockStatus.FolderLock.FolderLockSameSession)
            {
                modifyKeywords(newKeywordRecords, this);

                if (folderLockStatus.Status == FolderLockStatus.FolderLock.FolderLockObtained)
                {
                    TryUnlock(LockTypes.Keywords);
                }
            }
            else
            {
                errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderLocked, this));
                return;
            }
            StoreFolder();
            successes.Add(this);
            foreach (Document successfulDocument in successfulDocuments)
            {
                using (Session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReadOnlyPriv, 
                    DocumentPrivilege.RelatedLinkingOnly))
                {
                    if (successfulDocument.DefaultRenditionOfLatestRevision.Pages[0].ImageType == ImageType.ReadOnlyHTMLForm)
                    {
                        errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.ReadOnlyDocument, successfulDocument));
                        continue;
                    }
                }
                if (!successfulDocument.IsActionAllowed(DocumentLockActions.CheckContents).IsAllowed)
                {
                    errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.DocumentLocked, successfulDocument));
                    continue;
                }
                if (!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.EditKeywordsPriv, successfulDocument))
                {
                    errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.DocumentNoPrivilege, successfulDocument));
                    continue;
                }
                DocumentLockStatus documentLockStatus;
                if (successfulDocument.TryLock(Meldanix.LockTypes.Keywords, out documentLockStatus) || documentLockStatus.Status == DocumentLock.DocumentLockSameSession)
                {
                    modifyKeywords(newKeywordRecords, successfulDocument);
                    successfulDocument.StoreKeywords();
                    successfulDocument.AutoName();
                    successfulDocument.Save();
                    if (documentLockStatus.Status == DocumentLock.DocumentLockObtained)
                    {
                        successfulDocument.Unlock(Meldanix.LockTypes.Keywords);
                    }
                    successes.Add(successfulDocument);
                }
                else
                {
                    errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.DocumentLocked, successfulDocument));
                }
            }
            if ((targetTypes & FolderContentsKeywordsTarget.Folders) == FolderContentsKeywordsTarget.Folders)
            {
                foreach (Folder subFolder in SubFolders)
                {
                    if (User.GetFolderTypePrivileges(Session, FolderPrivilege.ManageKeywords, subFolder.FolderTypeID))
                    {
                        subFolder.ModifyContentsKeywords(targetTypes, newKeywordRecords, errors, successes);
                    }
                    else
                    {
                        errors.Add(new ModifyContentsKeywordsError(ModifyContentsKeywordsErrorType.FolderNoPrivilege, subFolder));
                    }
                }
            }
        }

        #endregion

		#region Institutions

		public override void SetInstitutionalValues()
		{
            // Works only when the DocumentTrackingGold license is present, and skips new folders
            // because the update needs the stored ID.
            if (!LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensePresent(ProductType.DocumentTrackingGold))
            {
                return;
            }
            if (IsNew)
            {
                return;
            }

            FolderDataAccess dataAccess = new FolderDataAccess(Session);
            // A document-tracking parent updates its detail rows and a child its status rows with
            // the current institution. Other types change nothing.
            if (FolderType.DocumentTrackingParent)
            {
                dataAccess.UpdateInstitutionForDocTrackDetails(Institution, ID);
            }
            else if (FolderType.DocumentTrackingChild)
            {
                dataAccess.UpdateInstitutionForDocTrackStatus(Institution, ID);
            }
		}

		public HashSet<string> GetTemplateNamesFromPatterns()
		{
            // Each template pattern is expanded for this folder. The HashSet drops patterns that
            // expand to the same name.
            HashSet<string> folderNames = new HashSet<string>();

            List<string> folderTemplatenames = FolderType.GetFolderTemplatePatterns(Session.DataSourceName);
            foreach (string name in folderTemplatenames)
            {
                folderNames.Add(GetCustomAutoName(name));
            }

			return folderNames;
		}

		#endregion

		#region folder accessors

        internal DateTime StartDate => dataObject.startdate;

        internal DateTime EndDate => dataObject.enddate;

		#endregion

		#region Private methods

		private void internalDeleteFolder(bool toplevel)
		{
			// Unsaved folders can't be deleted. Checks run before anything is changed.
			verifyIsNotNew();

			long folderId = ParentFolderID;
			// A parent number of 0 marks a top-level folder, which the message calls a file
			// cabinet. These can't be deleted here.
			if (folderId == 0)
			{
				throw new InvalidOperationException("DeleteFolder is not available for file cabinets.");
			}

			if (IsManaged)
			{
				throw new CannotDeleteManagedFolderException("DeleteFolder is not available for RM-managed folder: " + ID.ToString());
			}

			// Needs DeleteItems on the type and passing retrieval security keywords. Either
			// failure throws NoPrivilegesToDeleteFolderException before any child is touched.
			if (User.GetFolderTypePrivileges(Session, FolderPrivilege.DeleteItems, FolderType.ID))
			{
				if (SecurityManager.GetSecurityManager(Session).CheckRetrievalSecurityKeywordsOnFolder(this, true))
				{
					FolderList folderList = new FolderList();
					// Only direct children are collected. Each child's own internalDeleteFolder
					// collects its children in turn, so the whole subtree is deleted depth-first
					// before this folder is marked.
					GetAllChildFoldersForFolder(folderList, ID, false);
					long idManagedFolderException = 0;
					long idNoPrivilegeToDeleteException = 0;
					long idOtherException = 0;
					// A child's failure is caught and only its ID kept, the last one for each
					// exception kind, so the remaining siblings are still attempted.
					foreach (Folder folder in (folderList))
					{
						try
						{
							folder.internalDeleteFolder(false);
						}
						catch (CannotDeleteManagedFolderException)
						{
							idManagedFolderException = folder.ID;
						}
						catch (NoPrivilegesToDeleteFolderException)
						{
							idNoPrivilegeToDeleteException = folder.ID;
						}
						catch (InvalidOperationException)
						{
							idOtherException = folder.ID;
						}
					}
					// Failures are raised after the loop, in the order managed, privilege, other.
					// Throwing leaves this folder unmarked, and nothing here undoes children that
					// were already deleted.
					if (idManagedFolderException > 0)
					{
						throw new CannotDeleteManagedFolderException("DeleteFolder is not available for RM-managed folder: " + idManagedFolderException.ToString());
					}
					if (idNoPrivilegeToDeleteException > 0)
					{
						throw new NoPrivilegesToDeleteFolderException("Unable to get delete rights for folder: " + idNoPrivilegeToDeleteException.ToString());
					}
					if (idOtherException > 0)
					{
						throw new InvalidOperationException("Unable to delete folder: " + idOtherException.ToString());
					}
				}
				else
				{
					throw new NoPrivilegesToDeleteFolderException("Unable to get delete rights for folder: " + ID.ToString());
				}
			}
			else
			{
				throw new NoPrivilegesToDeleteFolderException("Unable to get delete rights for folder: " + ID.ToString());
			}

			var folderDataAccess = new FolderDataAccess(Session);

			// The row is marked with a deleted status rather than anything being removed here. The
			// top of the delete gets DeletedTop (24) and descendants DeletedSub (16).
			dataObject.status = toplevel ? (long)FolderStatus.DeletedTop : (long)FolderStatus.DeletedSub;
			folderDataAccess.DeleteFolder(this);

			// A trash-can record is written after the row is marked. It keeps the name, type,
			// deleting user and batch for later lookup.
			RegisterDeletion();

			LogTransactionItem.FolderDeleted entry = AuditEntry.NewEntry<LogTransactionItem.FolderDeleted>(Session);
			entry.Folder = this;
			entry.Save();

			// A second audit entry records the removal from the parent, which is read through the
			// security-checked ParentFolder.
			LogTransactionItem.FolderRemovedFolder linkentry = AuditEntry.NewEntry<LogTransactionItem.FolderRemovedFolder>(Session);
			linkentry.Folder = this.ParentFolder;
			linkentry.ChildFolder = this;
			linkentry.Save();

			EventManager.FolderEventProperties eventProperties = new EventManager.FolderEventProperties { Folder = this };

			EventManager.OnFolderEvent(Session, EventManager.FolderEventType.FolderDeleted, eventProperties);

			// Set last, so a delete that threw earlier leaves the instance storable.
			_deleted = true;
		}

		internal bool DoIHaveRightsForFolders(FolderList folders)
		{
			// An empty list needs no rights, so it returns true.
			if (folders.Count == 0)
			{
				return true;
			}
			FolderTypeList folderTypes = FolderType.GetFolderTypes(Session);

			foreach (Folder folder in folders )
			{
				long fldrTypeId = folder.FolderType.ID;
				// Each folder needs DeleteItems on its type, and the type must be visible to the
				// session. The first failure returns false.
				if (!User.GetFolderTypePrivileges(Session, FolderPrivilege.DeleteItems, fldrTypeId) || folderTypes.Find(fldrTypeId) == null)
				{
					return false;
				}
			}

			return true;
		}

        internal long BatchID
        {
            get => dataObject.batchnum;
            set => dataObject.batchnum = value;
        }

        /// <summary>
        /// Write-only. Turning it off stops the first StoreFolder from creating child folders.
        /// </summary>
        internal bool AllowAutoCreateOnFolderCreate { set => _allowAutoCreate = value; }

        /// <summary>
        /// Write-only. Turning it off skips the AddItems privilege check in AddDocument.
        /// </summary>
        internal bool ApplyUserRights { set => _applyUserRights = value; }

        /// <summary>
        /// Appends to the caller's list without clearing it, starting from currentFolder rather
        /// than this folder. With recursive true, each child is added before its own children
        /// (depth-first).
        /// </summary>
        public void GetAllChildFoldersForFolder(FolderList folderList, long currentFolder, bool recursive)
		{
			FolderDataAccess dataAccess = new FolderDataAccess(Session);
			foreach (Folder childFolder in dataAccess.GetFolders(currentFolder))
			{
				folderList.Add(childFolder);
				if (recursive)
				{
					GetAllChildFoldersForFolder(folderList, childFolder.ID, true);
				}
			}
		}

        public long UserID
        {
            get => dataObject.usernum;
            internal set => dataObject.usernum = value;
        }

		private void RegisterDeletion()
		{
			// Snapshots names and IDs at deletion time, so the trash-can record still reads
			// correctly if the user or type is renamed later.
			FolderTrashCan folderTrashCan = new FolderTrashCan();
			folderTrashCan.FolderID = ID;
			folderTrashCan.FolderName = Name;
			User user = Session.User;
			folderTrashCan.UserID = user.ID;
			folderTrashCan.UserName = user.Name;
			folderTrashCan.FolderTypeID = FolderType.ID;
			folderTrashCan.FolderTypeName = FolderType.Name;
			folderTrashCan.DateDeleted = DataSource.GetDataSourceTime(Session.DataSourceName);
			folderTrashCan.BatchID = dataObject.batchnum;

			new FolderDataAccess(Session).Insert(folderTrashCan);
		}


        internal void SetParentFolderByID(long id)
        {
            Folder folder = null;
            // An ID of zero or below makes this folder top-level. A positive ID is loaded with
            // folder query security overridden.
            if (id > 0)
            {
                using (Session.Security.OverrideFolderQuerySecurityChecks())
                {
                    folder = FromID(Session, id);
                }
                // A managed parent is refused with its own message before ParentFolder's setter
                // would refuse it.
                if (folder.IsManaged)
                {
                    throw new InvalidOperationException("You cannot create subfolders for a Records Managed parent folder.");
                }
            }
            // Goes through ParentFolder's setter, so the row's parent number and the cached parent
            // change together.
            ParentFolder = folder;
        }


		#region Keyword helpers

		/// <summary>
		/// Modifies the keywords on the IKeywordContainer to newKeywords. All old keywords are deleted if
		/// there is an equivalent new keyword and blanked if there is not.
		/// </summary>
		/// <param name="newKeywords"></param>
        /// <param name="container"></param>
		private void modifyKeywords(Meldanix.Common.Core.Keywords.KeywordList newKeywords, IKeywordContainer container)
		{
            // The first keyword's type decides everything; callers have already checked that all
            // new keywords share it.
            IKeywordType keywordType = newKeywords[0].KeywordType;

		    IKeywordRecordType keywordRecordType;
            container.KeywordTypeContainer.GetKeywordRecordTypeForKeywordType(keywordType, out keywordRecordType);

		    KeywordRecordType type = keywordRecordType as KeywordRecordType;
			// If the container has no record type for this keyword type, the call silently does
			// nothing.
			if (type == null)
			{
				return; // keyword record type wasn't really found, so return
			}

			switch (type.Type)
			{
				// Flat storage: each existing keyword of the type is reset through
				// TrySetNormalizedString, then every new keyword is added.
				case KeywordStorageType.Flat:
					Meldanix.Common.Core.Keywords.KeywordList kwList = new Meldanix.Common.Core.Keywords.KeywordList();
					// Copied into a separate list first, because AddKeyword changes the container
					// while the loop runs.
					kwList.AddRange(container.GetKeywordsOfType(keywordType).Cast<Keyword>());
					foreach (Keyword keyword in kwList)
					{
						if (keyword.KeywordType.ID == keywordType.ID)
						{
							keyword.TrySetNormalizedString("");
						}
					}
					foreach (Keyword keyword in newKeywords)
					{
						container.AddKeyword(keyword);
					}
					break;

				// BigString storage takes a single value, so only the first new keyword is added.
				case KeywordStorageType.BigString:
					container.AddKeyword(newKeywords[0]);
					break;
				case KeywordStorageType.DBView:
					 {
					     // Snapshot of the existing records, taken first because the loop adds and
					     // removes records on the container.
					     KeywordRecordList krList = new KeywordRecordList();
						krList.AddRange(container.GetKeywordRecordsOfType(type).Cast<KeywordRecord>());
						// With no existing record, one new record is created for each new keyword,
						// blank keywords included.
						if (krList.Count < 1)
						{
							foreach (Keyword keyword in newKeywords)
							{
								KeywordRecord kr = type.CreateKeywordRecord(Session);
								kr.SetKeyword(keyword);
								container.AddKeywordRecord(kr);
							}
						}
						else
						{
							// Each existing record is cloned once for every non-blank new keyword,
							// and then the original is removed. For example, 2 records and 3 new
							// keywords with one blank give 4 clones, and both originals are
							// removed.
							foreach (KeywordRecord kr in krList)
							{
                                foreach (Keyword keyword in newKeywords)
                                {
                                    if (!keyword.IsBlank)
                                    {
                                        KeywordRecord newKwRec = kr.Clone() as KeywordRecord;
                                        newKwRec.SetKeyword(keyword);
                                        container.AddKeywordRecord(newKwRec);
                                    }
                                }
                                container.TryRemoveKeywordRecord(kr);
							}
						}
					}
					break;

				default:
					// Any other storage type throws, after nothing has been changed.
					throw new ArgumentException("Unexpected keyword record type");
			}
		}
        
        /// <summary>
        /// Replaces the keyword records of the same type on the IKeywordContainer with newKeywordRecords.
        /// </summary>
        /// <param name="newKeywordRecords">The new keyword records.</param>
        /// <param name="container">container</param>
        private void modifyKeywords(KeywordRecordList newKeywordRecords, IKeywordContainer container)
        {
            // Every existing record of the first new record's type is removed, then each new
            // record is added with TryAddKeywordRecord.
            long keywordRecordType = newKeywordRecords[0].KeywordRecordTypeID;
            foreach (KeywordRecord oldKeywordRecord in container.KeywordRecords)
            {
                if (oldKeywordRecord.KeywordRecordTypeID == keywordRecordType)
                {
                    container.TryRemoveKeywordRecord(oldKeywordRecord);
                }
            }

            foreach (KeywordRecord keywordRecord in newKeywordRecords)
            {
                container.TryAddKeywordRecord(keywordRecord);
            }
        }
		#endregion
		#endregion

		#region IDataObject Members

		public override void Load(IDataObjectLoader loader)
		{
			// The base load fills the row. Display items are built only when the loader's tag is a
			// non-empty QueryDisplayItemList.
			base.Load(loader);

			QueryDisplayItemList queryDisplayItemList = loader.Tag as QueryDisplayItemList;
			if (queryDisplayItemList != null && queryDisplayItemList.Count > 0)
			{
				List<DocumentDisplayItem> itemList = new List<DocumentDisplayItem>(queryDisplayItemList.Count);
				
				foreach (QueryDisplayItem queryDisplayItem in queryDisplayItemList)
				{
					// Items not marked Display are dropped, so the list can be shorter than the
					// query's list.
					if (queryDisplayItem.Display)
					{
						DocumentDisplayItem displayItem = new DocumentDisplayItem(queryDisplayItem);
						// A ManagedStatus item takes DecoratedNameLocalized as its value; all
						// other items are initialized from the loader.
						if (queryDisplayItem.TokenValue != DisplayItemAttribute.ManagedStatus)
						{
							displayItem.Initialize(Session, loader);
						}
						else
						{
							displayItem.InitializeFromValue(Session, this.DecoratedNameLocalized);
						}

						itemList.Add(displayItem);
					}
				}
				_displayItems = new DocumentDisplayItemList(itemList);
			}
		}

        /// <summary>
        /// Gets Display Items for the Folder
        /// </summary>
        public virtual DocumentDisplayItemList DisplayItems => _displayItems;

        #endregion

		#region Hold Manipulation

		public HoldList GetHolds()
		{
			// Each call queries the data layer again; nothing is cached.
			FolderDataAccess folderData = new FolderDataAccess(Session);
			return folderData.GetHolds(ID);
		}

        ICoreObjectList<IHold> IFolder.GetHolds()
        {
            // Adapts the concrete list to the interface type, passing each hold through unchanged.
            return new CoreObjectListConverter<IHold, Hold>(o => o, GetHolds());
        }

		public long GetHoldsCount(long userID, long holdReasonID)
		{
			FolderDataAccess folderData = new FolderDataAccess(Session);
			return folderData.GetHoldsForUserCount(ID, userID, holdReasonID);
		}

		/// <summary>
		/// The holds are read with this folder's session, while the user ID and reason list come
		/// from the session passed in.
		/// </summary>
		public HoldReasonList GetAvailableHoldReasonsForUser(Session session)
		{
			FolderDataAccess folderData = new FolderDataAccess(Session);
			HoldList holds = folderData.GetHoldsForUser(ID, session.User.ID);
			List<long> holdTypes = new List<long>();

			foreach (Hold hold in holds)
			{
				holdTypes.Add(hold.HoldReasonID);
			}

			// Reasons the user has already used are removed. For example, available {1, 2, 3} with
			// an existing hold on 2 returns {1, 3}.
			HoldReasonList holdReasons = FolderType.GetHoldReasons(session, this);
			foreach (long existingHold in holdTypes)
			{
				HoldReason holdReason = holdReasons.Find(existingHold);
				if (holdReason != null)
				{
					holdReasons.Remove(holdReason);
				}
			}
			return holdReasons;
		}

		public void PlaceHold(long reasonID, string reasonText)
		{
            PlaceHold(reasonID, reasonText, false);
		}

        public void PlaceHold(long reasonID, string reasonText, bool ignoreInstitutions)
        {
            // Checked in order: privilege, managed, static type, then status. Each failure throws
            // before anything is written.
            if (!User.AccessPermissions(Session, ClientPrivilege.PlaceHolds))
            {
                throw new InvalidOperationException("User lacks privilege to place holds.");
            }
            if (!IsManaged)
            {
                throw new InvalidOperationException(string.Format("Cannot place a hold on folder ({0}). Folder is not a managed folder.", ID));
            }
            if (!FolderType.IsContentTypeStatic)
            {
                throw new InvalidOperationException(string.Format("Cannot place a hold on folder ({0}). Folder is not a static folder.", ID));
            }
            // Permanent, Declared and Destroyed folders can't be held. An Open|OnHold folder can
            // take more holds.
            if (FolderManagedStatus == FolderManagedStatus.Permanent || FolderManagedStatus == FolderManagedStatus.Declared || FolderManagedStatus == FolderManagedStatus.Destroyed)
            {
                throw new InvalidOperationException(string.Format("Cannot place a hold on folder ({0}). Managed Status is '{1}'", ID, FolderManagedStatus));
            }

            HoldReason usedHoldReason = null;
            // Normally the reason must be in the type's list for this folder's institution.
            // ignoreInstitutions looks the reason up by ID without that filter.
            if (!ignoreInstitutions)
            {
                usedHoldReason = FolderType.GetHoldReasons(Session, this).Find(reasonID);
            }
            else
            {
                usedHoldReason = FolderType.GetHoldReasonWhileIgnoringInstitutions(Session, reasonID);
            }
            if (usedHoldReason == null)
            {
                throw new InvalidOperationException(string.Format("Cannot place a hold on folder ({0}). Hold Reason ({1}) is not valid for this folder.", ID, reasonID));
            }
            long userId = Session.User.ID;
            // A user can place only one hold per reason. Other users or other reasons may still
            // add holds.
            if (GetHoldsCount(userId, reasonID) > 0)
            {
                throw new HoldReasonAlreadyPlacedByUserException(string.Format("Unable to place hold on folder ({0}) with reason ID ({2}) folder already held by current user ({1}).", ID, userId, reasonID));
            }

            Hold hold = new Hold(Session.DataSourceName);
            // Hold time comes from the data source clock.
            hold.HoldTime = DataSource.GetDataSourceTime(Session.DataSourceName);
            hold.UserID = userId;
            hold.SetFolder(this);
            hold.HoldReasonID = reasonID;
            hold.Description = reasonText;

            FolderDataAccess folderData = new FolderDataAccess(Session.DataSourceName);
            folderData.Save(hold);

            // Only the first hold changes the status. Later holds leave the already-set OnHold
            // flag alone.
            if (!IsOnHold)
            {
                // Deleted documents are unlinked first; removeDeletedStaticDocuments does this
                // only while the status is exactly Open.
                removeDeletedStaticDocuments();
                // The OnHold bit is added to the existing base status and stored through
                // StoreFolder, and the retention status row gets the same bit.
                FolderManagedStatus |= FolderManagedStatus.OnHold;
                StoreFolder();
                var dataAccessService = RecordsDataAccessRegistry.Instance.GetService();
                var recDataAccess = dataAccessService.Create(Session.DataSourceName);
                var retStatus = recDataAccess.GetStatusByFolderID(ID);
                retStatus.CurrentStatus |= FolderManagedStatus.OnHold;
                recDataAccess.UpdateRetentionStatus(retStatus);
            }

            LogRimItem.HoldPlaced entry = AuditEntry.NewEntry<LogRimItem.HoldPlaced>(Session);
            entry.Folder = this;
            entry.SpecificHold = hold;
            entry.SpecificHoldReason = usedHoldReason;
            entry.Save();

            // Document locks are added only when this is the folder's only hold. For example, the
            // first hold gives a count of 1 and adds locks, while a second gives 2 and adds none.
            if (GetHolds().Count == 1)
            {
                var dataAccessService = RecordsDataAccessRegistry.Instance.GetService();
                var service = dataAccessService.Create(Session.DataSourceName);
                service.AddDocumentLocksForFolder(this, Session.User.ID);
            }
        }
	
		public void RemoveHold(long holdReasonId, long holdUserId)
		{
			// The messages below mention placing, but this path removes holds. Checks run in the
			// same order as PlaceHold.
			if (!User.AccessPermissions(Session, ClientPrivilege.RemoveHolds))
			{
				throw new InvalidOperationException("User lacks privilege to remove holds.");
			}

			if (!IsManaged)
			{
				throw new InvalidOperationException(string.Format("Cannot place a hold on folder ({0}). Folder is not a managed folder.", ID));
			}

			if (!FolderType.IsContentTypeStatic)
			{
				throw new InvalidOperationException(string.Format("Cannot place a hold on folder ({0}). Folder is not a static folder.", ID));
			}

			long userId = Session.User.ID;
			// Another user's hold can be targeted only with holdUserId above 0 and the
			// RemoveHoldsPlacedByOtherUsers privilege. Otherwise the current user's own hold is
			// used.
			if (holdUserId > 0 && User.AccessPermissions(Session, ClientPrivilege.RemoveHoldsPlacedByOtherUsers))
			{
				userId = holdUserId;
			}
			Hold foundHold = null;
			HoldList holds = GetHolds();
			// Only the first hold matching user and reason is removed, both from the local list
			// and from the data layer.
			foreach (Hold hold in holds)
			{
				if (hold.UserID == userId && hold.HoldReasonID == holdReasonId )
				{
					foundHold = hold;
					holds.Remove(hold);
					break;
				}
			}

			// When no hold matches, nothing is logged or deleted, but the count check below still
			// runs.
			if (foundHold != null)
			{
				LogRimItem.HoldRemoved entry =  AuditEntry.NewEntry<LogRimItem.HoldRemoved>(Session);
				entry.Folder = this;
				entry.SpecificHold = foundHold;
				entry.SpecificHoldReason = HoldReason.GetHoldReasons(this.Session.DataSourceName).Find(holdReasonId);
				entry.Save();

				FolderDataAccess folderData = new FolderDataAccess(Session);
				folderData.DeleteHold(foundHold);
			}
			
			// With no holds left, the OnHold bit is cleared on the row and in retention status.
			// For example, a folder with one matching hold reaches 0 here, while one with two
			// keeps its flag.
			if (holds.Count == 0)
			{
				FolderManagedStatus = FolderManagedStatus & ~FolderManagedStatus.OnHold;
				StoreFolder();
                var dataAccessService = RecordsDataAccessRegistry.Instance.GetService();
                var recDataAccess = dataAccessService.Create(Session.DataSourceName);
                var retStatus = recDataAccess.GetStatusByFolderID(ID);
                retStatus.CurrentStatus &= ~FolderManagedStatus.OnHold;
                recDataAccess.UpdateRetentionStatus(retStatus);
                // Document locks are dropped only if the remaining base status is exactly Open.
                // Closed or other statuses keep their locks.
                if (FolderManagedStatus == FolderManagedStatus.Open)
                {
                    recDataAccess.DropDocumentLocksForFolder(ID);
                }
			}
		}
		#endregion

		#region Folder Sealing
        /// <summary>
        /// Only a stored value of 1 counts as sealed.
        /// </summary>
        public bool IsSealed => dataObject.@sealed == (long)SealedValues.Sealed;

        public bool PlaceSeal()
        {
            // Seals only sealable types not yet sealed, then stores and audits. The result is true
            // when the folder is sealed afterwards, so sealing twice returns true and a type that
            // isn't sealable returns false.
            if (FolderType.IsSealable && !IsSealed)
            {
                dataObject.@sealed = (long)SealedValues.Sealed;
                StoreFolder();
                var entry = AuditEntry.NewEntry<LogTransactionItem.FolderSealed>(Session);
                entry.Folder = this;
                entry.Save();
                return true;
            }
            else
                return IsSealed;
        }

        public void RemoveSeal()
        {
            // Does nothing without a sealable type and a current seal, so calling it twice is
            // harmless.
            if (FolderType.IsSealable && IsSealed)
            {
                dataObject.@sealed = (long)SealedValues.Unsealed;
                StoreFolder();
                var entry = AuditEntry.NewEntry<LogTransactionItem.FolderUnsealed>(Session);
                entry.Folder = this;
                entry.Save();
            }
        }
		#endregion

		#region ManagedStatus Change

		/// <summary>
		/// Updates the Managed Status (check for one time use only like ApplyRetentionSettings and do not rely on
		/// this method throwing an exception if used improperly)
		/// </summary>
		/// <exception cref="T:System.InvalidOperationException">
		///		Thrown when an attempt is made to update the managed status through this method and:
		///			1) The folder is not managed
		///			2) A hold is active on the folder
		///	</exception>
		/// <param name="newManagedStatus"></param>
        internal void UpdateManagedStatus(FolderManagedStatus newManagedStatus)
		{
			// Checks run before any change. Holds must go through PlaceHold and RemoveHold
			// instead.
			if (!IsManaged)
			{
				throw new InvalidOperationException(string.Format("Cannot update managed status for folder ({0}). Folder is not a managed folder.", ID));
			}
			// The comparison is exact, so only the bare OnHold value is refused here.
			if (newManagedStatus == FolderManagedStatus.OnHold)
			{
				throw new InvalidOperationException(string.Format("Cannot place or remove a hold via UpdateManagedStatus(); call PlaceHold() or RemoveHold() instead.", ID));
			}
			if (IsOnHold)
			{
				throw new InvalidOperationException(string.Format("Cannot update managed status for folder ({0}). A Hold has been placed on the folder.", ID));
			}

			// Setting the current status again returns early, with no document cleanup or lock
			// changes.
			if (newManagedStatus == FolderManagedStatus)
			{
				return;
			}
			
			// Deleted documents are unlinked only while the current status is exactly Open.
			removeDeletedStaticDocuments();

			switch (newManagedStatus)
			{
				case FolderManagedStatus.Open:
				case FolderManagedStatus.Declared:
					// Moving to Open or Declared drops document locks only when the current
					// underlying status is not Open. For a folder that has never been stored, nothing
					// is dropped.
					if ((FolderManagedStatus & ~FolderManagedStatus.OnHold) != FolderManagedStatus.Open && !IsNew)
					{
                        RecordsDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName).DropDocumentLocksForFolder(ID);
                    }
                    break;
				case FolderManagedStatus.Closed:
				case FolderManagedStatus.CutOff:
					// Closed and CutOff add document locks only when leaving exactly Open. Other
					// target statuses, such as Destroyed or Permanent, only change the field.
					if (FolderManagedStatus == FolderManagedStatus.Open)
                    RecordsDataAccessRegistry.Instance.GetService().Create(this.Session.DataSourceName).AddDocumentLocksForFolder(this, Session.User.ID);
                    break;
			}

			// Only the row field changes. This method does not call StoreFolder.
			this.FolderManagedStatus = newManagedStatus;
		}

		private void removeDeletedStaticDocuments()
		{
			// Runs only while the status is exactly Open, so a folder that is already closed or
			// held keeps its links.
			if (FolderManagedStatus == FolderManagedStatus.Open)
			{
				FolderDataAccess folderDataAccess = new FolderDataAccess(Session);
				// Static-only with deleted documents loaded, so only deleted documents linked
				// directly to this folder are unlinked.
				using (DocumentResults results = getDocuments(true, null, true))
				{
					foreach (Document document in results)
					{
						folderDataAccess.RemoveDocument(document.ID, ID);
					}
				}
			}
		}
		#endregion

		#region Post Event

		public FolderPostEventResult PostEvent(long eventTypeId, DateTime eventDate)
		{
            return PostEvent(eventTypeId, eventDate, false);
		}

        public FolderPostEventResult PostEvent(long eventTypeId, DateTime eventDate, bool ignoreInstitutions)
        {
            // A missing privilege throws, but a folder that isn't managed returns FolderNotManaged
            // instead of throwing.
            if (!User.AccessPermissions(Session, ClientPrivilege.PostEvents))
            {
                throw new InvalidOperationException("User lacks privilege to post events.");
            }
            if (!IsManaged)
            {
                return FolderPostEventResult.FolderNotManaged;
            }
            Records.Module mod = new Records.Module(Session);
            // The records module does the posting. ignoreInstitutions is passed through unchanged.
            return mod.PostEventToManagedFolder(this, eventTypeId, eventDate, ignoreInstitutions);
        }
		#endregion

		#region Keyword handling

        private bool internalStoreKeywords()
		{
            bool keywordsChanged = false;
            // When no keyword package has been loaded there is nothing to save, and the method
            // reports no change.
            if (IsKeywordPackageLoaded)
            {
                KeywordValidationProperties validationProps = new KeywordValidationProperties();
                // Both validation options are combined as flags: index date validation, and
                // keeping BigString keywords.
                validationProps.KeywordStorageValidationOptions = KeywordStorageValidationOptions.IndexDateValidation | KeywordStorageValidationOptions.RetainBigStringKeywords;
                keywordsChanged = SaveKeywordPackageChanges(validationProps);
            }

			// Runs even when no keywords changed, so every store also refreshes the name and
			// institutional data.
			AutoName();
			applyInstitutionalData();
			RefreshKeywords();

            // If our keywords have changed, update retention plans as necessary
            if (keywordsChanged && !IsNew
                && FolderType.IsContentTypeRecordsManaged
                && FolderType.GetRIMRetPlanSetNum(this) > 0)
            {
                // New folders never reach this update, because the retention plan is only updated
                // for folders already stored.
                Records.Module recMod = new Records.Module(Session);
                recMod.UpdateRetentionPlanForFolder(this);
            }

            // Reports only whether keyword values changed, not whether the name did.
            return keywordsChanged;
		}
		#endregion

		#region getStartAndEnd helpers
        private void initializeStartAndEndDate(DateTime? date)
        {
            DateTime? filterByStartDate, filterByEndDate;
            filterByStartDate = filterByEndDate = null;

            // Without an explicit date, the range is derived from the current modified date.
            FolderManager.GetFolderDateRange(Session, FolderType, date ?? FolderModifiedDate, out filterByStartDate, 
                out filterByEndDate);

            // A missing bound is stored as BelviZaEmptyTime.Value. The D3, D4 and D5 autoname
            // tokens test for that value.
            dataObject.startdate = filterByStartDate ?? Meldanix.BelviZaEmptyTime.Value;
            dataObject.enddate = filterByEndDate ?? Meldanix.BelviZaEmptyTime.Value;
        }
		#endregion
        
        #region data accessor helpers
        private DocumentResults getDocuments(bool staticOnly, DocumentQuery docQuery, bool loadDeleted)
		{
            DocumentQuery documentQuery;
            bool forceDistinctResults = false;
            if (docQuery == null)
            {
                documentQuery = new DocumentQuery(Session);
            }
            else
            {
                // The caller's query is cloned, so its settings are not changed. Distinct results
                // are forced when the caller's query also covers subfolders.
                documentQuery = (DocumentQuery)docQuery.Clone();
                if (!staticOnly)
                {
                    forceDistinctResults = true;
                }
            }

            if (loadDeleted)
            {
                // Switches the query to deleted documents; removeDeletedStaticDocuments uses this
                // to find links to unlink.
                documentQuery.DocumentStatus = DocumentQuery.DocumentStatusOption.Deleted;
            }

            documentQuery.ConsumeQuery = false;


            //add this folder and determine if we should do the folder recursion
            bool folderOk = documentQuery.AddFolder(this, staticOnly, forceDistinctResults);
	
			//if we care about sub folders go ahead and try to add them
			if (!staticOnly && FolderType.FolderTypeFlags.IsFlagSet(FolderType.TypeFlags.ViewChildren))
			{
				// Only direct subfolders are added, each as static, so their documents are
				// included but those of deeper folders are not.
				foreach (Folder folder in SubFolders)
				{
                    if (documentQuery.AddFolder(folder, true))
                    {
                        folderOk = true;
                    }
                }
            }

            // When no folder could be added, an empty result set is returned without running the
            // query.
            if (folderOk)
            {
                // Set on every executed query, so a document linked to both this folder and a
                // subfolder is requested distinctly.
                documentQuery.ForceDistinctResults = true;
                return documentQuery.Execute();
            }
			return new DocumentResults(Session);
		}

		private bool containsSingleDocumentStatic(Document document)
		{
            // A static count query on this folder and the one document ID. A count above 0 means
            // the document is already linked directly.
            DocumentQuery documentQuery = new DocumentQuery(Session) { ConsumeQuery = false };
			documentQuery.AddFolder(this, true);
			documentQuery.AddID(document.ID);
            return documentQuery.ExecuteCount() > 0;
		}

		#endregion

        #region Modify keywords helpers
        private static void applyKeywordChangesToCollection(KeywordTypeList allowedKeywordTypes, Meldanix.Common.Core.Keywords.KeywordList newKeywords, Meldanix.Common.Core.Keywords.KeywordList targetKeywords)
		{
            // New keywords are grouped by type ID, keeping only types in allowedKeywordTypes.
            // Target keywords are grouped by type ID with no filter.
            Dictionary<long, Meldanix.Common.Core.Keywords.KeywordList> sortedNewKeywords = new Dictionary<long, Meldanix.Common.Core.Keywords.KeywordList>();
            Dictionary<long, Meldanix.Common.Core.Keywords.KeywordList> sortedTargetKeywords = new Dictionary<long, Meldanix.Common.Core.Keywords.KeywordList>();
            // The changes below, blanking and adding, are made inside the writable context of the
            // target list.
            using (targetKeywords.WritableContext())
            {
                foreach (Keyword newKeyword in newKeywords)
                {
                    long newKeywordTypeId = newKeyword.KeywordType.ID;
                    if (allowedKeywordTypes.Find(newKeywordTypeId) != null)
                    {
                        Meldanix.Common.Core.Keywords.KeywordList sublistNewKeywords;
                        if (sortedNewKeywords.TryGetValue(newKeywordTypeId, out sublistNewKeywords))
                        {
                            sublistNewKeywords.Add(newKeyword);
                        }
                        else
                        {
                            sublistNewKeywords = new Meldanix.Common.Core.Keywords.KeywordList();
                            sublistNewKeywords.Add(newKeyword);
                            sortedNewKeywords.Add(newKeywordTypeId, sublistNewKeywords);
                        }
                    }
                }

                foreach (Keyword docKeyword in targetKeywords)
                {
                    long docKeywordTypeId = docKeyword.KeywordType.ID;
                    Meldanix.Common.Core.Keywords.KeywordList sublistDocKeywords;
                    if (sortedTargetKeywords.TryGetValue(docKeywordTypeId, out sublistDocKeywords))
                    {
                        sublistDocKeywords.Add(docKeyword);
                    }
                    else
                    {
                        sublistDocKeywords = new Meldanix.Common.Core.Keywords.KeywordList();
                        sublistDocKeywords.Add(docKeyword);
                        sortedTargetKeywords.Add(docKeywordTypeId, sublistDocKeywords);
                    }
                }

                foreach (KeyValuePair<long, Meldanix.Common.Core.Keywords.KeywordList> pair in sortedTargetKeywords)
                {
                    Meldanix.Common.Core.Keywords.KeywordList sublistNewKeywordType;
                    // A target type with no new keywords is blanked completely. This also covers
                    // types that aren't allowed, because those were never grouped.
                    if (!sortedNewKeywords.TryGetValue(pair.Key, out sublistNewKeywordType))
                    {
                        foreach (Keyword blankKeyword in pair.Value)
                        {
                            blankKeyword.SetBlank();
                        }
                    }
                    else
                    {
                        foreach (Keyword docKeyword in pair.Value)
                        {
                            bool keywordChanged = false;
                            // The search runs backward and removes a matched new keyword, so each
                            // new value pairs with at most one existing value. For example, target
                            // {A, A} with new {A} keeps the first A and blanks the second.
                            for (int i = sublistNewKeywordType.Count - 1; i >= 0; i--)
                            {
                                Keyword newKeyword = sublistNewKeywordType[i];
                                if (newKeyword.Equals(docKeyword))
                                {
                                    keywordChanged = true;
                                    sublistNewKeywordType.Remove(newKeyword);
                                    break;
                                }
                            }
                            if (!keywordChanged)
                            {
                                docKeyword.SetBlank();
                            }
                        }
                        // Clones of the new keywords still unmatched are appended. For example,
                        // target {A, B} with new {B, C} blanks A, keeps B and adds a clone of C.
                        foreach (KeyValuePair<long, Meldanix.Common.Core.Keywords.KeywordList> newPair in sortedNewKeywords)
                        {
                            if (allowedKeywordTypes.Find(newPair.Key) != null)
                            {
                                foreach (Keyword newKeyword in newPair.Value)
                                {
                                    Keyword keywordToSet = newKeyword.Clone() as Keyword;
                                    targetKeywords.Add(keywordToSet);
                                }
                            }
                        }
                    }
                }
            }
		}
        private static long getIndexOfColumnByName(ColumnDefinition[] columns, string name)
		{
            // Zero-based position of the first column whose name matches ordinally
            // (case-sensitive). A missing column throws instead of returning -1.
            long index = 0;
            foreach (ColumnDefinition column in columns)
			{
                if (string.Compare(column.ColumnName, name, StringComparison.Ordinal) == 0)
				{
                    return index;
				}
                index++;
			}
			throw new ArgumentOutOfRangeException("Column not found: " + name);
		}
		private static bool verifyKeywordTypeOnFolderType(FolderType folderType, KeywordType keywordType)
		{
			// True when the folder type lists the keyword type's ID.
			return folderType.KeywordTypes.Find(keywordType.ID) != null;
		}
        #endregion

        private void verifyIsNotNew()
        {
            // Guards methods that need a stored folder, such as AddDocument, RemoveDocument and
            // deletion.
            if (IsNew)
            {
                throw new InvalidOperationException("Invalid object state.  Folder does not exist in database.");
            }
        }
        private void verifyNotManaged()
        {
            // Only Open and None pass. Closed, Open|OnHold and any other value throw for a managed
            // folder, while unmanaged folders always pass.
            if (IsManaged && FolderManagedStatus != FolderManagedStatus.Open
                    && FolderManagedStatus != FolderManagedStatus.None)
            {
                throw new ApplicationException("Operation not allowed for managed folder #(" + ID.ToString() + "). Folder is not open or on hold.");
            }
        }

		#region IFolderXXX accessors
						
        public override long ID
        {
            // The ID is the row's folder number, which stays 0 until the first StoreFolder creates
            // a key.
            get => dataObject.foldernum;
            internal set => dataObject.foldernum = value;
        }

        public override string Name
        {
            get
            {
                // Real-time values are expanded first and decorations stripped afterwards, so the
                // public name shows neither tokens nor decoration marks.
                string name = dataObject.foldername;
                return
                    AutoNameUtility.StripDecorations(
                        AutoNameUtility.ExpandPopulatedRealTimeValues(this, name, AutoNameUtility.RegEx.FolderPopulatedRealTime));
            }
            // The setter ignores its value. The stored name changes only through AutoName.
            internal set { }
        }

        /// <summary>
        /// Keeps decorations and expands real-time values only when the folder type's autoname
        /// contains a real-time date.
        /// </summary>
        private string DecoratedName => checkAndExpandRealTimeDateTokens(dataObject.foldername);

        public string NameLocalized
		{
			get
			{
				// When the type has a localized autoname string, the name is regenerated with the
				// same 150-character cut and trim as AutoName. Otherwise the stored Name is used.
				if (((IAutoNameStringLocalized)FolderType).AutoNameStringLocalized != null)
				{
					string name = AutoNameUtility.Generate(this, AutoNameUtility.RealTimeSymbolOption.ShowSymbol, true, true, true);
					if (name.Length > FOLDERNAME_LENGTH)
					{
						name = name.Substring(0, FOLDERNAME_LENGTH);
						name = name.TrimEnd();
					}
					return name;
				}
				return Name;
			}
		}

		public string DecoratedNameLocalized
		{
			get
			{
				// Same as NameLocalized but with different generation flags, and it falls back to
				// DecoratedName instead of Name.
				if (((IAutoNameStringLocalized)FolderType).AutoNameStringLocalized != null)
				{
					string name = AutoNameUtility.Generate(this, AutoNameUtility.RealTimeSymbolOption.ShowSymbol, false, true, true);
					if (name.Length > FOLDERNAME_LENGTH)
					{
						name = name.Substring(0, FOLDERNAME_LENGTH);
						name = name.TrimEnd();
					}
					return name;
				}
				return DecoratedName;
			}
		}

		#region ILockable accessors

        public long LockKeyID => dataObject.foldernum;

        /// <summary>
        /// Always the keyword lock type, whatever lock type a caller asked for.
        /// </summary>
        public LockType LockType => LockType.AcquireKeywordLock;

        /// <summary>
        /// Local machine time, read fresh on every access, so two reads can differ.
        /// </summary>
        public DateTime LockTime => DateTime.Now;
        #endregion ILockable accessors

        #endregion Folder accessors

        /// <summary>
        /// Gets the KeywordType container.
        /// For folders, its the folder type.
        /// </summary>
        public override IKeywordTypeContainer KeywordTypeContainer => FolderType;

        #region IKeywordContainer Members
        public override DateTime KeywordModifiedDate => FolderModifiedDate;

        /// <summary>
        /// StoreFolder turns this off while a new folder's keywords are saved for the first time,
        /// then turns it back on.
        /// </summary>
        public override bool LogKeywordChanges
        {
            get { return _logKeywordChanges; }
            set { _logKeywordChanges = value; }
        }
        #endregion // IKeywordContainer

        public void OnDataLoaded()
        {
        }

        #region IEquatable<Folder> Members
        public bool Equals(Folder other)
        {
            // Equality is by ID only, so two unsaved folders, both with ID 0, compare equal.
            return ID == other.ID;
        }
        #endregion // IEquatable<Folder> Members

        public override int GetHashCode()
        {
            // The hash follows the ID, which changes on the first StoreFolder. An unsaved folder
            // kept in a hashed collection would be filed under the wrong hash after it is stored.
            return ID.GetHashCode();
        }

        #region IWorkItem members
        
        WorkItemType IWorkItem.WorkItemType => WorkItemType.Folder;

        long IWorkItem.ID => ID;

        long IWorkItem.ClassID => 0;

        bool IWorkItem.UniqueWorkItemIDRequiresClassID => false;

        string IWorkItem.Name => Name;
        string IWorkItem.DecoratedNameLocalized => DecoratedNameLocalized;

        long IWorkItem.ItemTypeID => FolderType.ID;

        /// <summary>
        /// For example, folder 42 named "Invoices" gives "42 'Invoices' (Type Folder)".
        /// </summary>
        string IWorkItem.IdentificationStringLong => string.Format("{0} '{1}' (Type {2})", ID, Name, ((IWorkItem)this).WorkItemType);

        string IWorkItem.IdentificationStringShort => string.Format("{0} (Type {1})", ID, ((IWorkItem)this).WorkItemType);

        DateTime IWorkItem.Date
        {
            get => FolderModifiedDate;
            set => FolderModifiedDate = value;
        }

        DateTime IWorkItem.InitialDate => FolderCreateDate;

        long IWorkItem.Institution => Institution;

        long IWorkItem.UserID => UserID;

        /// <summary>
        /// Folders marked DeletedTop (24) or DeletedSub (16) count as inactive, and so as
        /// unavailable.
        /// </summary>
        bool IWorkItem.IsActive => dataObject.status == (long)FolderStatus.Active;

        bool IWorkItem.IsAvailable => ((IWorkItem)this).IsActive;

        /// <summary>
        /// Unlike DisableKeywordEditing, this ignores user privileges and is not cached; only a
        /// managed folder that is not exactly Open is read-only.
        /// </summary>
        bool IWorkItemWithKeywords.IsKeywordsReadOnly 
            => IsManaged 
            && FolderManagedStatus != FolderManagedStatus.Open;

        IEnumerable<IWorkItemDisplayItem> IWorkItem.DisplayItems => DisplayItems;

        void IWorkItem.Refresh() => RefreshKeywords();

        bool IWorkItem.RefreshName() => AutoName();

	    void IWorkItem.RefreshMetadata() => RefreshKeywords();

	    object IWorkItem.GetMetadataValue(string valueName) => GetMetadataValue(valueName);

	    /// <summary>
	    /// All parameters are ignored, and storing always goes through StoreFolder.
	    /// </summary>
	    void IWorkItem.Store(ISession session, long flags, long options, bool storeMetadata, bool newItem) =>
	        StoreFolder();

	    bool IWorkItem.StoreMetadata(StoreMetadataValidationOptions validationOptions) => StoreKeywords();

        /// <summary>
        /// Only checks that the folder type is visible to the given session. Security keywords are
        /// not checked here.
        /// </summary>
        bool IWorkItem.AccessPermitted(ISession session) => FolderType.GetFolderTypes((Session)session).Find(FolderTypeID) != null;

        bool IWorkItem.RuntimeSecurityCheck(ISession sessionIn, bool forcecheck)
        {
            Session session = (Session) sessionIn;
            bool hasSecurityKeywordsOnFolder = false;
            // forcecheck skips the type-level test and always goes on to the folder's security
            // keyword check.
            if (forcecheck)
            {
                hasSecurityKeywordsOnFolder = true;
            }
            else
            {
                hasSecurityKeywordsOnFolder = SecurityManager.GetSecurityManager(session).PerformRuntimeCheckForContainer(FolderType.KeywordTypes);
            }

            // A folder type without security keywords needs no per-folder check.
            if (!hasSecurityKeywordsOnFolder)
                return true;
            return SecurityManager.GetSecurityManager(session).CheckRetrievalSecurityKeywordsOnFolder(this, forcecheck);
        }

        ICoreObjectList<Meldanix.Keywords.IKeywordType> IWorkItemWithKeywords.KeywordTypes => FolderType.KeywordTypes;

        ICoreObjectList<IKeywordRecordType> IWorkItemWithKeywords.KeywordRecordTypes => FolderType.KeywordRecordTypes;

        IKeywordTypeContainer IWorkItemWithKeywords.KeywordTypeContainer => KeywordTypeContainer;

        ICoreObjectList<Meldanix.Keywords.IKeyword> IWorkItemWithKeywords.Keywords => KeywordRecords.Keywords;

        ICoreObjectList<IKeywordRecord> IWorkItemWithKeywords.KeywordRecords => KeywordRecords;

        void IWorkItemWithKeywords.AddKeyword(Meldanix.Keywords.IKeyword keyword) => AddKeyword(keyword);

        bool IWorkItemWithKeywords.TryAddKeyword(Meldanix.Keywords.IKeyword keyword) => TryAddKeyword(keyword);

        bool IWorkItemWithKeywords.TryAddKeyword(Meldanix.Keywords.IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions) => TryAddKeyword(keyword, options, failureOptions);

        void IWorkItemWithKeywords.AddKeywordRecord(IKeywordRecord keywordRecord) => AddKeywordRecord(keywordRecord);

        bool IWorkItemWithKeywords.TryAddKeywordRecord(IKeywordRecord keywordRecord) => TryAddKeywordRecord(keywordRecord);

        void IWorkItemWithKeywords.AddKeywordRecord(IKeywordRecord keywordRecord, KeywordCopyOptions options) => AddKeywordRecord(keywordRecord, options);

        bool IWorkItemWithKeywords.TryGetFirstKeyword(Meldanix.Keywords.IKeywordType keywordType, out Meldanix.Keywords.IKeyword keyword)
        {
            Keyword kw;
            if (TryGetFirstKeyword(keywordType, out kw))
            {
                keyword = kw;
                return true;
            }

            keyword = null;
            return false;
        }

        IEnumerable<Meldanix.Keywords.IKeyword> IWorkItemWithKeywords.GetKeywordsOfType(Meldanix.Keywords.IKeywordType requestedKeywordType) => GetKeywordsOfType(requestedKeywordType);

        IEnumerable<Meldanix.Keywords.IKeyword> IWorkItemWithKeywords.GetKeywordsOfType(IEnumerable<Meldanix.Keywords.IKeywordType> requestedKeywordTypes) => GetKeywordsOfType(requestedKeywordTypes);

        bool IWorkItemWithKeywords.TryRemoveKeywordRecord(IKeywordRecord keywordRecord) => TryRemoveKeywordRecord(keywordRecord);

        bool IWorkItem.IsEquivalentItemTypeID(long itemTypeID) => ((IWorkItem)this).ItemTypeID == itemTypeID;
        
        bool IEquatable<IWorkItem>.Equals(IWorkItem other)
        {
            // Only folder work items can be equal, and then only by ID.
            if (other.WorkItemType.Equals(WorkItemType.Folder))
            {
                return ID.Equals(other.ID);
            }
            return false;
        }

		#endregion IWorkItem members


		#region Institution members

        public override long Institution
        {
            get
            {
                Keyword keyword;
                // When institutions are enabled and the folder has an institution keyword, its
                // value replaces the cached field. Otherwise the last cached or set value is
                // returned, so reading the property can change the field.
                if ( SystemProperties.GetSystemProperties(Session.DataSourceName).InstitutionLevel > InstitutionLevel.No_Institutions 
                    && TryGetFirstKeyword(KeywordType.GetSystemKeywordType(Session.DataSourceName, SystemKeywordTypes.FT_InstitutionKeyword), out keyword))
                {
                    _institution = keyword.GetValue<long>();
                }

                return _institution;
            }
            protected set => _institution = value;
        }
        private long _institution;

        #endregion

		#region Lock Methods

		public bool IsLocked(LockTypes locktype)
		{
			LockManager lockManager = new LockManager(Session);
			LockableItem itemToLock = new LockableItem(Session, this);

			LockableItem outLockableItem;

			// Asks whether the whole-folder item is locked. The out item is discarded, and
			// locktype is not consulted.
			return lockManager.IsLocked(itemToLock, out outLockableItem);
		}

		public static bool TryForceUnlock(Session session, long id, LockTypes lockType)
		{
			FolderDataAccess dataAccess = new FolderDataAccess(session);
			// The folder is read straight from the data layer, without FromID's security checks. A
			// missing ID is logged as an error and returns false.
			Folder folder = dataAccess.GetFolderByID(id);

			if (folder == null)
			{
				ErrorViewerWriter.Write(0, string.Format("Invalid FolderID provided. FolderID: {0}", id), Microsoft.Extensions.Logging.LogLevel.Error);
				return false;
			}

			LockableItem lockable = new LockableItem(session, folder);

			// The force unlock goes through a LockManager built on a LockContext, not the session
			// overload TryLock uses.
			LockManager lockManager = new LockManager(new LockContext(session));
		    return lockManager.TryForceUnlock(lockable, id);
		}
		#endregion

		#region INewCallback overrides

		public override Meldanix.Common.Core.Keywords.IKeywordPackageCallback CreateNewCallbackInstance()
		{
            return new FolderKeywordPackageCallback(this);
        }

		#endregion

        /// <summary>
        /// Reads the stored status code. Deleted folders report DeletedTop or DeletedSub.
        /// </summary>
        public FolderStatus Status => (FolderStatus) dataObject.status;

        #region Implements IAutoNameable

        /// <summary>
        /// Returns an AutoName symbol value corresponding to 
        /// the specified symbol member.
        /// </summary>
        /// <param name="options">The <see cref="AutoNameUtility.AutoNameSymbolExpansionOptions"/>
        /// symbol to return a value for.</param>
        /// <returns></returns>
        string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
        {
            string val;
            // The switch uses the regex group named "token". Unknown tokens return null.
            switch (options.Match.Groups["token"].Value)
            {
                case "C": // Folder Creator.
                    // C looks up the folder's creator in the cached user info, and gives null when
                    // the user is not found.
                    UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(dataObject.usernum);
                    if (user != null)
                    {
                        val = user.DisplayName;
                    }
                    else
                    {
                        val = null;
                    }
                    break;
                case "D1": // Folder created date (mmddyy).
                    val = DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, FolderCreateDate, DateTimeFormat.mmddyy);
                    break;
                case "I1": // Folder created date (ddmmmyy).
                    val = DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, FolderCreateDate, DateTimeFormat.ddmmmyy);
                    break;
                case "D2": // Folder modified date.
                    val = DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, FolderModifiedDate, DateTimeFormat.mmddyy);
                    break;
                case "I2": // Folder modified date.
                    val = DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, FolderModifiedDate, DateTimeFormat.ddmmmyy);
                    break;
                case "D3": // Folder date range start date, if it exists.
                    // D3 and D4 give an empty string when the bound equals BelviZaEmptyTime.Value,
                    // the value stored when no range exists.
                    if (dataObject.startdate != Meldanix.BelviZaEmptyTime.Value)
                    {
                        val = DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, StartDate, DateTimeFormat.mmddyy);
                    }
                    else
                    {
                        val = String.Empty;
                    }
                    break;
                case "D4": // Folder date range end date, if it exists.
                    if (dataObject.enddate != Meldanix.BelviZaEmptyTime.Value)
                    {
                        val = DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, EndDate, DateTimeFormat.mmddyy);
                    }
                    else
                    {
                        val = String.Empty;
                    }
                    break;
                case "D5": // Date range string as per FilterBy options.
                    // D5 falls back to the creation date when the start date is unset.
                    val = FolderType.DateRangeString((dataObject.startdate == Meldanix.BelviZaEmptyTime.Value) ? FolderCreateDate : dataObject.startdate, FolderType.FilterByDateFlags);
                    break;
                case "<D1": // Real-time folder created date.
                    // Real-time tokens defer to HandleRealTimeDates with the caller's
                    // RealTimeOption.
                    val = AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, FolderCreateDate);
                    break;
                case "<D2":
                    val = AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, FolderModifiedDate);
                    break;
                case "<D3": // Real-time folder date range start date.
                    val = AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, StartDate);
                    break;
                case "<D4": // Real-time folder date range end date.
                    val = AutoNameUtility.HandleRealTimeDates(options.RealTimeOption, EndDate);
                    break;
                case "#": // Folder ID.
                    val = ID.ToString();
                    break;
                case "%K": // Value of standard keyword.
                    val = AutoNameUtility.ExpandStandardKeyword(options.Match, this, Session);
                    break;
                case "<K": // Portion of keyword based on substring attributes.
                    val = AutoNameUtility.HandleRealTimeKeywords(options.RealTimeOption, Session, options.Match, this);
                    break;
                case "N": // Folder type name.
                    if (options.Localize)
                    {
                        val = FolderType.NameLocalized;
                    }
                    else
                    {
                        val = FolderType.Name;
                    }
                    break;
                case "BN": // Batch number.
                    val = BatchID.ToString();
                    break;
                case "R": // Real name if it exists, user name if it doesn't.
                    // R and U use the current session user, not the folder's creator, so they can
                    // differ from C.
                    if (!String.IsNullOrEmpty(Session.User.RealName))
                    {
                        val = Session.User.RealName;
                    }
                    else
                    {
                        val = Session.User.Name;
                    }
                    break;
                case "U": // User name.
                    val = Session.User.Name;
                    break;
                case "%": // Displays percent sign
                    val = "%";
                    break;
                default:
                    val = null;
                    break;
            }
            return val;

        }

        string IAutoNameable.AutoNameString => FolderType.AutoNameString;

        string IAutoNameable.AutoNameStringLocalized => ((IAutoNameStringLocalized)FolderType).AutoNameStringLocalized;

        Regex IAutoNameable.AutoNameRegex => AutoNameUtility.RegEx.FolderAutoName;

        #endregion
	}
}
