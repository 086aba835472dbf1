using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class ItemHistory : AmModelBase {
        public override string TableName {
            get { return "amitemhistory"; }
        }

    }
}
