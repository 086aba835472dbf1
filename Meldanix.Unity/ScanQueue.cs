using System.Runtime.Serialization;
using Meldanix.Unity;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides information about an available scan queue.
    /// </summary>
    [DataContract(Namespace = EnhancedUnityObject.Namespace)]
    public sealed class ScanQueue : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        private DocumentType _documentType = null;

        /// <summary>
        /// Gets the default document type of the scan queue.
        /// </summary>
        [IgnoreDataMember]
        public DocumentType DefaultDocumentType
        {
            get
            {
                // Resolved once from DefaultDocumentTypeID and kept; a null result is not cached,
                // so a miss is retried on every read.
                return _documentType ?? (_documentType = Application.Core.DocumentTypes.Find(DefaultDocumentTypeID));
            }
            internal set
            {
                // Null is ignored, so the existing type and ID are kept rather than cleared.
                if (value != null)
                {
                    _documentType = value;
                    // The ID is kept in step with the object so it serializes correctly, because
                    // the object itself is not a data member.
                    DefaultDocumentTypeID = value.ID;
                }
            }
        }
        
        private Icon _icon = null;

        /// <summary>
        /// Gets the icon of the scan queue.
        /// </summary>
        [IgnoreDataMember]
        public Icon Icon
        {
            get
            {
                // Built on first read from the serialized icon IDs; setting Icon to null makes it
                // rebuild on the next read.
                return _icon ?? (_icon = new Icon(Application, IconID, IconBitmapID));
            }
            internal set
            {
                _icon = value;
            }
        }
        
        /// <summary>
        /// Gets the scan queue ID.
        /// </summary>
        [DataMember]
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the name of the scan queue.
        /// </summary>
        [DataMember]
        public string Name { get; internal set; }

        #region Internal Components

        /// <summary>
        /// These IDs are the serialized form; DefaultDocumentType and Icon are derived from them on
        /// read.
        /// </summary>
        [DataMember]
        internal long DefaultDocumentTypeID { get; set; }
        
        [DataMember]
        internal long IconBitmapID { get; set; }
        
        [DataMember]
        internal long IconID { get; set; }

        #endregion Internal Components

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScanQueue"/> class. This method is intended for use 
        /// by <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="app"></param>
        internal ScanQueue(Application app)
            : base(app)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Gets the batches in this scan queue.
        /// </summary>
        /// <returns>A <see cref="Meldanix.Unity.ScanBatchList" /> containing the batches in this scan queue.</returns>
        public ScanBatchList GetBatches()
        {
            // Batches are queried live by ID on each call, not cached.
            return Application.CoreContext.ScanQueueServiceAccess.GetScanBatchesByScanQueue(this.ID);
        }

        /// <summary>
        /// Gets the document types this scan queue has in common with the batches in the queue.
        /// </summary>
        /// <returns></returns>
        public DocumentTypeList GetScanQueueDocumentTypes()
        {
            return Application.CoreContext.ScanQueueServiceAccess.GetScanQueueDocumentTypes(this.ID);
        }
    }
}
