namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A media type of meeting recordings (mpmediatype), as the meeting type offers it.</summary>
    public class MediaType : AmModelBase {
        public override string TableName {
            get { return "mpmediatype"; }
        }

        protected override string IdColumn {
            get { return "mpmediatypenum"; }
        }

        public string Name {
            get { return BackingElement.GetProperty("mpmediatypename") as string; }
            set { BackingElement.SetProperty("mpmediatypename", value); }
        }
    }
}
