using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaDocumentTemplateItemCollection {
        public AgendaDocumentTemplateItemCollection(object arg1) { }
    }
}
