using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineTemp : AmModelBase {
        public override string TableName {
            get { return "amagendaouttemp"; }
        }

        public string Name { get; set; }
        public long NumberTypeNum { get; set; }
    }
}
