using System;
using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// Represents an entry in the Custom Query X Document Type Group table.
    /// </summary>
    public sealed class CustomQueryXDocumentTypeGroup : DataObjectContainer<customdtg>, IDataIndexedById, ICoreObjectIndexedById
    {
        #region Public Properties

        /// <summary>
        /// The Document Type Group ID.
        /// </summary>
        public long DocumentTypeGroupID
        {
            get
            {
                return dataObject.itemtypegroupnum;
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

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets all Custom Query Document Type Groups in a particular datasource.
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static CustomQueryXDocumentTypeGroupList GetCustomQueryXDocumentTypeGroups(string datasourceName)
        {
            // The full list is cached per data source under its own cache key, and the loader runs
            // only when that entry is missing.
            return CoreUtility.GetDatasourceCollection<CustomQueryXDocumentTypeGroupList>(datasourceName, _loader, CacheKey.CustomQueryXDocumentTypeGroupList);
        }

        private static CustomQueryXDocumentTypeGroupList load(string dsn)
        {
            // Used as the data source loader, so it runs only when the cached collection has to be
            // built.
            return Meldanix.Core.Data.CustomQueryDataAccessRegistry.Instance.GetService().Create(dsn).GetCQXDocumentTypeGroups();
        }

        /// <summary>
        /// Given a particular cqnum, return the X objects this maps to for
        /// Document Type Groups.
        /// </summary>
        /// <param name="dateSourceName">The datasource to query</param>
        /// <param name="cqNum">The Custom Query Number</param>
        /// <returns>Returns a list of Document Type Group Objects for the 
        /// particular cqnum.
        /// May return an empty list but not null.</returns>
        public static CustomQueryXDocumentTypeGroupList GetUserDefinedCustomQueryXDocumentTypeGroups(string dateSourceName, long cqNum)
        {
            // This call always goes to the data access layer and does not use the cached
            // collection.
            return Meldanix.Core.Data.CustomQueryDataAccessRegistry.Instance.GetService().Create(dateSourceName).GetCQXDocumentTypeGroupsByID(cqNum);
        }

        #endregion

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
        public CustomQueryXDocumentTypeGroup()
        {
        }
        #endregion MyRegion

        /// <summary>
        /// The loader is kept in a static field so every lookup for this type goes through the same
        /// loader instance.
        /// </summary>
        private static DatasourceLoader<CustomQueryXDocumentTypeGroupList> _loader =
            new DatasourceLoader<CustomQueryXDocumentTypeGroupList>(load);

    }

    /// <summary>
    /// Represents a list of Document Type Group, Custom Quer Objects
    /// </summary>
    public sealed class CustomQueryXDocumentTypeGroupList : DataObjectList<CustomQueryXDocumentTypeGroup>
    {
        #region Public Methods

        /// <summary>
        /// Gets all the Document Type Groups tied to this particular Custom Query
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="custQuery"></param>
        /// <returns></returns>
        internal DocumentTypeGroupList GetDocumentTypeGroupsForCustomQuery(string dataSourceName, CustomQuery custQuery)
        {
            DocumentTypeGroupList toReturn = new DocumentTypeGroupList();
            DocumentTypeGroupList docTypeGroups = DocumentTypeGroup.GetDocumentTypeGroups(dataSourceName);
            foreach (CustomQueryXDocumentTypeGroup x in this)
            {
                // Every row in the list is scanned and only rows for the given query are used, so
                // the list may hold rows for many queries.
                if (x.CustomQueryID == custQuery.ID)
                {
                    DocumentTypeGroup docTypeGroup = docTypeGroups.Find(x.DocumentTypeGroupID);
                    // A link to a document type group that no longer exists is logged as an error
                    // and skipped rather than failing the whole lookup.
                    if (docTypeGroup == null)
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(0, String.Format("Document Type Group with ID {0} was not found for custom query with ID {1}.", x.DocumentTypeGroupID, x.CustomQueryID),
                            Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    else
                    {
                        toReturn.Add(docTypeGroup);
                    }
                }
            }
            return toReturn;
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomQueryXDocumentTypeGroupList()
        {
        }
        #endregion
    }
}
