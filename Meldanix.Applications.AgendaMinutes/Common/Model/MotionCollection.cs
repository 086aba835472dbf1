using System;
using System.Collections.Generic;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MotionCollection : List<Motion> {
        public MotionCollection() { }
        public MotionCollection(IEnumerable<Motion> collection) : base(collection) { }
    }
}
