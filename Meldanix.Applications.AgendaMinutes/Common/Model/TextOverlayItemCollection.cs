using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class TextOverlayItemCollection {
        public TextOverlayItemCollection(object arg1) { }
        public object BackingElementList { get; set; }
        public object Where(Delegate arg1) { throw new NotImplementedException(); }
        public bool ContainsOverlayOfType(object arg1) { throw new NotImplementedException(); }
        public object GetOverLaysOfType(object arg1) { throw new NotImplementedException(); }
        public object GetOverLaysOfType(long arg1, long arg2) { throw new NotImplementedException(); }
        public object GetTagsThatMatch(object arg1) { throw new NotImplementedException(); }
    }
}
