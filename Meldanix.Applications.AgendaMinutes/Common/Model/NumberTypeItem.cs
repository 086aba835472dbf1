using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class NumberTypeItem : AmModelBase {
        public override string TableName {
            get { return "amnumbertypeitem"; }
        }

        public long NumberTypeID { get; set; }
    }
}
