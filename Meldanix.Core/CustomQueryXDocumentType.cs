using System;

using Meldanix.Data;
using FenteLor;
using Meldanix.Types;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
	/// <summary>
	/// Represents a single entry from the Custom Query X Document Type table for
	/// a specified Datasource.
	/// </summary>
	public sealed class CustomQueryXDocumentType : DataObjectContainer<customit>, IDataIndexedById, ICoreObjectIndexedById
    {
        /// <summary>
        /// The Document Type ID.
        /// </summary>
        public long DocumentTypeID
        {
            get
            {
                return dataObject.itemtypenum;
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
        /// Gets all Custom Query Document Types in a particular datasource.
        /// </summary>
        /// <param name="datasourceName"></param>
        /// <returns></returns>
        public static CustomQueryXDocumentTypeList GetCustomQueryXDocumentTypes(string datasourceName)
        {
            // The full list is cached per data source under its own cache key, and the loader runs
            // only when that entry is missing.
            return CoreUtility.GetDatasourceCollection<CustomQueryXDocumentTypeList>(datasourceName, _loader, CacheKey.CustomQueryXDocumentTypeList);
        }

        private static CustomQueryXDocumentTypeList load(string dsn)
        {
            // Used as the data source loader, so it runs only when the cached collection has to be
            // built.
            return Meldanix.Core.Data.CustomQueryDataAccessRegistry.Instance.GetService().Create(dsn).GetCQXDocumentTypes();
        }

        /// <summary>
        /// Given a particular cqnum, return the X objects this maps to for
        /// Document Types.
        /// </summary>
        /// <param name="dateSourceName">The datasource to query</param>
        /// <param name="cqNum">The Custom Query Number</param>
        /// <returns>Returns a list of Document Type Objects for the particular
        /// cqnum. May return an empty list but not null.</returns>
        public static CustomQueryXDocumentTypeList GetUserDefinedCustomQueryXDocumentTypes(string dateSourceName, long cqNum)
        {
            // This call always goes to the data access layer and does not use the cached
            // collection.
            return Meldanix.Core.Data.CustomQueryDataAccessRegistry.Instance.GetService().Create(dateSourceName).GetCQXDocumentTypesByID(cqNum);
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
        public CustomQueryXDocumentType()
        {
        }
        #endregion
        /// <summary>
        /// The loader is kept in a static field so every lookup for this type goes through the same
        /// loader instance.
        /// </summary>
        private static DatasourceLoader<CustomQueryXDocumentTypeList> _loader =
            new DatasourceLoader<CustomQueryXDocumentTypeList>(load);
    }

    /// <summary>
    /// A list of Custom Query X Document Types
    /// </summary>
    public sealed class CustomQueryXDocumentTypeList : DataObjectList<CustomQueryXDocumentType>
    {
        /// <summary>
        /// Gets all the Document Types tied to this particular Custom Query
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <param name="custQuery"></param>
        /// <returns></returns>
        internal DocumentTypeList GetDocumentTypesForCustomQuery(string dataSourceName, CustomQuery custQuery)
        {
            DocumentTypeList toReturn = new DocumentTypeList();
            DocumentTypeList docTypes = DocumentType.GetDocumentTypes(dataSourceName);
            foreach (CustomQueryXDocumentType x in this)
            {
                // Every row in the list is scanned and only rows for the given query are used, so
                // the list may hold rows for many queries.
                if (x.CustomQueryID == custQuery.ID)
                {
                    DocumentType docType = docTypes.Find(x.DocumentTypeID);
                    // A link to a document type that no longer exists is logged as an error and
                    // skipped, so the result can be shorter than the number of links.
                    if (docType == null)
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(0, String.Format("Document Type with ID {0} was not found for custom query with ID {1}.", x.DocumentTypeID, x.CustomQueryID),
                            Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                    else
                    {
                        toReturn.Add(docType);
                    }
                }
            }
            return toReturn;
        }

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public CustomQueryXDocumentTypeList()
        {
        }
        #endregion
    }
}
