using System;

namespace Meldanix.Common.Core.AgendaMinutes.UnityForms {
    public class DataFormField {
        public object FieldSource { get; set; }
        public object ConvertFallback { get; set; }
        public long ID { get; set; }
        public object AttachmentTypes { get; set; }
    }
}
