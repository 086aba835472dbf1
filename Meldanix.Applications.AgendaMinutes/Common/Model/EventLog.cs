using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class EventLog : AmModelBase {
        public override string TableName {
            get { return "ameventlog"; }
        }

    }
}
