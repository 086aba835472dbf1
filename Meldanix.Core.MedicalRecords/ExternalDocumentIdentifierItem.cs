using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Data object used to persist external identifying information with a document.
    /// 
    /// This is used to identify a document in an external system and keep track of it's local OnBase document id.
    /// </summary>
    internal class ExternalDocumentIdentifierItem : CoreDataObjectContainerDataSourceBased<externaldocidentifier>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete("Do not use", true)]
        public ExternalDocumentIdentifierItem()
        {
        }

        /// <summary>
        /// Constructor that takes in a datasource
        /// </summary>
        public ExternalDocumentIdentifierItem(string dataSourceName)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Constructor that takes in a datasource and the data object item to use
        /// </summary>
        public ExternalDocumentIdentifierItem(string dataSourceName, externaldocidentifier dataObject)
            : base(dataObject)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// Gets or sets the document where this extern data belongs to
        /// </summary>
        public long DocumentID
        {
            get { return dataObject.itemnum; }
            internal set { dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets or sets the external system's document id
        /// </summary>
        public string ExternalDocumentID
        {
            get { return dataObject.idvalue; }
            internal set { dataObject.idvalue = value; }
        }

        /// <summary>
        /// Gets or sets the external document system that we're dealing with
        /// </summary>
        public string ExternalDocumentSystem
        {
            get { return dataObject.idsystem; }
            internal set { dataObject.idsystem = value; }
        }

        /// <summary>
        /// Persist this object to the database
        /// </summary>
        public void Save()
        {
            var dataAccess = new ExternalDocumentIdentifierItemDataAccess(DataSourceName);
            dataAccess.Save(this);
        }

        /// <summary>
        /// Delete this item from the database
        /// </summary>
        public void Delete()
        {
            var dataAccess = new ExternalDocumentIdentifierItemDataAccess(DataSourceName);
            // Deletes by DocumentID, so every identifier row for that document goes, not only this
            // one.
            dataAccess.DeleteDocument(DocumentID);
        }

        /// <summary>
        /// Event handler for when a document is about to be purged
        /// </summary>
        public static void OnDocumentPurge(Session session, long documentID)
        {
            var dataAccess = new ExternalDocumentIdentifierItemDataAccess(session.DataSourceName);
            dataAccess.DeleteDocument(documentID);
        }
    }
}
