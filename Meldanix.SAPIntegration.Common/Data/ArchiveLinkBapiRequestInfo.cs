namespace Meldanix.SAPIntegration.Common.Data
{
    using System;
    using FenteLor;

    /// <summary>
    /// Summary description for ArchiveLinkBapiRequestInfo.
    /// </summary>
    public class ArchiveLinkBapiRequestInfo
    {
        /// <summary>
        /// Only ItemNum, BarCode, BatchNum, Status, ErrorStatus and ErrorDesc are stored in the
        /// row; Repository, SAPDocID, ContentType and StoreDate live only in this object.
        /// </summary>
        private readonly sapbarcode _dataObject;
        /// <summary>
        /// These fields start as empty strings, not null.
        /// </summary>
        private string _rep = "";
        private string _sapDocID = "";
        private string _contentType = "";
        private string _storedate = "";

        public ArchiveLinkBapiRequestInfo()
        {
            _dataObject = new sapbarcode();
        }

        /// <summary>
        /// This Constructor allows the calling code to create a new ArchiveLinkBapiRequestInfo object
        /// from a sapbarcode object that is created from the query from the Meldanix.Data.DataAccess class. This
        /// constructor makes it possible to add more helper functionality to a dataObject, furthermore, changes to
        /// the dataobject shema would be localized into this class.
        /// </summary>
        /// <param name="dataObject">The object from which to derive the properties of the ArchiveLinkBapiRequestInfo</param>
        public ArchiveLinkBapiRequestInfo(sapbarcode dataObject)
        {
            // The row is shared with the caller and not copied.
            _dataObject = dataObject;
        }

        /// <summary>
        /// Exposed as the base DataObject type, so callers must cast to reach the sapbarcode
        /// fields.
        /// </summary>
        public Meldanix.Data.DataObject DataObject
        {
            get
            {
                return _dataObject;
            }
        }

        public long ItemNum
        {
            get { return _dataObject.itemnum; }
            set { _dataObject.itemnum = value; }
        }

        /// <summary>
        /// Gets or sets the barCode associated with this BapiRequest object. 
        /// </summary>
        public string BarCode
        {
            get { return _dataObject.barcode; }
            set { _dataObject.barcode = value; }
        }

        /// <summary>
        /// Gets or sets the batch number associated with this BapiRequest object. 
        /// </summary>
        public long BatchNum
        {
            get { return _dataObject.batchnum; }
            set { _dataObject.batchnum = value; }
        }

        /// <summary>
        /// Gets or sets the the status associated with this BapiRequest object. 
        /// </summary>
        public LinkStatusCode Status
        {
            // Casts the stored long; values other than 0 to 2 give unnamed enum values.
            get { return (LinkStatusCode)_dataObject.status; }
            set { _dataObject.status = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Gets or sets the the error status associated with this BapiRequest object.
        /// </summary>
        public StatusCode ErrorStatus
        {
            get { return (StatusCode)_dataObject.errorstatus; }
            set { _dataObject.errorstatus = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Gets or sets the error description associated with this BapiRequest object.
        /// </summary>
        public string ErrorDesc
        {
            get { return _dataObject.errordesc; }
            set
            {
                // A null value throws here.
                int strLength = value.Length;
                if (strLength > 255)
                    strLength = 255;

                // Truncates to at most 255 characters, e.g. 300 characters in gives the first 255
                // kept.
                value = value.Substring(0, strLength);
                _dataObject.errordesc = value;
            }
        }

        /// <summary>
        /// The Repository the BAPI request should be stored in
        /// </summary>
        public string Repository
        {
            get { return _rep; }
            set { _rep = value; }
        }

        /// <summary>
        /// SAP Document ID
        /// </summary>
        public string SAPDocID
        {
            get { return _sapDocID; }
            set { _sapDocID = value; }
        }

        /// <summary>
        /// ContentType
        /// </summary>
        public string ContentType
        {
            get { return _contentType; }
            set { _contentType = value; }
        }

        /// <summary>
        /// Date Doc is stored
        /// </summary>
        public string StoreDate
        {
            get { return _storedate; }
            set { _storedate = value; }
        }

        /// <summary>
        /// Structure for the Batch Link Status Code
        /// </summary>
        public enum LinkStatusCode
        {
            /// <summary>
            /// Stored numerically, so these values must not be renumbered.
            /// </summary>
            Pending = 0,
            CreatedButNotLinked = 1,
            Linked = 2,
            llNew = 3,
            // The state the content server (136) gives a request while it links it, and its lock row.
            llProcessing = 4,
        }

        /// <summary>
        /// Structure for the Batch Status Code
        /// </summary>
        public enum StatusCode
        {
            /// <summary>
            /// Stored numerically, so these values must not be renumbered.
            /// </summary>
            NoError = 0,
            Error = 1,
            bsNoError = 2,
            bsError = Error,
        }
    }
}
