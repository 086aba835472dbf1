namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class TextOverlay : AmModelBase {
        public override string TableName {
            get { return "amtextoverlay"; }
        }
    }
}
