using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutline : AmModelBase {
        public override string TableName {
            get { return "amagendaoutline"; }
        }

    }
}
