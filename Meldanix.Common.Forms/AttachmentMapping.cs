namespace Meldanix.Common.Forms
{
    public class AttachmentMapping
    {
        /// <summary>The keyword type the mapped value is stored in.</summary>
        public long KeyTypeNum { get; set; }

        public AttachmentMappingSource Source { get; set; }
    }
}
