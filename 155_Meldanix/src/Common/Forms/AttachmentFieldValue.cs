namespace Meldanix.Common.Forms
{
    public class AttachmentFieldValue
    {
    }
}
