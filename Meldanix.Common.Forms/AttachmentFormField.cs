using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    public class AttachmentFormField : FormFieldBase
    {
        /// <summary>The document types the field takes attachments as.</summary>
        public List<AttachmentType> AttachmentTypes { get; } = new List<AttachmentType>();

        /// <summary>The field's own flags (the uffield row's flags, in attachment terms).</summary>
        public AttachmentFieldFlags AttachmentFlags { get; set; }

        public bool AllowAttach => (AttachmentFlags & AttachmentFieldFlags.AllowAttach) != 0;

        public bool AllowRemove => (AttachmentFlags & AttachmentFieldFlags.AllowRemove) != 0;

        public bool ShouldRenderAsSortable => (AttachmentFlags & AttachmentFieldFlags.Sortable) != 0;
    }
}
