/*
 * Holds one attachment's state, set once in the constructor: every property has a private setter
 * and no member but the constructor assigns one, so a value never changes after it is built.
 */
namespace Meldanix.Common.Forms
{
    /// <summary>
    /// One document attached to a form's attachment field: its attachment type, the document,
    /// the document's state and its place in the field's order.
    /// </summary>
    public class AttachmentFieldValue
    {
        /// <summary>
        /// Builds a value for an attachment that is neither newly added nor being deleted, passing
        /// false for both flags.
        /// </summary>
        public AttachmentFieldValue(AttachmentType attachmentType, long documentID, string name,
            AttachmentDocumentStatus documentStatus, long sequenceNumber, AttachmentSourceType source)
            : this(attachmentType, documentID, name, documentStatus, sequenceNumber, source, false, false)
        {
        }

        /// <summary>
        /// Sets each property from its argument as given; nothing is checked, so a null name or
        /// attachment type is kept.
        /// </summary>
        public AttachmentFieldValue(AttachmentType attachmentType, long documentID, string name,
            AttachmentDocumentStatus documentStatus, long sequenceNumber, AttachmentSourceType source,
            bool isNew, bool isBeingDeleted)
        {
            AttachmentType = attachmentType;
            DocumentID = documentID;
            Name = name;
            DocumentStatus = documentStatus;
            SequenceNumber = sequenceNumber;
            Source = source;
            IsNew = isNew;
            IsBeingDeleted = isBeingDeleted;
        }

        public AttachmentType AttachmentType { get; private set; }
        public long DocumentID { get; private set; }
        public string Name { get; private set; }
        public AttachmentDocumentStatus DocumentStatus { get; private set; }
        public long SequenceNumber { get; private set; }
        public AttachmentSourceType Source { get; private set; }
        public bool IsNew { get; private set; }
        public bool IsBeingDeleted { get; private set; }
    }
}
