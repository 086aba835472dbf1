using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    public class AttachmentFormField : FormFieldBase
    {
        /// <summary>The document types the field takes attachments as.</summary>
        public List<AttachmentType> AttachmentTypes { get; } = new List<AttachmentType>();

        /// <summary>The field's own flags (the uffield row's flags, in attachment terms).</summary>
        public AttachmentFieldFlags AttachmentFlags { get; set; }
    }
}
