namespace Meldanix.Core.Applications.PaperlessRegistrationForms
{
    /// <summary>
    /// A PRF object that represents the document id and the handling of it.
    /// </summary>
    public sealed class PrfDocument
    {
        /// <summary>
        /// A plain holder that is not tied to a data object and holds just the ID and how the
        /// document is handled.
        /// </summary>
        private long _documentID;

        private PrfTypeOfDocument _typeOfItem;

        /// <summary>
        /// Gets/Sets the document id of the prf document
        /// </summary>
        public long ID
        {
            get => this._documentID;
            set => this._documentID = value;
        }

        /// <summary>
        /// Gets/Sets the type of document
        /// </summary>
        public PrfTypeOfDocument TypeOfItem
        {
            get => this._typeOfItem;
            set => this._typeOfItem = value;
        }
    }
}
