using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class SupportingDocumentTypeCollection {
        public SupportingDocumentTypeCollection(object arg1) { }
    }
}
