namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemType : AmModelBase {
        public override string TableName {
            get { return "amagendaitemtype"; }
        }
    }
}
