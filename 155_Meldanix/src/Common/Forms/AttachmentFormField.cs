using System.Collections.Generic;

namespace Meldanix.Common.Forms
{
    public class AttachmentFormField : FormFieldBase
    {
        /// <summary>The document types the field takes attachments as.</summary>
        public List<AttachmentType> AttachmentTypes { get; } = new List<AttachmentType>();
    }
}
