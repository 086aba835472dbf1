using System;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    public class ScheduleItemBaseInfo {
        public scheduleitem ToDataObject() { throw new NotImplementedException(); }
    }
}
