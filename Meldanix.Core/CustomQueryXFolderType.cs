using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a single entry from the Custom Query X Folder Type table for
	/// a specified Datasource.
	/// </summary>
	public sealed class CustomQueryXFolderType : DataObjectContainer<customft>, IDataIndexedById, ICoreObjectIndexedById
	{ 
        /// <summary>
        /// The Folder Type ID.
        /// </summary>
        public long FolderTypeID
        {
            get
            {
                return dataObject.foldertypenum;
            }
        }

        /// <summary>
        /// The Custom Query ID
        /// </summary>
        public long CustomQueryID
        {
            get
            {
                return dataObject.cqnum;
            }
        }

        /// <summary>
        /// The sequence of this relationship.
        /// </summary>
        public long Sequence
        {
            get
            {
                return dataObject.seqnum;
            }
        }

        /// <summary>
        /// Gets all Custom Query Folder Types in a particular datasource.
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static CustomQueryXFolderTypeList GetCustomQueryXFolderTypes(string datasourceName)
        {
            // The full list is cached per data source under its own cache key, and the loader runs
            // only when that entry is missing.
            return CoreUtility.GetDatasourceCollection<CustomQueryXFolderTypeList>(datasourceName, _loader, CacheKey.CustomQueryXFolderTypeList);
        }

        private static CustomQueryXFolderTypeList load(string dsn)
        {
            return Meldanix.Core.Data.CustomQueryDataAccessRegistry.Instance.GetService().Create(dsn).GetCQXFolderTypes();
        }

        

        #region IDataIndexedById Members

        public long ID
        {
            get
            {
                // ID returns the custom query ID, not a key for this row, so several rows for one
                // query share the same ID.
                return CustomQueryID;
            }
        }

        #endregion		

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public CustomQueryXFolderType()
		{
		}
		#endregion MyRegion

        private static DatasourceLoader<CustomQueryXFolderTypeList> _loader =
            new DatasourceLoader<CustomQueryXFolderTypeList>(load);

    }

    /// <summary>
    /// A list of Custom Query X Folder Types
    /// </summary>
    public sealed class CustomQueryXFolderTypeList : DataObjectList<CustomQueryXFolderType>
    {
        /// <summary>
        /// Gets all the Folder Types tied to this particular Custom Query
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="custQuery"></param>
        /// <returns></returns>
        internal FolderTypeList GetFolderTypesForCustomQuery(string dataSourceName, CustomQuery custQuery)
        {
            FolderTypeList toReturn = new FolderTypeList();
            FolderTypeList folderTypes = FolderType.GetFolderTypes(dataSourceName);
            foreach (CustomQueryXFolderType x in this)
            {
                // Every row in the list is scanned and only rows for the given query are used.
                if (x.CustomQueryID == custQuery.ID)
                {
                    FolderType folderType = folderTypes.Find(x.FolderTypeID);
                    // A link to a folder type that no longer exists is logged as an error and
                    // skipped, so the result can be shorter than the number of links.
                    if (folderType == null)
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(0, String.Format("Folder Type with ID {0} was not found for custom query with ID {1}.", x.FolderTypeID, x.CustomQueryID),
                            Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    else
                    {
                        toReturn.Add(folderType);
                    }
                }
            }
            return toReturn;
        }
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomQueryXFolderTypeList()
        {
        }
        #endregion
    }
}
