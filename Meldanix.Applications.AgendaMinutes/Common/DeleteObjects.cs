using System;
using System.Collections.Generic;
using Meldanix.Applications.Minutes.Common;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class DeleteObjects : List<DeleteObject> {
        public bool ContainsSectionDeletes() { throw new NotImplementedException(); }
        public object GetSectionDeletes() { throw new NotImplementedException(); }
        public bool ContainsItemDeletes() { throw new NotImplementedException(); }
        public object GetItemDeletes() { throw new NotImplementedException(); }
        public bool ContainsMotionDeletes() { throw new NotImplementedException(); }
        public object GetMotionDeletes() { throw new NotImplementedException(); }
        public bool ContainsMotionVoteDeletes() { throw new NotImplementedException(); }
        public object GetMotionVoteDeletes() { throw new NotImplementedException(); }
        public bool ContainsMinuteDeletes() { throw new NotImplementedException(); }
        public object GetMinuteDeletes() { throw new NotImplementedException(); }
        public bool ContainsRollCallDeletes() { throw new NotImplementedException(); }
        public object GetRollCallDeletes() { throw new NotImplementedException(); }
    }
}
