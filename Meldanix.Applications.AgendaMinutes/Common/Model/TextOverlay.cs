namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class TextOverlay : AmModelBase {
        public override string TableName {
            get { return "amtextoverlay"; }
        }
        public string FontName { get; set; }
        public string Text { get; set; }
        public bool Selected { get; set; }
    }
}
