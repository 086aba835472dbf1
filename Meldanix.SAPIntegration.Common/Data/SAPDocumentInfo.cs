using System;
using System.Configuration;
using FenteLor;

namespace Meldanix.SAPIntegration.Common.Data
{
    public class SAPDocumentInfo
    {
        private readonly sapdocument dataObject;
        private string _accessString;
        private DocumentComponentInfoList _componentInfoList;

        public SAPDocumentInfo()
        {
            this.dataObject = new sapdocument();
            _accessString = null;
        }

        public SAPDocumentInfo(sapdocument dataObject)
        {
            this.dataObject = dataObject;
            _accessString = null;
        }

        /// <summary>
        /// Builds and keys a new document. Protection comes from DocProt when it is given, and
        /// otherwise from the "DefaultProtection" config entry.
        /// </summary>
        public SAPDocumentInfo(string ContRep, string DocID, string DocProt, DateTime CurrentDate)
        {
            this.dataObject = new sapdocument();
            _accessString = null;

            DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            // The default is read first and DocProt overrides it. The config entry must exist even
            // when DocProt is supplied.
            Access = ALUtils.AcquireAccessMode(DataAccess.ConfigInfo["DefaultProtection"].ToString());
            if (DocProt != null)
            {
                Access = ALUtils.AcquireAccessMode(DocProt);
            }
            // This will increment the key in the DB
            long docID = da.GenerateKey("docid");
            //Set creation date.
            this.DateCreated = CurrentDate;
            this.DateModified = CurrentDate;

            // Resolved through the repository list; an unknown ContRep throws here, before the ID
            // is assigned.
            this.Repository = ContRep;
            this.Status = DocStatus.Online;
            this.SAPDocID = DocID;
            this.Repository = ContRep;
            this.ID = docID;
        }

        public long ID
        {
            get { return dataObject.archivelinkdocnum; }
            set { dataObject.archivelinkdocnum = value; }
        }

        // SAP Document ID.
        public string SAPDocID
        {
            get { return dataObject.sapdocid; }
            set { dataObject.sapdocid = value; }
        }

        // Creation Date of the Document
        public DateTime DateCreated
        {
            get { return dataObject.datecreated; }
            set { dataObject.datecreated = value; }
        }

        // Modified date of the document.
        public DateTime DateModified
        {
            get { return dataObject.datemodified; }
            set { dataObject.datemodified = value; }
        }

        public sapdocument DataObject
        {
            get { return dataObject; }
        }

        public long RetentionActive
        {
            get { return dataObject.retentionactive; }
            set { dataObject.retentionactive = value; }
        }

        // Container Repository ID
        public string Repository
        {
            // Looks up repositories on every read; an unknown RepositoryId throws
            // NullReferenceException.
            get
            {
                var dataAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                RepositoryInfo repositoryInfo = dataAccess.GetRepositories().Find(this.RepositoryId);
                return repositoryInfo.Name;
            }
            set
            {
                var dataAccess = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                // Finds the repository by name, ignoring case, with one database query per
                // assignment.
                RepositoryInfo repositoryInfo = dataAccess.GetRepositories().Find(value);
                dataObject.repositorynum = repositoryInfo.ID;
            }
        }

        public long RepositoryId
        {
            get
            {
                return Convert.ToInt64(dataObject.repositorynum);
            }
        }

        // Status of the document; Online, Offline, Deleted
        public DocStatus Status
        {
            get { return (DocStatus) Convert.ToInt32(dataObject.status); }
            set { dataObject.status = Convert.ToInt64(value); }
        }

        // This is the SAP access mode that tells SAP what kind of access the user should have to the document.

        public ALUtils.AccessMode Access
        {
            get { return (ALUtils.AccessMode) Convert.ToInt32(dataObject.accessflags); }
            set { dataObject.accessflags = Convert.ToInt64(value); }
        }

        /// <summary>
        /// Cached the first time it is read; changing Access later does not refresh the string.
        /// </summary>
        public string AccessString
        {
            get
            {
                if (_accessString == null)
                {
                    _accessString = ALUtils.AcquireAccessMode(this.Access);
                }
                return _accessString;

            }
        }

        /// <summary>
        /// Gets or sets the list of components for this document
        /// </summary>
        /// <remarks>
        /// Pages of a document in SAP are referred to as components, so for documents
        /// that are composed of multiple pages, the Components contains an item for each 
        /// page.
        /// 
        /// Note: you may want to cache these results in higher level operations as this method
        /// can be expensive on a per document basis given it must go and query the DB each
        /// time.
        /// </remarks>
        public DocumentComponentInfoList Components
        {
            get
            {
                DocumentComponentInfoList retVal;
                // Loaded once and then reused, so components stored after the first read are not
                // seen until the property is assigned again.
                if (_componentInfoList == null)
                {
                    DataAccess da = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
                    retVal = da.GetDocumentComponents(this.ID);
                    _componentInfoList = retVal;
                }
                else
                {
                    retVal = _componentInfoList;
                }

                return retVal;

            }
            set
            {
                _componentInfoList = value;
            }
        }

		#region Nested type: DocStatus

		public enum DocStatus
		{
			Online = 0,
			Offline = 1,
			Deleted = 2,
			Open = 3,
			active = 4,
		}

		#endregion
	}
}
