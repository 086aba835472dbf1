using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class RollCall : AmModelBase {
        public override string TableName {
            get { return "amrollcall"; }
        }

    }
}
