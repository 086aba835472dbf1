using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemFieldTypeCollection {
        public AgendaItemFieldTypeCollection(object arg1) { }
        public object Find(object arg1) { throw new NotImplementedException(); }
        public void Remove(object arg1) { throw new NotImplementedException(); }
        public AgendaItemFieldType FirstOrDefault(Delegate arg1) { throw new NotImplementedException(); }
        public object BackingElementList { get; set; }
    }
}
