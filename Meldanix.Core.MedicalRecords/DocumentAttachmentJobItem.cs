using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Object container for a Document Attachment Job line item. This object also has a corresponding 
    /// list container, of type DocumentAttachmentJobItemList.
    /// </summary>
    public class DocumentAttachmentJobItem : CoreDataObjectContainerDataSourceBased<mrdocumentattachjobitem>, IDocumentAttachmentJobItem
    {
        /// <summary>
        /// Marked obsolete with error set to true, so any direct use fails at compile time. Use a
        /// constructor that sets the data source.
        /// </summary>
        [System.Obsolete("Do not use", true)]
        public DocumentAttachmentJobItem() { }

        /// <summary>
        /// Sets the data source name that the data-source based container uses for later loads and
        /// saves.
        /// </summary>
        public DocumentAttachmentJobItem(string dataSourceName)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Wraps an existing row and ties it to the named data source.
        /// </summary>
        public DocumentAttachmentJobItem(string dataSourceName, mrdocumentattachjobitem dataObject)
            : base(dataObject)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Copies only JobID and DocumentID from the given job item into this object's row.
        /// </summary>
        public DocumentAttachmentJobItem(IDocumentAttachmentJobItem jobItem)
        {
            JobID = jobItem.JobID;
            DocumentID = jobItem.DocumentID;
        }

        /// <summary>
        /// The Job ID of the Document Attachment Job line item for this class.
        /// </summary>
        public long JobID
        {
            // JobID maps to the mrdocattachjobnum column, and its setter is internal, so only this
            // assembly can re-point an item to another job.
            get { return dataObject.mrdocattachjobnum; }
            internal set { dataObject.mrdocattachjobnum = value; }
        }

        /// <summary>
        /// The Document ID of the Document Attachment Job line item for this class.
        /// </summary>
        public long DocumentID
        {
            // DocumentID is stored in the itemnum column.
            get { return dataObject.itemnum; }
            internal set { dataObject.itemnum = value; }
        }
    }

    /// <summary>
    /// List object class for: Document Attachment Job Lines
    /// </summary>
    public class DocumentAttachmentJobItemList : DataObjectList<DocumentAttachmentJobItem>
    {
        /// <summary>
        /// Create an instance of the Document Attachment Job item List.
        /// </summary>
        public DocumentAttachmentJobItemList() { }
    }
}
