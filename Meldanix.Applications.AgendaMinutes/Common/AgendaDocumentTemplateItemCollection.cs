/*
 * A typed list of AgendaDocumentTemplate models on AmModelListBase, made empty, from any sequence,
 * or from an ElementList; all list behaviour comes from the base.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaDocumentTemplateItemCollection : AmModelListBase<AgendaDocumentTemplate> {
        public AgendaDocumentTemplateItemCollection() { }
        public AgendaDocumentTemplateItemCollection(IEnumerable<AgendaDocumentTemplate> collection) : base(collection) { }
        public AgendaDocumentTemplateItemCollection(ElementList elements) : base(elements) { }
    }
}
