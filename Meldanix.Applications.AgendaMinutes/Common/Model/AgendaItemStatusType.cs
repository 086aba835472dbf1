namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemStatusType : AmModelBase {
        public override string TableName {
            get { return "amaistatustype"; }
        }
        public bool IsDefault { get; set; }
    }
}
