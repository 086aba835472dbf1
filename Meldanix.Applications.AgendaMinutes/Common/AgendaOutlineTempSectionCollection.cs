using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineTempSectionCollection {
        public AgendaOutlineTempSectionCollection() { }
        public AgendaOutlineTempSectionCollection(object arg1) { }
        public void Add(object arg1) { throw new NotImplementedException(); }
        public object BackingElementList { get; set; }
        public object Cast() { throw new NotImplementedException(); }
    }
}
