namespace Meldanix.Core
{
	using System.Collections.Generic;

	using Meldanix.Common;
	using Meldanix.Core.Data;
	using Meldanix.Data.Legacy;
	using FenteLor;

	internal sealed class DynamicFolderContentInfo : DataObjectContainer<dynfoldfoldertypexkey>
	{
		private static DatasourceLoader<DynamicFolderContentInfoList> dynamicFolderContentInfoLoader =
			new DatasourceLoader<DynamicFolderContentInfoList>(loadDynamicFolderContentInfo);

		/// <summary>
		/// returns list of DynamicFolderContentInfo objects readable from database
		/// </summary>
		/// <param name="datasourceName"></param>
		/// <returns></returns>
		internal static DynamicFolderContentInfoList GetDynamicFolderContentInfo(
			string datasourceName)
		{
            // Loaded once per data source and cached. The queries below scan every row.
            return CoreUtility.GetDatasourceCollection<DynamicFolderContentInfoList>(datasourceName,
               dynamicFolderContentInfoLoader, CacheKey.DynamicFolderContentInfoList);
		}

		private static DynamicFolderContentInfoList
			loadDynamicFolderContentInfo(string datasourceName)
		{
			FolderDataAccess data = new FolderDataAccess(datasourceName);
			return data.GetAllDynamicFolderContentInfo();
		}

		/// <summary>
		/// returns a unique list of folder type IDs which have dynamic content
		/// relative to the given folder type
		/// </summary>
		/// <param name="datasourceName"></param>
		/// <param name="requestedFolderType">folder type for which to retrieve
		/// relevant folder types</param>
		/// <returns>list of folder type nums</returns>
		internal static HashSet<long> GetDynamicFolderTypeIDs(
						string datasourceName,
						FolderType requestedFolderType)
		{
			var ret = new HashSet<long>();
			foreach (DynamicFolderContentInfo ddc
				in GetDynamicFolderContentInfo(datasourceName))
			{
				// Collects the child folder types that may be filed dynamically under this folder
				// type.
				if (ddc.FolderTypeID == requestedFolderType.ID)
				{
					if (!ret.Contains(ddc.DynamicFolderTypeID))
					{
						ret.Add(ddc.DynamicFolderTypeID);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// returns list of keywordtype ids for relation between requestedFolderType
		/// and fileableFolderType
		/// </summary>
		/// <param name="datasourceName"></param>
		/// <param name="parentFolderType"></param>
		/// <param name="childFolderType"></param>
		/// <returns></returns>
		internal static HashSet<long> GetDynamicFolderTypeKeywordRelationsForFolderType(
									string datasourceName,
									FolderType parentFolderType,
									FolderType childFolderType)
		{
			// The keyword types that join a parent folder type to a child folder type. The set is
			// empty when there is no such relation.
			var ret = new HashSet<long>();
			foreach (DynamicFolderContentInfo ddc
				in GetDynamicFolderContentInfo(datasourceName))
			{
				if (ddc.FolderTypeID == parentFolderType.ID
					&& ddc.DynamicFolderTypeID == childFolderType.ID)
				{
					if (!ret.Contains(ddc.KeywordTypeID))
					{
						ret.Add(ddc.KeywordTypeID);
					}
				}
			}
			return ret;
		}

        internal long DynamicFolderTypeID { get { return base.dataObject.dynfoldertypenum; } }
        private long KeywordTypeID { get { return base.dataObject.keytypenum; } }
        internal long FolderTypeID { get { return base.dataObject.foldertypenum; } }
	}

    internal sealed class DynamicFolderContentInfoList : DataObjectList<DynamicFolderContentInfo> { }
}
