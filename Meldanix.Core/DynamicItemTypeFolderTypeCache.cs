namespace Meldanix.Core
{
	using System.Collections.Generic;

	using Meldanix.Common;
	using Meldanix.Core.Data;
	using Meldanix.Data.Legacy;
	using FenteLor;

	/// <summary>
	/// this class is used only to quickly determine applicable contents of folder templates based
	/// on a document's item type - used in determining folders that should be autofoldered in
	/// by document interface - does NOT contain folder content information contained in keyword/folder
	/// pairs - returns only dynamic folder types
	/// </summary>
	internal sealed class DynamicItemTypeFolderTypeCache
	{
		/// <summary>
		/// Per data source. Maps item IDs to dynamic folder types and fills itself on demand.
		/// </summary>
		private string _datasourceName = string.Empty;
		private Dictionary<long, HashSet<long>> _itemTypeToFolderTypes;
		private object _lock = new object();
		private static DatasourceLoader<DynamicItemTypeFolderTypeCache> dictLoader =
			new DatasourceLoader<DynamicItemTypeFolderTypeCache>
			(createDynamicItemTypeFolderTypeCache);
		internal static DynamicItemTypeFolderTypeCache
			GetDynamicItemTypeFolderTypeCache(string datasourceName)
		{
			return CoreUtility.GetDatasourceCollection<DynamicItemTypeFolderTypeCache>(datasourceName,
				   dictLoader, CacheKey.DynamicItemTypeFolderTypeCache);
		}

		private static DynamicItemTypeFolderTypeCache
			createDynamicItemTypeFolderTypeCache(string datasourceName)
		{
			return new DynamicItemTypeFolderTypeCache(datasourceName);
		}

		internal DynamicItemTypeFolderTypeCache(string datasourceName)
		{
			_itemTypeToFolderTypes = new Dictionary<long, HashSet<long>>();
			_datasourceName = datasourceName;
		}

		/// <summary>
		/// determines which folder types that pertain to the given document based on
		/// DocumentType and DocTypeGroup
		/// DOES NOT return types which hold content from keywordMapping elements
		/// </summary>
		/// <param name="doc"></param>
		/// <returns></returns>
		internal HashSet<long> GetDynamicFolderTypesForDocument(Document doc)
		{
			FolderTypeList ftl = FolderType.GetFolderTypes(_datasourceName);
			var ret = new HashSet<long>();
			// Document type matches count only for folder types whose content type is dynamic
			// document type.
			foreach (long ftID in getFolderTypesForID(doc.DocumentTypeID))
			{
				if (!ret.Contains(ftID))
				{
					FolderType ft = ftl.Find(ftID);
					if (ft != null && ft.IsContentTypeDynamicDocumentType)
					{
						ret.Add(ftID);
					}
				}
			}
			var nonDupOnly = new HashSet<long>();
			// Document type group IDs are looked up in the same map as document type IDs, but only
			// folder types whose content type is dynamic document type group qualify.
			foreach (long ftID in getFolderTypesForID(doc.DocumentTypeGroupID))
			{
				if (!nonDupOnly.Contains(ftID))
				{
					FolderType ft = ftl.Find(ftID);
					if (ft != null && ft.IsContentTypeDynamicDocumentTypeGroup)
					{
						nonDupOnly.Add(ftID);
					}
				}
			}
			// The union removes IDs that both paths produced.
			ret.UnionWith(nonDupOnly);
			return ret;
		}

		private HashSet<long> getFolderTypesForID(long itemID)
		{
			HashSet<long> folderTypesForID = null;
			// Double-checked lookup. The first read takes no lock, so it can run while another
			// thread is adding to the dictionary.
			if (!_itemTypeToFolderTypes.TryGetValue(itemID, out folderTypesForID))
			{
				lock (_lock)
				{
					if (!_itemTypeToFolderTypes.TryGetValue(itemID, out folderTypesForID))
					{
						folderTypesForID = new HashSet<long>();
						foreach (DynamicDocumentContentInfo ddc
							in DynamicDocumentContentInfo.GetDynamicDocumentContentInfo(_datasourceName))
						{
							if (ddc.ItemTypeID == itemID)
							{
								folderTypesForID.Add(ddc.FolderTypeID);
							}
						}
						// An ID with no rows still stores an empty set, so the scan is not
						// repeated.
						_itemTypeToFolderTypes.Add(itemID, folderTypesForID);
					}
				}
			}
			return folderTypesForID;
		}
	}
}
