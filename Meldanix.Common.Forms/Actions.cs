namespace Meldanix.Common.Forms
{
    /// <summary>
    /// What a form field log entry records (stored in the entry's action column). Callers name
    /// some actions under more than one name; names of one action share its value.
    /// </summary>
    public enum Actions : long
    {
        Added = 1,
        Deleted = 2,
        Modified = 3,
        FormDocumentFieldValueChanged = Modified,
        Attached = 4,
        AttachDocument = Attached,
        FormDocumentAttachmentAdded = Attached,
        Detached = 5,
        DetachDocument = Detached,
        FormDocumentAttachmentRemoved = Detached,
        Error = 6,
        ActionFailed = Error,
        RevisionChanged = 7,
        ModifyingFormTemplate = RevisionChanged
    }
}
