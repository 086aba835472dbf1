using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineTemp : AmModelBase {
        public override string TableName {
            get { return "amagendaouttemp"; }
        }

    }
}
