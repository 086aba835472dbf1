using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaText : AmModelBase {
        public override string TableName {
            get { return "amagendatext"; }
        }

    }
}
