namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class ContactInfo : AmModelBase {
        public override string TableName {
            get { return "amcontactinfo"; }
        }
    }
}
