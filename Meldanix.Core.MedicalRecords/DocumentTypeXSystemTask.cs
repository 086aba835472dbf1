/*
 * Maps a document type to a system task ID. It reads the whole mapping once per data source into a
 * cached list and looks entries up by document type. The primary key and ID are both the document
 * type number, so there is one system task per document type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    [DataObject(TableName = "chtlcstatexdoctype", PrimaryKeyField = "itemtypenum")]
    public class DocumentTypeXSystemTask : CoreDataObjectContainerSessionBased<FenteLor.chtlcstatexdoctype>, IDataState, IDataIndexedById
    {
        /// <summary>
        /// Loader passed to CoreUtility.GetDatasourceCollection. It runs loadDocTypeXSystemTasks
        /// when the cache for a data source has no list yet.
        /// </summary>
        static DatasourceLoader<DocumentTypeXSystemTaskList> _loader = new DatasourceLoader<DocumentTypeXSystemTaskList>(loadDocTypeXSystemTasks);

        public DocumentTypeXSystemTask()
        {
        }

        public long DocumentTypeID
        {
            get { return dataObject.itemtypenum; }
        }

        public long SystemTaskID
        {
            get { return dataObject.lcnum; }
        }

        #region IDataIndexedById Members

        /// <summary>
        /// Returns the document type number, the same value as DocumentTypeID, so index lookups by
        /// ID find an entry by its document type.
        /// </summary>
        public long ID
        {
            get { return dataObject.itemtypenum; }
        }

        #endregion

        private static DocumentTypeXSystemTaskList loadDocTypeXSystemTasks(string dsname)
        {
            DocumentTypeXSystemTaskDataAccess dataAccess = new DocumentTypeXSystemTaskDataAccess(dsname);
            return dataAccess.GetSystemTasks();
        }

        /// <summary>
        /// Reads the cached list for the session's data source and looks up the entry by ID, which
        /// equals the document type.
        /// </summary>
        public static DocumentTypeXSystemTask FindForDocumentTypeID(Session session, long documentTypeID)
        {
            return CoreUtility.GetDatasourceCollection<DocumentTypeXSystemTaskList>(session.DataSourceName, _loader, CacheKey.DocumentTypesXSystemTasks)
                .Find(documentTypeID);
        }
    }
}
