namespace Meldanix.Common.Core.UnityForms.Attachments
{
    public class AttachmentCollection
    {
        public void Add(Meldanix.Common.Forms.AttachmentFieldValue attachmentFieldValue)
        {
            throw new System.NotImplementedException();
        }
        public object FirstOrDefault(object arg0)
        {
            throw new System.NotImplementedException();
        }
        public System.Collections.Generic.IList<Meldanix.Common.Forms.AttachmentFieldValue> GetAttachmentsForType(object type)
        {
            throw new System.NotImplementedException();
        }
        public void Remove(object attachmentFieldValue)
        {
            throw new System.NotImplementedException();
        }
        public object ToList()
        {
            throw new System.NotImplementedException();
        }
    }
}
