using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// Represents an individual prf packet xufform object
    /// associated with a prf packet
    /// </summary>
    public sealed class PrfPacketXufform : DataObjectContainer<prfpacketxufform>
    {
        /// <summary>
        /// The document type ID and name and the template name are not stored in the data object;
        /// they are set separately and kept only in memory.
        /// </summary>
        private long _documentTypeID;

        private string _documentTypeName;

        private string _unityFormTemplateName;

        /// <summary>
        /// Gets/Sets the document id of the templates doc type
        /// </summary>
        public long DocumentTypeID
        {
            get => this._documentTypeID;
            set => this._documentTypeID = value;
        }

        /// <summary>
        /// Gets/Sets the name of the document type
        /// </summary>
        public string DocumentTypeName
        {
            get => this._documentTypeName;
            set => this._documentTypeName = value;
        }

        /// <summary>
        /// Gets/Sets the expiration days of the template
        /// </summary>
        public long ExpirationDays
        {
            get => base.dataObject.expirationdays;
            set => base.dataObject.expirationdays = value;
        }

        /// <summary>
        /// Gets/Sets the required flag for the template
        /// </summary>
        public long IsRequired
        {
            // Stored as a number rather than a bool, following the data object's column type.
            get => base.dataObject.isrequired;
            set => base.dataObject.isrequired = value;
        }

        /// <summary>
        /// Gets/Sets the prf packet id of the template
        /// </summary>
        public long PacketID
        {
            get => base.dataObject.prfpacketnum;
            set => base.dataObject.prfpacketnum = value;
        }

        /// <summary>
        /// Gets/Sets the sequence id for the template used in ordering particular forms
        /// </summary>
        public long SequenceID
        {
            get => base.dataObject.seqnum;
            set => base.dataObject.seqnum = value;
        }

        /// <summary>
        /// Gets/Sets the unity form template id of the unity form
        /// </summary>
        public long UnityFormTemplateID
        {
            get => base.dataObject.ufformnum;
            set => base.dataObject.ufformnum = value;
        }

        /// <summary>
        /// Gets/Sets the unity form template name of the unity form
        /// </summary>
        public string UnityFormTemplateName
        {
            get => this._unityFormTemplateName;
            set => this._unityFormTemplateName = value;
        }
    }
}
