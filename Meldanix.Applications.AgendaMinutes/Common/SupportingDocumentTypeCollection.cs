using System;
using System.Collections.Generic;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class SupportingDocumentTypeCollection : List<SupportingDocumentType> {
        public SupportingDocumentTypeCollection() { }
        public SupportingDocumentTypeCollection(IEnumerable<SupportingDocumentType> collection) : base(collection) { }
    }
}
