using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AttachmentCopyOptions {
        public object CopyType { get; set; }
        public object AttachmentList { get; set; }
    }
}
