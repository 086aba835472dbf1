namespace Meldanix.Common.Forms
{
    public enum AttachmentSourceType
    {
        NewAttachment,
        LocalUploaded,
        OnBase,
        None
    }
}
