using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common.Forms;

namespace Meldanix.Common.Core.UnityForms.Attachments
{
    /// <summary>
    /// The documents attached to one attachment field of a form instance.
    /// </summary>
    public class AttachmentCollection : Collection<AttachmentFieldValue>
    {
        /// <summary>
        /// The attachments of the field whose attachment type is <paramref name="type"/> (the same
        /// attached document type number), in the collection's order.
        /// </summary>
        public IList<AttachmentFieldValue> GetAttachmentsForType(AttachmentType type)
        {
            return this.Where(a => a.AttachmentType != null && type != null
                                   && a.AttachmentType.AttachedDocTypeNum == type.AttachedDocTypeNum).ToList();
        }
    }
}
