using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>
    /// Which attachments of an agenda item are copied with it: by default, none, only the ones in
    /// AttachmentList (Selection), or the attachments only.
    /// </summary>
    public class AttachmentCopyOptions {
        public AttachmentCopyOptions() {
        }

        public AttachmentCopyOptions(AttachmentCopyType copyType) {
            CopyType = copyType;
        }

        public AttachmentCopyType CopyType { get; set; }
        public AgendaItemAttachmentCollection AttachmentList { get; set; } = new AgendaItemAttachmentCollection();
    }
}
