using System;

namespace Meldanix.Applications.Minutes.Common {
    public class ItemTypes {
        public void Add(object arg1) { throw new NotImplementedException(); }
    }
}
