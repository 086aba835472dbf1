namespace Meldanix.Common.Forms
{
    public class AttachmentFileCollection
    {
    }
}
