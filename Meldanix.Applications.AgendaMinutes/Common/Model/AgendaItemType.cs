namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaItemType : AmModelBase {
        public override string TableName {
            get { return "amagendaitemtype"; }
        }
        public string Name { get; set; }
        public long TemplateId { get; set; }
    }
}
