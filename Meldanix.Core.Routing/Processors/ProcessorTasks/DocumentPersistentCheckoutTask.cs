using Meldanix.Common;

namespace Meldanix.Core.Routing.Processors.ProcessorTasks
{
    /// <summary>
    /// A processor task to check out the default rendition of a given document as a persistent checkout.
    /// </summary>
    public class DocumentPersistentCheckoutTask : IProcessorTask
    {
        private readonly Document _document;
        private readonly string _checkoutComment;
        private CheckOutItemPersistent _checkOutItem;

        /// <summary>
        /// Constructs a new instance of <see cref="DocumentPersistentCheckoutTask"/>
        /// </summary>
        /// <param name="document">The document</param>
        /// <param name="checkoutComment">The comment for the checkout.</param>
        public DocumentPersistentCheckoutTask(Document document, string checkoutComment)
        {
            Guard.VerifyArgumentNotNull(document);

            _document = document;
            _checkoutComment = checkoutComment;
        }

        /// <inheritdoc/>
        public bool Execute()
        {
            // Per-type persistent checkout configuration is bypassed so the checkout works even
            // when the document type does not allow it.
            using (_document.Session.Security.OverrideDocumentTypeAllowPersistentCheckoutConfiguration())
            {
                CheckOutItemPersistent.CheckOutStatus checkOutStatus;
                // A false result, such as when the document is already checked out, makes the
                // transaction stop and roll back.
                return CheckOutItemPersistent.TryCheckOut(
                    _document.Session,
                    _document,
                    _checkoutComment,
                    out _checkOutItem,
                    out checkOutStatus,
                    CheckOutItemPersistent.CheckOutItemType.Standard);
            }
        }

        /// <inheritdoc/>
        public void Rollback()
        {
            // _checkOutItem is null when the checkout never produced an item, so there is nothing
            // to undo in that case.
            _checkOutItem?.TryUndo();
        }
    }
}
