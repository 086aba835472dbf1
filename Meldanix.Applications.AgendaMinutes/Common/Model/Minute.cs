using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class Minute : AmModelBase {
        public override string TableName {
            get { return "amaieventorder"; }
        }

    }
}
