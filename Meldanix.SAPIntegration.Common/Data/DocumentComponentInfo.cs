/*
 * Wraps one sapdoccomponent record, the row for a single component of a stored document, and
 * exposes its columns as typed properties that read and write straight through to that record. A
 * component is tied to its document by DocId, and GetParentDocument follows that link back through
 * DataAccess. The constructor taking a document ID and a date creates a new component: it draws a
 * fresh component key from the database and marks the component Online. The other constructors
 * either start a blank record or wrap one passed in.
 */
using System;
using System.Configuration;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class DocumentComponentInfo
    {
        public enum DocumentStatus
        {
            Online = 0,
            Offline = 1,
            Deleted = 2,
            // The names the content server (136) gives a stored, available component.
            Active = Online,
            /// <summary>
            /// Like Active, these aliases carry the value 0, so a stored status of 0 compares equal
            /// to Online under any of these names.
            /// </summary>
            active = Online,
            Open = Online,
        }

        private readonly sapdoccomponent dataObject;

        public DocumentComponentInfo()
        {
            this.dataObject = new sapdoccomponent();

            CharSet = "";
            Version = "";
            ContentType = "";
        }

        /// <summary>
        /// Wraps the given record, and every property below reads and writes that record's fields.
        /// </summary>
        public DocumentComponentInfo(sapdoccomponent dataObject)
        {
            this.dataObject = dataObject;
        }

        /// <summary>
        /// This constructor reads the dmsDataSource setting and calls the database, so use it only
        /// for components about to be stored. Both dates start equal to currentDate, and Status
        /// starts Online.
        /// </summary>
        public DocumentComponentInfo(long docID, DateTime currentDate)
        {
            dataObject = new sapdoccomponent();

            CharSet = "";
            Version = "";
            ContentType = "";
            DateCreated = currentDate;
            DateModified = currentDate;

            // This will increment the key in the DB
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            CompId = da.GenerateKey("compid");

            DocId = docID;
            Status = DocumentStatus.Online;
        }

        public sapdoccomponent DataObject
        {
            get { return dataObject; }
        }

        public long DocId
        {
            get { return dataObject.archivelinkdocnum; }
            set { dataObject.archivelinkdocnum = value; }
        }

        // This is the internal OnBase unique ID for the document component
        public long CompId
        {
            get { return dataObject.compnum; }
            set { dataObject.compnum = value; }
        }

        // This is the SAP document component ID
        public String SAPCompId
        {
            get { return dataObject.sapcompid; }
            set { dataObject.sapcompid = value; }
        }

        public long OnBaseDocId
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public string CharSet
        {
            get { return dataObject.charset; }
            set { dataObject.charset = value; }
        }

        public string Version
        {
            get { return dataObject.version; }
            set { dataObject.version = value; }
        }

        public DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }

        public DateTime DateModified
        {
            get { return dataObject.datemodified; }
            set { dataObject.datemodified = value; }
        }

        public DocumentStatus Status
        {
            // The stored long is cast without a check, so a value outside 0 to 2 comes back as an
            // unnamed DocumentStatus.
            get { return (DocumentStatus)dataObject.status; }
            set { dataObject.status = Convert.ToInt64(value); }
        }

        public string ContentType
        {
            get { return dataObject.contenttype; }
            set { dataObject.contenttype = value; }
        }

        /// <summary>
        /// Returns the parent document for this component.
        /// </summary>
        /// <returns>The document that this component belongs to.</returns>
        public SAPDocumentInfo GetParentDocument()
        {
            // Nothing is cached: every call opens a new DataAccess and looks the document up by
            // DocId again.
            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            return da.GetDocument(this.DocId);
        }
    }
}
