using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaText : AmModelBase {
        public override string TableName {
            get { return "amagendatext"; }
        }

        public long AgendaItemId { get; set; }
        public long TextTypeId { get; set; }
    }
}
