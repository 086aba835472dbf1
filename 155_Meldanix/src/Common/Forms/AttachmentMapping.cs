namespace Meldanix.Common.Forms
{
    public class AttachmentMapping
    {
    }
}
