using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemAttachment : AmModelBase {
        public override string TableName {
            get { return "amagendaitemact"; }
        }

        public long DocumentId { get; set; }
    }
}
