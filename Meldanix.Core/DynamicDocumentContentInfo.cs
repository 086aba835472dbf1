namespace Meldanix.Core
{
	using System.Collections.Generic;

	using Meldanix.Common;
	using Meldanix.Core.Data;
	using Meldanix.Data.Legacy;
	using FenteLor;

	/// <summary>
	/// encapsulates a row in the table dynfoldinfo, which is used to track changes
	/// in the document content while an autofold is performed
	/// </summary>
	public sealed class DynamicDocumentContentInfo : DataObjectContainer<dynfoldinfo>
	{
		private static DatasourceLoader<DynamicDocumentContentInfoList> dynamicDocumentContentInfoLoader =
			new DatasourceLoader<DynamicDocumentContentInfoList>(loadDynamicDocumentContentInfo);

		/// <summary>
		/// returns the list of DynamicDocumentContentInfo 
		/// stored in the database for the given datasource
		/// </summary>
		/// <param name="datasourceName">datasource storing the DynamicDocumentContentInfo</param>
		/// <returns></returns>
		internal static DynamicDocumentContentInfoList GetDynamicDocumentContentInfo(
			string datasourceName)
		{
           // The whole table is loaded once per data source. The query methods below scan it
           // linearly on each call.
           return CoreUtility.GetDatasourceCollection<DynamicDocumentContentInfoList>(datasourceName, 
				dynamicDocumentContentInfoLoader,
				CacheKey.DynamicDocumentContentInfoList);
		}

		private static DynamicDocumentContentInfoList
			loadDynamicDocumentContentInfo(string datasourceName)
		{
			FolderDataAccess data = new FolderDataAccess(datasourceName);
			return data.GetAllDynamicDocumentContentInfo();
		}

		/// <summary>
		/// returns a unique list of document type IDs which have dynamic content
		/// relative to the given folder type
		/// </summary>
		/// <param name="datasourceName"></param>
		/// <param name="requestedFolderType">folder type for which to retrieve
		/// relevant document types</param>
		/// <returns>list of document type nums</returns>
		public static HashSet<long>
			GetDynamicFolderItemTypeIDs(string datasourceName,
				FolderType requestedFolderType)
		{
			// Duplicate pairs collapse to one ID.
			var ret = new HashSet<long>();
			foreach (DynamicDocumentContentInfo ddc
				in GetDynamicDocumentContentInfo(datasourceName))
			{
				if (ddc.FolderTypeID == requestedFolderType.ID)
				{
					if (!ret.Contains(ddc.ItemTypeID))
					{
						ret.Add(ddc.ItemTypeID);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the keyword type IDs that link this folder type and document type. The set is
		/// empty when there is no match.
		/// </summary>
		internal static HashSet<long> GetDynamicFolderTypeKeywordRelationsForItem(string datasourceName,
			long folderTypeID,
			long itemTypeNum)
		{
			var ret = new HashSet<long>();
			foreach (DynamicDocumentContentInfo ddc
				in GetDynamicDocumentContentInfo(datasourceName))
			{
				if (ddc.FolderTypeID == folderTypeID
					&& ddc.ItemTypeID == itemTypeNum)
				{
					if (!ret.Contains(ddc.KeywordTypeID))
					{
						ret.Add(ddc.KeywordTypeID);
					}
				}
			}
			return ret;
		}

		internal long ItemTypeID { get { return base.dataObject.itemtypenum; } }
        private long KeywordTypeID { get { return base.dataObject.keytypenum; } }
        internal long FolderTypeID { get { return base.dataObject.foldertypenum; } }
	}

    /// <summary>
    /// List type used as the cached value.
    /// </summary>
    internal sealed class DynamicDocumentContentInfoList : DataObjectList<DynamicDocumentContentInfo> { }
}
