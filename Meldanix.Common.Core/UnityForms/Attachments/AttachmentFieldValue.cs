namespace Meldanix.Common.Core.UnityForms.Attachments
{
    public class AttachmentFieldValue
    {
        public object DocumentStatus { get; set; }
        public AttachmentFieldValue()
        {
        }
        public AttachmentFieldValue(object configuration, long id, string name, object status, long seqNum, object document, bool arg6, bool arg7)
        {
        }
    }
}
