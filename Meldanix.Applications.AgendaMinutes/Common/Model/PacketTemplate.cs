using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class PacketTemplate : AmModelBase {
        public override string TableName {
            get { return "ampackettemplate"; }
        }

    }
}
