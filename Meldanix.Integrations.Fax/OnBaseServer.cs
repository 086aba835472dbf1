using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Integrations.Fax.Interfaces;
using Meldanix.Unity;

namespace Meldanix.Integrations.Fax
{
    /// <summary>
    /// The DMS the fax connector archives to, reached through the Unity API with the configured
    /// URL, user, password and data source: its document types, scan queues and keyword records
    /// for the remote configuration, and the archiving of the faxes the rules claim. Each call
    /// opens its own session and closes it.
    /// </summary>
    public class OnBaseServer
    {
        private readonly string _url;
        private readonly string _userName;
        private readonly string _password;
        private readonly string _dataSource;

        public OnBaseServer(FaxConnectorServiceConfiguration configuration)
            : this(configuration.OnBaseURL, configuration.OnBaseUserName, configuration.OnBasePassword)
        {
            _dataSource = configuration.OnBaseDataSource;
        }

        public OnBaseServer(string url, string userName, string password)
        {
            _url = url;
            _userName = userName;
            _password = password;
        }

        /// <summary>A document type as the remote configuration lists it.</summary>
        public class DocumentType
        {
            public long ID { get; set; }

            public string Name { get; set; }
        }

        /// <summary>A scan queue as the remote configuration lists it.</summary>
        public class ScanQueue
        {
            public long ID { get; set; }

            public string Name { get; set; }
        }

        /// <summary>A keyword record type of a document type.</summary>
        public class KeywordRecord
        {
            public long ID { get; set; }

            public string Name { get; set; }
        }

        /// <summary>Whether a session can be opened with the settings.</summary>
        public ServerStatus Ping()
        {
            try
            {
                using (connect())
                {
                    return ServerStatus.Valid;
                }
            }
            catch
            {
                return ServerStatus.DBServiceNotRunning;
            }
        }

        public List<DocumentType> DocumentTypes
        {
            get
            {
                using (Application application = connect())
                {
                    return toDocumentTypes(application.Core.DocumentTypes);
                }
            }
        }

        public List<ScanQueue> ScanQueues
        {
            get
            {
                using (Application application = connect())
                {
                    return application.Core.BatchManagement.ScanQueues
                        .Select(q => new ScanQueue { ID = q.ID, Name = q.Name }).ToList();
                }
            }
        }

        /// <summary>The document types of a scan queue; none when the queue is not found.</summary>
        public List<DocumentType> GetDocumentTypesForScanQueue(long scanQueueID)
        {
            using (Application application = connect())
            {
                Meldanix.Unity.ScanQueue scanQueue = application.Core.BatchManagement.ScanQueues.Find(scanQueueID);
                return scanQueue == null ? new List<DocumentType>() : toDocumentTypes(scanQueue.GetScanQueueDocumentTypes());
            }
        }

        /// <summary>The keyword record types of a document type by ID; none when it is not found.</summary>
        public Dictionary<long, KeywordRecord> GetKeywordRecordMapForDocumentType(long docTypeID)
        {
            using (Application application = connect())
            {
                Meldanix.Unity.DocumentType documentType = application.Core.DocumentTypes.Find(docTypeID);
                var map = new Dictionary<long, KeywordRecord>();
                if (documentType != null)
                {
                    foreach (KeywordRecordType recordType in documentType.KeywordRecordTypes)
                    {
                        map[recordType.ID] = new KeywordRecord { ID = recordType.ID, Name = recordType.Name };
                    }
                }
                return map;
            }
        }

        /// <summary>
        /// Stores a fax's attachments as the pages of a new document of the document type whose ID
        /// the rule's archive settings hold, dated with the fax's date.
        /// </summary>
        public void Archive(object archivalInfo, IFax fax)
        {
            long documentTypeID = Convert.ToInt64(archivalInfo);
            List<Stream> attachments = fax.Attachments;
            try
            {
                using (Application application = connect())
                {
                    Meldanix.Unity.DocumentType documentType = application.Core.DocumentTypes.Find(documentTypeID);
                    if (documentType == null)
                    {
                        throw new InvalidOperationException(string.Format("Document type {0} not found.", documentTypeID));
                    }

                    Storage storage = application.Core.Storage;
                    StoreNewDocumentProperties properties = storage.CreateStoreNewDocumentProperties(documentType, documentType.DefaultFileType);
                    properties.DocumentDate = fax.Date;
                    storage.StoreNewDocument(attachments.Select(stream => storage.CreatePageData(stream, "tif")).ToList(), properties);
                }
            }
            finally
            {
                foreach (Stream stream in attachments)
                {
                    stream.Dispose();
                }
            }
        }

        private Application connect()
        {
            return Application.Connect(Application.CreateOnBaseAuthenticationProperties(_url, _userName, _password, _dataSource));
        }

        private static List<DocumentType> toDocumentTypes(IEnumerable<Meldanix.Unity.DocumentType> documentTypes)
        {
            return documentTypes.Select(d => new DocumentType { ID = d.ID, Name = d.Name }).ToList();
        }
    }
}
