namespace Meldanix.Common.Forms
{
    public class TemporaryAttachmentFile
    {
    }
}
