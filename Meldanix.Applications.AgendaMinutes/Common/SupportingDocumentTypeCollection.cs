/*
 * Typed list of supporting document type models, created empty, from existing types, or from
 * element rows given to the base list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class SupportingDocumentTypeCollection : AmModelListBase<SupportingDocumentType> {
        public SupportingDocumentTypeCollection() { }
        public SupportingDocumentTypeCollection(IEnumerable<SupportingDocumentType> collection) : base(collection) { }
        public SupportingDocumentTypeCollection(ElementList elements) : base(elements) { }
    }
}
