namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The state of the document an attachment field value points at. Callers name each state
    /// under more than one name; names of one state share its value.
    /// </summary>
    public enum AttachmentDocumentStatus
    {
        Ok = 0,
        DOCUMENT_EXISTS = Ok,
        Active = Ok,
        Deleted = 1,
        DOCUMENT_DELETED = Deleted,
        ErrorMissingDocument = 2,
        DOCUMENT_NOT_FOUND = ErrorMissingDocument,
        Missing = ErrorMissingDocument
    }
}
