namespace Meldanix.Common.Forms
{
    public class AttachmentCollection
    {
    }
}
