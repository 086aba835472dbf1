using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaPublicAccessPageMap : AmModelBase {
        public override string TableName {
            get { return "amwpagemap"; }
        }

    }
}
