namespace Meldanix.Common.Forms
{
    public enum AttachmentSourceType
    {
        NewAttachment,
        LocalUploaded,
        OnBase,
        None,
        // An attachment read back from the form's stored attachment table.
        TABLE
    }
}
