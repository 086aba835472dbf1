namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// One entry of the public access site's page map (amwpagemap): requests for the source page
    /// go to the destination page.
    /// </summary>
    public class AgendaPublicAccessPageMap : AmModelBase {
        public override string TableName {
            get { return "amwpagemap"; }
        }

        protected override string IdColumn {
            get { return "ampagemapnum"; }
        }

        public string Description {
            get { return BackingElement.GetRequestProperty("pagemapdesc", string.Empty); }
            set { BackingElement.SetProperty("pagemapdesc", value); }
        }
        public string Source {
            get { return BackingElement.GetRequestProperty("pagemapsrc", string.Empty); }
            set { BackingElement.SetProperty("pagemapsrc", value); }
        }
        public string Destination {
            get { return BackingElement.GetRequestProperty("pagemapdest", string.Empty); }
            set { BackingElement.SetProperty("pagemapdest", value); }
        }
    }
}
