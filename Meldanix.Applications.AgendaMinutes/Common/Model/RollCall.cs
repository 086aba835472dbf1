using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class RollCall : AmModelBase {
        public override string TableName {
            get { return "amrollcall"; }
        }

        public long AgendaItemID { get; set; }
        public long SectionID { get; set; }
        public long AgendaItemEventOrderID { get; set; }
    }
}
