using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MotionCollection {
        public MotionCollection(object arg1) { }
    }
}
