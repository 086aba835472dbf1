using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemFieldType : AmModelBase {
        public override string TableName {
            get { return "amaitypextexttype"; }
        }
        public long FieldType { get; set; }
        public string Name { get; set; }
        public bool IsTitleField { get; set; }
    }
}
