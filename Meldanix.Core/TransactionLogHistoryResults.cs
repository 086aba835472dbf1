/*
 * Filters transaction-log history entries one at a time, keeping only those the session's user may
 * view. allowInsert uses the static approved-action and category tables to classify each entry as
 * document or folder history, which also sets the entry's historyType. It then checks the matching
 * type's history-view privilege and caches each verdict per item number. Accepted entries get
 * their DisplayName filled in from cached user info. The search criteria and a Session must be set
 * before any entries are checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Types;
using Meldanix.Data.Legacy;
using Meldanix.Core.Data;
using Meldanix.Common;

namespace Meldanix.Core
{
    /// <summary>
    /// A class to wrap the table results from a TransactionLogHistorySearch.Execute call.
	/// The class will do the filtering necessary for the Transaction Log History Dialog.
    /// </summary>
    public class TransactionLogHistoryResults : DataObjectResults<TransactionLogHistoryEntry>, ICoreSessionState
    {
        /// <summary>
        /// Defaults to zero (Uninitialized), so the Document and Folder flags are clear and no
        /// entry can gain rights until the internal SearchCriteria setter supplies the search
        /// detail's flags.
        /// </summary>
        private TransactionLogHistorySearchDetail.DetailCriteria _searchCriteria = default(TransactionLogHistorySearchDetail.DetailCriteria);
        /// <summary>
        /// Every privilege lookup and the PS880 check read this field; with the parameterless
        /// constructor it stays null until Session or SessionObject is set.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Caches the privilege verdict per item number for the life of this object, so repeated
        /// entries for one document cost a single Document.FromID and a single privilege lookup; an
        /// item number that resolves to no document is cached as false.
        /// </summary>
        private Dictionary<long, bool> _documentIDToRights = new Dictionary<long, bool>();
        /// <summary>
        /// Same caching as the document map, keyed by folder item numbers.
        /// </summary>
        private Dictionary<long, bool> _folderIDToRights = new Dictionary<long, bool>();
        
        public TransactionLogHistoryResults() { }
        public TransactionLogHistoryResults(Session session) { this._session = session; }
        
        internal TransactionLogHistorySearchDetail.DetailCriteria SearchCriteria 
        { 
            set { this._searchCriteria = value; }
        }

		/// <summary>
		/// Returns whether the user may view history for the entry's document. Under PS880
		/// compliance, the user's own Logout and UnderPS880Compliance entries pass with no
		/// privilege check and no caching. Otherwise the verdict comes from the cache or from
		/// DT_HISTORY_VIEW on the document's type.
		/// </summary>
		private bool validateDocumentHistory(TransactionLogHistoryEntry obj)
        {
            bool hasRights = false;

            // ps-0000880 compliance
            if (SystemProperties.GetSystemProperties(_session.DataSourceName).IsPS880Compliance)
            {
                // any logged in user must be able to see his own login and logout entries
                if (obj.UserID == _session.User.ID)
                {
                    // Example: with compliance on, an entry carrying the current user's ID and the
                    // Logout action returns true here even if that user lacks history-view rights
                    // on the item.
                    if ((obj.Action == (long)TransactionLogHistoryEntry.LegacyAction.Logout) 
                        || (obj.Action == (long)TransactionLogHistoryEntry.LegacyAction.UnderPS880Compliance))
                    {
                        return true;
                    }
                }
            }

            // On a hit, TryGetValue writes the cached verdict into hasRights; on a miss it resets
            // hasRights to false, which is the value the missing-document branch returns.
            if (!_documentIDToRights.TryGetValue(obj.ItemNum, out hasRights))
            {
                Document doc = Document.FromID(this._session, obj.ItemNum);
                if(doc != null)
                {
                    hasRights = User.GetDocumentTypePrivileges(this._session,
                        DocumentPrivilege.DT_HISTORY_VIEW, doc.DocumentType.ID);
                    _documentIDToRights.Add(doc.ID, hasRights);
                }
                else
                {
                    _documentIDToRights.Add(obj.ItemNum, false);
                }
            }

            return hasRights;
        }

		/// <summary>
		/// Folder counterpart of validateDocumentHistory: it checks FT_HISTORY_VIEW on the folder's
		/// type, caches the verdict per item, and yields false for an item number with no folder.
		/// It has no PS880 exemption.
		/// </summary>
		private bool validateFolderHistory(TransactionLogHistoryEntry obj)
        {
            bool hasRights = false;

            if (!_folderIDToRights.TryGetValue(obj.ItemNum, out hasRights))
            {
                Folder fold = Folder.FromID(this._session, obj.ItemNum);
                if (fold != null)
                {
                    long folderId = fold.FolderType.ID;

                    hasRights = User.GetFolderTypePrivileges(this._session,
                        Meldanix.Foldering.FolderPrivilege.FT_HISTORY_VIEW, folderId);
                    _folderIDToRights.Add(fold.ID, hasRights);
                }
                else
                {
                    _folderIDToRights.Add(obj.ItemNum, false);
                }
            }
            return hasRights;
        }

        /// <summary>
        /// Accepts an entry only if it falls into a kind the criteria allow and the user holds
        /// history-view rights for it. Because of the else-if, the folder test runs only when the
        /// document test fails. So an entry matching both, such as a UnityScript-category entry in
        /// a user search with both flags set, is checked and typed as a document. historyType is
        /// set even on entries that end up rejected.
        /// </summary>
        protected override bool allowInsert(TransactionLogHistoryEntry obj)
        {
            bool isDocumentHistory = FlagUtility.IsFlagSet(_searchCriteria, TransactionLogHistorySearchDetail.DetailCriteria.Document);
            bool isFolderHistory = FlagUtility.IsFlagSet(_searchCriteria, TransactionLogHistorySearchDetail.DetailCriteria.Folder);

            bool hasDocRights = false;
            bool hasFolderRights = false;

            //can't have both document and folder rights by including id check
            if (isDocumentHistory && checkItemRefersToDocument(obj))
            {
                hasDocRights = validateDocumentHistory(obj);
            }
            else if (isFolderHistory && checkItemRefersToFolder(obj))
            {
                hasFolderRights = validateFolderHistory(obj);
            }
            // An entry classified as neither kind, or whose privilege check fails, is rejected
            // before any user lookup.
            if (!hasFolderRights && !hasDocRights)
            {
                return false;
            }

            // Names are resolved through the cached user info of the entry's own data source; an
            // unknown user ID leaves the name empty rather than null.
            UserInfo user = CachedUserInfoProvider.GetCachedUserInfo(obj.DataSourceName).Find(obj.UserID);
            if (user != null)
            {
                obj.DisplayName = user.DisplayName;
            }
            else
            {
                obj.DisplayName = string.Empty;
            }

            return true;
        }

		/// <summary>
		/// Matches document history and sets historyType to Document on a match. Any Action from
		/// 1024 to 2302 inclusive matches on range alone. Otherwise the entry matches if its
		/// ActionNum, cast to a category, or its Action is in the document lists. Example: Action
		/// 1500 matches whatever its category; Action 5000 can match only through the lists.
		/// </summary>
		private bool checkItemRefersToDocument(TransactionLogHistoryEntry historyItem)
		{
			long action = historyItem.Action;
			long category = historyItem.ActionNum;		//ActionNum represents a category in the dialog

			if (action >= 1024 && action <= 2302)
			{
				historyItem.historyType = TransactionLogHistoryEntry.HistoryType.Document;
				return true;
			}
			else if (listDocumentCategories.Contains((TransactionLogHistoryEntry.TransactionActionCategory)category)
				|| listLegacyDocumentActions.Contains((TransactionLogHistoryEntry.LegacyAction)action))
			{
				historyItem.historyType = TransactionLogHistoryEntry.HistoryType.Document;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Matches folder history the same way but with no numeric range: only the folder category
		/// and legacy folder action lists decide, and historyType becomes Folder only on a match.
		/// </summary>
		private bool checkItemRefersToFolder(TransactionLogHistoryEntry historyItem)
		{
			long action = historyItem.Action;
			long category = historyItem.ActionNum;		//ActionNum represents a category in the dialog

			if (listFolderCategories.Contains((TransactionLogHistoryEntry.TransactionActionCategory)category)
				|| listLegacyFolderActions.Contains((TransactionLogHistoryEntry.LegacyFolderAction)action))
			{
				historyItem.historyType = TransactionLogHistoryEntry.HistoryType.Folder;
				return true;
			}
			return false;
		}

        /// <summary>
        /// Untyped access to the session; because of the as cast, a value that is not a Session
        /// sets the session to null.
        /// </summary>
        public object SessionObject
        { 
            get{ return _session;} 
            set{ _session = value as Session;}
        }

		public Session Session
		{
			get { return _session; }
			set { _session = value; }
		}

		#region Filters
		/// <summary>
		/// Legacy document actions accepted by checkItemRefersToDocument in addition to its numeric
		/// action range.
		/// </summary>
		private static TransactionLogHistoryEntry.LegacyAction[] approvedLegacyDocumentActions = new TransactionLogHistoryEntry.LegacyAction[]
        {  	
			//Legacy actions that are not yet implemented as transactions
			TransactionLogHistoryEntry.LegacyAction.Created,
			TransactionLogHistoryEntry.LegacyAction.NoteCreated,
			TransactionLogHistoryEntry.LegacyAction.RevisionCreated,
			TransactionLogHistoryEntry.LegacyAction.RenditionCreated,
			TransactionLogHistoryEntry.LegacyAction.RedactionCreated,
			TransactionLogHistoryEntry.LegacyAction.CreatedFromExistingPage,
			TransactionLogHistoryEntry.LegacyAction.Viewed,
			TransactionLogHistoryEntry.LegacyAction.NoteViewed,
			TransactionLogHistoryEntry.LegacyAction.KeywordsViewed,
			TransactionLogHistoryEntry.LegacyAction.Deleted,
			TransactionLogHistoryEntry.LegacyAction.NoteDeleted,
            TransactionLogHistoryEntry.LegacyAction.RevisionDeleted,
            TransactionLogHistoryEntry.LegacyAction.UnindexedDocDeleted,
            TransactionLogHistoryEntry.LegacyAction.NoteModified,
            TransactionLogHistoryEntry.LegacyAction.Print,
            TransactionLogHistoryEntry.LegacyAction.Mail,
            TransactionLogHistoryEntry.LegacyAction.Export,
            TransactionLogHistoryEntry.LegacyAction.ChangedDocumentPassword,
            TransactionLogHistoryEntry.LegacyAction.KeywordModified,
            TransactionLogHistoryEntry.LegacyAction.DropPageInto,
            TransactionLogHistoryEntry.LegacyAction.DragPageFrom,
            TransactionLogHistoryEntry.LegacyAction.KeywordDeleted,
            TransactionLogHistoryEntry.LegacyAction.KeywordAdded,
            TransactionLogHistoryEntry.LegacyAction.Reindex,
            TransactionLogHistoryEntry.LegacyAction.FullTextDocument,
            TransactionLogHistoryEntry.LegacyAction.RotationSaved,
            TransactionLogHistoryEntry.LegacyAction.DocumentDateChanged,
            TransactionLogHistoryEntry.LegacyAction.CheckOutDocument,
            TransactionLogHistoryEntry.LegacyAction.CheckInDocument,
            TransactionLogHistoryEntry.LegacyAction.UndoCheckOutDocument,

            TransactionLogHistoryEntry.LegacyAction.AddElectronicSig,
            TransactionLogHistoryEntry.LegacyAction.DeleteElectronicSig,
            TransactionLogHistoryEntry.LegacyAction.CreateRedactionImage,

            TransactionLogHistoryEntry.LegacyAction.PagesCopiedNew,
            TransactionLogHistoryEntry.LegacyAction.VerityFullTextDocument,
            TransactionLogHistoryEntry.LegacyAction.VerifyRemoveDocument,
            TransactionLogHistoryEntry.LegacyAction.AddPageToDocument,
            
            TransactionLogHistoryEntry.LegacyAction.PrintSubCheck,

            // Document Retention action
            TransactionLogHistoryEntry.LegacyAction.HistoryReportCreated,
            TransactionLogHistoryEntry.LegacyAction.TransactionReportCreated,
            TransactionLogHistoryEntry.LegacyAction.RemovedFromRetention,
            TransactionLogHistoryEntry.LegacyAction.AddedToRetention,

            //Send to action
            TransactionLogHistoryEntry.LegacyAction.AddedAsRefToBriefcase,
            TransactionLogHistoryEntry.LegacyAction.AddDocToWorkspace,
            TransactionLogHistoryEntry.LegacyAction.RemovedFromWorkspace,
            TransactionLogHistoryEntry.LegacyAction.PostedToDocument
        };

		/// <summary>
		/// Categories matched against an entry's ActionNum; UnityScript is also a folder category,
		/// so the document-first order in allowInsert decides which test claims it.
		/// </summary>
		private static TransactionLogHistoryEntry.TransactionActionCategory[] approvedDocumentCategories =
			new TransactionLogHistoryEntry.TransactionActionCategory[]
		{
			TransactionLogHistoryEntry.TransactionActionCategory.DocSys,
            TransactionLogHistoryEntry.TransactionActionCategory.NoteSys,
			TransactionLogHistoryEntry.TransactionActionCategory.DocMod,
			TransactionLogHistoryEntry.TransactionActionCategory.DocKeyword,
			TransactionLogHistoryEntry.TransactionActionCategory.DocProcess,
			TransactionLogHistoryEntry.TransactionActionCategory.Check21,
			TransactionLogHistoryEntry.TransactionActionCategory.PhysRecMgmt,
			TransactionLogHistoryEntry.TransactionActionCategory.VolumeTracking,
            TransactionLogHistoryEntry.TransactionActionCategory.UnityScript
		};

		private static TransactionLogHistoryEntry.LegacyFolderAction[] approvedLegacyFolderActions = new TransactionLogHistoryEntry.LegacyFolderAction[]
		{
			TransactionLogHistoryEntry.LegacyFolderAction.Created,
			TransactionLogHistoryEntry.LegacyFolderAction.Viewed,
			TransactionLogHistoryEntry.LegacyFolderAction.KeywordsViewed,
			TransactionLogHistoryEntry.LegacyFolderAction.Deleted
		};

		private static TransactionLogHistoryEntry.TransactionActionCategory[] approvedFolderCategories =
			new TransactionLogHistoryEntry.TransactionActionCategory[]
		{
			TransactionLogHistoryEntry.TransactionActionCategory.FolderSys,
            TransactionLogHistoryEntry.TransactionActionCategory.UnityScript
		};

		/// <summary>
		/// Static initializers run in textual order, so these lists must stay below the arrays they
		/// copy. If moved above them, each would be built from a null array and the type
		/// initializer would throw.
		/// </summary>
		private static List<TransactionLogHistoryEntry.LegacyAction> listLegacyDocumentActions 
			= new List<TransactionLogHistoryEntry.LegacyAction>(approvedLegacyDocumentActions);
		private static List<TransactionLogHistoryEntry.TransactionActionCategory> listDocumentCategories
			= new List<TransactionLogHistoryEntry.TransactionActionCategory>(approvedDocumentCategories);

		private static List<TransactionLogHistoryEntry.LegacyFolderAction> listLegacyFolderActions
            = new List<TransactionLogHistoryEntry.LegacyFolderAction>(approvedLegacyFolderActions);
        private static List<TransactionLogHistoryEntry.TransactionActionCategory> listFolderCategories
			= new List<TransactionLogHistoryEntry.TransactionActionCategory>(approvedFolderCategories);

        #endregion
    }
}
