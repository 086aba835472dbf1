using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.MedicalDocumentAttachment
{

    /// <summary>
    /// Holds a lock on a single document for attachment
    /// </summary>
    internal class DocumentAttachmentLockItem
        : CoreDataObjectContainerDataSourceBased<mrattachmentitem>
    {
        /// <summary>
        /// The parameterless constructor is a compile error to call, so every instance carries a
        /// data source name for Save and Delete to open their data access with.
        /// </summary>
        [Obsolete("Do not use", true)]
        public DocumentAttachmentLockItem() { }

        /// <summary>
        /// Initializes a new <see cref="DocumentAttachmentLockItem"/>
        /// </summary>
        /// <param name="dataSourceName">The data source name of the document</param>
        public DocumentAttachmentLockItem(string dataSourceName)
            : base()
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Initializes a new <see cref="DocumentAttachmentLockItem"/>
        /// </summary>
        /// <param name="dataSourceName">The data source name of the document</param>
        /// <param name="dataObject">The schema data object representing the document ID and lock flag info</param>
        public DocumentAttachmentLockItem(string dataSourceName, mrattachmentitem dataObject)
            : base(dataObject)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Gets or sets the ID of the document we are locking
        /// </summary>
        public long DocumentID
        {
            // The document ID is stored in the schema object's itemnum column, so the lock row and
            // the document share one key.
            get { return dataObject.itemnum; }
            internal set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets or sets whether or not we should force the document to be attached
        /// </summary>
        /// <remarks>This flag is meant for documents that are currently in the On-base Document Window.
        /// Failing to attach these means that people get confused as to why their keyword changes
        /// aren't being applied.  Set this when the user is in the On-base Document Window and you
        /// aren't able to get to the document normally (due to the store having to be committed)</remarks>
        public bool ForceAttachment
        {
            // Any nonzero stored value reads as true; writes only ever store 1 or 0.
            get { return dataObject.forceattachment != 0; }
            set { dataObject.forceattachment = (long)(value ? 1 : 0); }
        }

        /// <summary>
        /// Saves the <see cref="DocumentAttachmentLockItem"/> to the database
        /// </summary>
        public void Save()
        {
            // A new data access object is built per call from the stored data source name, so a
            // lock item holds no open connection between calls.
            DocumentAttachmentLockItemDataAccess dataAccess = new DocumentAttachmentLockItemDataAccess(DataSourceName);

            dataAccess.Save(this);
        }

        /// <summary>
        /// Deletes the <see cref="DocumentAttachmentLockItem"/> from the database
        /// </summary>
        public void Delete()
        {
            DocumentAttachmentLockItemDataAccess dataAccess = new DocumentAttachmentLockItemDataAccess(DataSourceName);
            // Deletion goes by document ID rather than by this object, so it removes the lock for
            // that document even if this instance was never saved.
            dataAccess.DeleteDocument(DocumentID);
        }

        /// <summary>
        /// Adds a <see cref="DocumentAttachmentLockItem"/> with the specified document ID to the database
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="documentID">ID of the document to lock</param>
        /// <param name="forceAttachment">Flag indicating whether or not to force the document to attach</param>
        public static void AddDocument(Session session, long documentID, bool forceAttachment)
        {
            // The lock is written at once; there is no separate step to commit it.
            var lockItem = new DocumentAttachmentLockItem(session.DataSourceName)
            {
                DocumentID = documentID,
                ForceAttachment = forceAttachment,
            };

            lockItem.Save();
        }

        /// <summary>
        /// Deletes the lock for the document with the specified the ID
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="documentID">The document ID whose lock should be removed</param>
        public static void DeleteDocument(Session session, long documentID)
        {
            // This removes a lock without loading it first, by document ID on the session's data
            // source.
            DocumentAttachmentLockItemDataAccess dataAccess = new DocumentAttachmentLockItemDataAccess(session.DataSourceName);
            dataAccess.DeleteDocument(documentID);
        }
    }
}
