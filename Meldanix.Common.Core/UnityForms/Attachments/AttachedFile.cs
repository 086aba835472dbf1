/*
 * Describes one file attached to a form: its source, type, path and order. It also carries flags
 * that mark the file as new or as being deleted.
 */
namespace Meldanix.Common.Core.UnityForms.Attachments
{
    public class AttachedFile
    {
        public string ID { get; set; }
        public bool IsBeingDeleted { get; set; }
        public bool IsNew { get; set; }
        public string Path { get; set; }
        public long Sequence { get; set; }
        public Meldanix.Common.Forms.AttachmentSourceType Source { get; set; }
        public Meldanix.Common.Forms.AttachmentType Type { get; set; }
    }
}
