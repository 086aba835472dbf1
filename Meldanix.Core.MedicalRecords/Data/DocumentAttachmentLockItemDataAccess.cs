/*
 * Reads and deletes rows of the mrattachmentitem table. One static query returns every row, and
 * each row becomes a DocumentAttachmentLockItem bound to this data source name. Another static
 * query deletes the rows whose item number matches a document ID. Both queries are built once and
 * shared by all instances.
 */
using System;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    using Meldanix;
    using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;

    internal class DocumentAttachmentLockItemDataAccess : DataAccessBase
    {
        internal DocumentAttachmentLockItemDataAccess(string dataSourceName) : base(dataSourceName)
        {
        }

        internal DocumentAttachmentLockItemList GetDocumentAttachmentLockItemList()
        {
            DocumentAttachmentLockItemList documentAttachmentLockItemList = new DocumentAttachmentLockItemList();
            // Convert runs the lambda once per returned row. An empty table yields an empty list.
            documentAttachmentLockItemList.AddRange(
                _getDocumentAttachmentLockItemList.ExecuteList(NewDataOperation())
                    .Convert((ado =>
                    {
                        // Each item gets this instance's data source name together with the row's
                        // mrattachmentitem data object.
                        return new DocumentAttachmentLockItem(DataSourceName,
                            ado.GetDataObject<mrattachmentitem>());
                    })));

            return documentAttachmentLockItemList;
        }

        /// <summary>
        /// This deletes the attachment lock item of the document
        /// </summary>
        /// <param name="documentID">document ID</param>
        internal void DeleteDocument(long documentID)
        {
            // Delete document lock
            _deleteDocument.Execute(NewDataOperation(), documentID);
        }

        #region Statix Query

        /// <summary>
        /// There is no WHERE clause, so the whole table is read each time.
        /// </summary>
        private static IQuery _getDocumentAttachmentLockItemList =
            Select
                .From<mrattachmentitem>()
                .EndQuery;

        /// <summary>
        /// Deletes every row whose ITEMNUM equals the value passed to DeleteDocument. If no row
        /// matches, nothing is deleted.
        /// </summary>
        private static IModifierQuery<mrattachmentitem> _deleteDocument =
            Meldanix.Data.Delete<mrattachmentitem>
                .Where
                .Column(mrattachmentitem.Columns.ITEMNUM)
                .Equals
                .Value
                .EndQuery;
        #endregion Statix Query
    }
}
