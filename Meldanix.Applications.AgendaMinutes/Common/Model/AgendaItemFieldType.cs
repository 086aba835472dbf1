using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemFieldType {
        public long Id { get; set; }
        public bool FieldType { get; set; }
    }
}
