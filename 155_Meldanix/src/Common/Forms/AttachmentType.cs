namespace Meldanix.Common.Forms
{
    public class AttachmentType
    {
    }
}
