using Meldanix.Core.Signatures;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Common.Core.Signatures
{
    /// <summary>
    /// One signature applied to one revision and file type of a document, held in its
    /// signatureinstance row.
    /// </summary>
    public class SignatureInstance : CoreDataObjectContainerDataSourceBased<signatureinstance>
    {
        private SignatureDefinition _signatureDefinition;

        public SignatureInstance()
        {
        }

        public SignatureInstance(string dataSourceName, signatureinstance instance)
            : base(instance)
        {
            DataSourceName = dataSourceName;
        }

        /// <summary>
        /// A signature instance of a row the disconnected client keeps, which stays reachable
        /// through <see cref="DisconnectedDataObject"/>.
        /// </summary>
        public SignatureInstance(string dataSourceName, signatureinstance instance, ISignatureDataObject disconnectedDataObject)
            : this(dataSourceName, instance)
        {
            DisconnectedDataObject = disconnectedDataObject;
        }

        /// <summary>The disconnected client's own row of this instance; null for a server row.</summary>
        public ISignatureDataObject DisconnectedDataObject { get; private set; }

        /// <summary>The ID of the document that holds the signature's image.</summary>
        public long SignatureImageDocumentID
        {
            get { return dataObject.sigitemnum; }
            set { dataObject.sigitemnum = value; }
        }

        /// <summary>The ID of the signed document.</summary>
        public long SignedDocumentID
        {
            get { return dataObject.itemnum; }
            set { dataObject.itemnum = value; }
        }

        public long SignedDocumentRevisionNumber
        {
            get { return dataObject.docrevnum; }
            set { dataObject.docrevnum = value; }
        }

        /// <summary>The file type number of the signed rendition.</summary>
        public long SignedDocumentFileType
        {
            get { return dataObject.filetypenum; }
            set { dataObject.filetypenum = value; }
        }

        public string Hash
        {
            get { return dataObject.sighash; }
            set { dataObject.sighash = value; }
        }

        /// <summary>When the signature was applied (data source time).</summary>
        public System.DateTime Date
        {
            get { return dataObject.sigdate; }
            set { dataObject.sigdate = value; }
        }

        public long SignedByUserID
        {
            get { return dataObject.usernum; }
            set { dataObject.usernum = value; }
        }

        /// <summary>The definition's flags when the signature was applied.</summary>
        public long SignatureDefinitionFlags
        {
            get { return dataObject.sigdefflags; }
            set { dataObject.sigdefflags = value; }
        }

        public long SignatureDefinitionHashType
        {
            get { return dataObject.hashtype; }
            set { dataObject.hashtype = value; }
        }

        public long SignatureDefinitionSignatureType
        {
            get { return dataObject.signaturetypenum; }
            set { dataObject.signaturetypenum = value; }
        }

        /// <summary>
        /// The definition the row names (sigdefnum); read from the data source the first time it
        /// is asked for, unless one was set.
        /// </summary>
        public SignatureDefinition SignatureDefinition
        {
            get
            {
                if (_signatureDefinition == null && dataObject.sigdefnum != 0 && DataSourceName != null)
                {
                    _signatureDefinition = SignatureDataAccessRegistry.Instance.GetService().Create(DataSourceName).GetSignatureDefinitionByID(dataObject.sigdefnum);
                }
                return _signatureDefinition;
            }
            set
            {
                _signatureDefinition = value;
                dataObject.sigdefnum = value == null ? 0 : value.ID;
            }
        }

        /// <summary>
        /// A stored signature instance row; the disconnected client's SignatureInstanceDataObject
        /// is one.
        /// </summary>
        public interface ISignatureDataObject
        {
        }
    }
}
