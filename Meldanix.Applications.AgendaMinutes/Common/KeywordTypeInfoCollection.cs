using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class KeywordTypeInfoCollection {
        public void Add(object arg1) { throw new NotImplementedException(); }
    }
}
