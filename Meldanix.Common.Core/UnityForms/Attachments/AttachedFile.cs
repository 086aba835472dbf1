namespace Meldanix.Common.Core.UnityForms.Attachments
{
    public class AttachedFile
    {
        public string ID { get; set; }
        public bool IsBeingDeleted { get; set; }
        public bool IsNew { get; set; }
        public string Path { get; set; }
        public long Sequence { get; set; }
        public object Source { get; set; }
        public object Type { get; set; }
    }
}
