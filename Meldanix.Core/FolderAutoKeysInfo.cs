namespace Meldanix.Core
{
	using System.Collections.Generic;

	using Meldanix.Common;
	using Meldanix.Core.Data;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using FenteLor;
	using Guard = Meldanix.Common.Guard;

	/// <summary>
	/// One folder type's auto-foldering rule for a document type: the keyword types that must
	/// match, plus the folder type flags and the workflow-only flag taken from the first autokeys
	/// row seen.
	/// </summary>
	internal class ArchFolder
	{
		internal HashSet<long> KeywordTypeIDs = new HashSet<long>();
		internal long FolderTypeID;
		internal FolderType.TypeFlags FolderTypeFlags;
        internal bool ExplicitWorkflowRequestOnly;
	}

	/// <summary>
	/// One document type and the folder types it can be filed into, keyed by folder type ID.
	/// </summary>
	internal class ArchItem
	{
		internal long DocumentTypeID;
		internal Dictionary<long, ArchFolder> FolderTypes = new Dictionary<long, ArchFolder>();

        //If true, then this will only be used for archiving process requests
        internal bool ExplicitWorkflowRequestOnly;
	}

    /// <summary>
    /// A folder type with its parent and the keyword types used to match against that parent.
    /// </summary>
    internal class ArchParentItem
    {
        internal long FolderTypeID;
        internal long ParentFolderTypeID;
        internal List<long> MatchingKeywordTypeIDs;
    }

	/// <summary>
	/// Cached per data source. Holds the autokeys rows sorted into three maps (auto-foldering, Add,
	/// Replace) and the parent folder type map.
	/// </summary>
	internal class FolderAutoKeysInfo
	{
        /// <summary>
        /// Bit values that the autokeys flags column is tested against. One row can set several of
        /// them, so one row can land in several maps.
        /// </summary>
        [System.Flags]
        private enum AutokeysFlags : long
        {
            None = 0,
            /// <summary>
            /// The key value contained in this record cannot be null
            /// </summary>
            NotBlank = 1,

            /// <summary>
            /// The folder identified by this record is not eligible to be 
            /// used in an auto foldering scenario
            /// </summary>
            NoAutoFolder = 2,

            /// <summary>
            /// The keyword value is only considered if replace entry is set for the given doc type and folder type
            /// </summary>
            Replace = 4,

            /// <summary>
            /// The keyword value is only considered if add keyword entry is set for the given doc type and parent folder type
            /// </summary>
            Add = 8,

            /// <summary>
            /// This keyword is in a document type that should only be indexed via workflow requests
            /// </summary>
            WorkflowOnlyDocumentType = 16,
        }

		#region Fields
		private string _dataSourceName;
		private Dictionary<long, ArchItem> _autoFolderingDocumentTypesMap;
		private Dictionary<long, ArchItem> _autoAddDocumentTypesMap;
		private Dictionary<long, ArchItem> _autoReplaceDocumentTypesMap;
        private Dictionary<long, ArchParentItem> _autoFolderingParentFolderTypes;

        private static DatasourceLoader<FolderAutoKeysInfo> folderAutoKeyInfoLoader =
			new DatasourceLoader<FolderAutoKeysInfo>(loadFolderAutoKeyInfo);
		#endregion Fields

		#region Methods
		/// <summary>
		/// The instance is built once per data source and shared, so its maps are read-only after
		/// construction.
		/// </summary>
		public static FolderAutoKeysInfo GetFolderAutoKeyInfo(string datasourceName)
		{
			return CoreUtility.GetDatasourceCollection<FolderAutoKeysInfo>(datasourceName, folderAutoKeyInfoLoader, CacheKey.FolderAutoKeysInfo);
		}

		private static FolderAutoKeysInfo loadFolderAutoKeyInfo(string datasourceName)
		{
			return new FolderAutoKeysInfo(datasourceName);
		}
		#endregion Methods

		#region Constructor
		internal FolderAutoKeysInfo(string dataSourceName)
		{
			Guard.StringIsNotNullOrEmpty(dataSourceName, "DataSourceName");
			this._dataSourceName = dataSourceName;
			this.initializeAutoKeysCollections();
		}
		#endregion Constructor

        #region Private Methods
        /// <summary>
        /// The parent map must be built before the autokeys rows are read. Each row is offered to
        /// all three maps, and each map applies its own flag test.
        /// </summary>
        private void initializeAutoKeysCollections()
        {
            FolderTypeList folderTypes = FolderType.GetFolderTypes(this._dataSourceName);

            this._autoFolderingParentFolderTypes = new Dictionary<long, ArchParentItem>();
            insertAutoFolderingParentFolderTypesIntoMap(folderTypes);

            this._autoFolderingDocumentTypesMap = new Dictionary<long, ArchItem>();
            this._autoAddDocumentTypesMap = new Dictionary<long, ArchItem>();
            this._autoReplaceDocumentTypesMap = new Dictionary<long, ArchItem>();

            FolderDataAccess folderData = new FolderDataAccess(this._dataSourceName);
            foreach (autokeys ak in folderData.GetAutoKeys())
            {
                this.insertAutoKeysInfoIntoAutoFolderingDocumentTypeMap(ak, folderTypes);
                this.insertAutoKeysInfoIntoAddDocumentTypeMap(ak, folderTypes);
                this.insertAutoKeysInfoIntoAutoReplaceDocumentTypeMap(ak, folderTypes);
            }
        }

        private void insertAutoFolderingParentFolderTypesIntoMap(FolderTypeList allFolderTypes)
        {
            foreach (FolderType ft in allFolderTypes)
            {
                ArchParentItem item = new ArchParentItem();
                item.FolderTypeID = ft.ID;
                item.ParentFolderTypeID = ft.ParentFolderTypeID;
                item.MatchingKeywordTypeIDs = new List<long>();

                // Add throws on a duplicate ID, so folder type IDs must be unique.
                this._autoFolderingParentFolderTypes.Add(item.FolderTypeID, item);
            }
            FolderDataAccess folderData = new FolderDataAccess(this._dataSourceName);
            foreach(ftparentxkyd xkyd in folderData.GetParentXKydList())
            {
                ArchParentItem item;
                // Rows for folder types that are not in the list are skipped silently.
                if(this._autoFolderingParentFolderTypes.TryGetValue(xkyd.foldertypenum, out item))
                {
                    item.MatchingKeywordTypeIDs.Add(xkyd.keytypenum);
                }
            }
        }

        /// <summary>
        /// Takes every row unless NoAutoFolder is set, including rows that also carry Add or
        /// Replace.
        /// </summary>
        private void insertAutoKeysInfoIntoAutoFolderingDocumentTypeMap(autokeys ak, FolderTypeList allFolderTypes)
        {
            // Only do work if NoAutoFolder is not set.
            if ((ak.flags & (long)AutokeysFlags.NoAutoFolder) != 0)
            {
                return;
            }

            // Get the item entry from the itemType map.  If there isn't one, go ahead an create a new entry.
            ArchItem arch;
            if (!this._autoFolderingDocumentTypesMap.TryGetValue(ak.itemtypenum, out arch))
            {
                arch = new ArchItem();
                arch.DocumentTypeID = ak.itemtypenum;
                this._autoFolderingDocumentTypesMap.Add(ak.itemtypenum, arch);
            }

            // Next get the folder entry from the current itemType entry.  More folders would be added
            // as we go through additional autokeys rows.
            ArchFolder folder;
            if (!arch.FolderTypes.TryGetValue(ak.foldertypenum, out folder))
            {
                folder = new ArchFolder();
                folder.FolderTypeID = ak.foldertypenum;
                // The workflow-only flag and folder type flags are set from the first row seen for
                // this pair. Later rows for the pair only add keyword types.
                folder.ExplicitWorkflowRequestOnly = ((ak.flags & (long)AutokeysFlags.WorkflowOnlyDocumentType) != 0);
                // Find is expected to return the folder type. A row whose folder type is missing
                // would fail at the next line.
                FolderType ft = allFolderTypes.Find(ak.foldertypenum);
                folder.FolderTypeFlags = ft.FolderTypeFlags;
                arch.FolderTypes.Add(ak.foldertypenum, folder);
            }

            // Finally add the keyword information for the folder.
            folder.KeywordTypeIDs.Add(ak.keytypenum);
        }

        /// <summary>
        /// Takes only rows with the Add flag, whatever NoAutoFolder says.
        /// </summary>
        private void insertAutoKeysInfoIntoAddDocumentTypeMap(autokeys ak, FolderTypeList allFolderTypes)
        {
            // This mapping is only valid if whenever we see the Add autokeys flag.  Only do work if Add is set.
            if ((ak.flags & (long)AutokeysFlags.Add) == 0)
            {
                return;
            }

            // Get the item entry from the Add 
            ArchItem arch;
            if (!this._autoAddDocumentTypesMap.TryGetValue(ak.itemtypenum, out arch))
            {
                arch = new ArchItem();
                arch.DocumentTypeID = ak.itemtypenum;
                this._autoAddDocumentTypesMap.Add(ak.itemtypenum, arch);
            }

            ArchFolder fold;
            if (!arch.FolderTypes.TryGetValue(ak.foldertypenum, out fold))
            {
                fold = new ArchFolder();
                fold.FolderTypeID = ak.foldertypenum;
                fold.ExplicitWorkflowRequestOnly = ((ak.flags & (long)AutokeysFlags.WorkflowOnlyDocumentType) != 0);
                FolderType ft = allFolderTypes.Find(ak.foldertypenum);
                fold.FolderTypeFlags = ft.FolderTypeFlags;
                arch.FolderTypes.Add(ak.foldertypenum, fold);
            }
            fold.KeywordTypeIDs.Add(ak.keytypenum);
        }

        /// <summary>
        /// Takes only rows with the Replace flag, whatever NoAutoFolder says.
        /// </summary>
        private void insertAutoKeysInfoIntoAutoReplaceDocumentTypeMap(autokeys ak, FolderTypeList allFolderTypes)
        {
            // The ArchItem needs to be defined only if the Replace autokeys flag is specified
            if ((ak.flags & (long)AutokeysFlags.Replace) == 0)
            {
                return;
            }

            ArchItem arch;
            if (!this._autoReplaceDocumentTypesMap.TryGetValue(ak.itemtypenum, out arch))
            {
                arch = new ArchItem();
                arch.DocumentTypeID = ak.itemtypenum;
                this._autoReplaceDocumentTypesMap.Add(ak.itemtypenum, arch);
            }

            ArchFolder folder;
            if (!arch.FolderTypes.TryGetValue(ak.foldertypenum, out folder))
            {
                folder = new ArchFolder();
                folder.FolderTypeID = ak.foldertypenum;
                folder.ExplicitWorkflowRequestOnly = ((ak.flags & (long)AutokeysFlags.WorkflowOnlyDocumentType) != 0);
                FolderType ft = allFolderTypes.Find(ak.foldertypenum);
                folder.FolderTypeFlags = ft.FolderTypeFlags;
                arch.FolderTypes.Add(ak.foldertypenum, folder);
            }
            folder.KeywordTypeIDs.Add(ak.keytypenum);
        }
        #endregion Private Methods

        #region Internal Methods
        /// <summary>
        /// Returns null when the document type has no auto-foldering rows. The same holds for the
        /// getters below.
        /// </summary>
        internal ArchItem GetAutoFolderingDocumentType(long documentTypeID)
        {
            ArchItem arch;
            if (!this._autoFolderingDocumentTypesMap.TryGetValue(documentTypeID, out arch))
            {
                arch = null;
            }

            return arch;
        }

        internal ArchItem GetAddDocumentType(long documentTypeID)
        {
            ArchItem arch;
            if (!this._autoAddDocumentTypesMap.TryGetValue(documentTypeID, out arch))
            {
                arch = null;
            }

            return arch;
        }

        internal ArchItem GetAutoReplaceDocumentType(long documentTypeID)
        {
            ArchItem arch;
            if (!this._autoReplaceDocumentTypesMap.TryGetValue(documentTypeID, out arch))
            {
                arch = null;
            }

            return arch;
        }

        internal ArchParentItem GetAutoFolderingParentFolderType(long folderTypeID)
        {
            ArchParentItem ftp;
            if(!_autoFolderingParentFolderTypes.TryGetValue(folderTypeID, out ftp))
            {
                ftp = null;
            }

            return ftp;
        }
        #endregion Internal Methods
    }
}
