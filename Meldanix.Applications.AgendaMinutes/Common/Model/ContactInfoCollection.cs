/*
 * Contact-info list, built empty, from given models, or one model per element-list row that
 * becomes its backing element.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class ContactInfoCollection : AmModelListBase<ContactInfo> {
        public ContactInfoCollection() { }
        public ContactInfoCollection(IEnumerable<ContactInfo> collection) : base(collection) { }
        public ContactInfoCollection(ElementList elements) : base(elements) { }
    }
}
