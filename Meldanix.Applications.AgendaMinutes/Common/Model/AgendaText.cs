namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>The value of one field (text type) of an agenda item (amagendatext). The values are kept in the
    /// backing element under the table's column names; the field's description is joined in from its text
    /// type when the texts are read.</summary>
    public class AgendaText : AmModelBase {
        public override string TableName {
            get { return "amagendatext"; }
        }

        protected override string IdColumn {
            get { return "agendatextnum"; }
        }

        public long AgendaItemId {
            get { return BackingElement.GetRequestProperty("agendaitemnum", 0L); }
            set { BackingElement.SetProperty("agendaitemnum", value); }
        }
        public long TextTypeId {
            get { return BackingElement.GetRequestProperty("texttypenum", 0L); }
            set { BackingElement.SetProperty("texttypenum", value); }
        }
        public string Value {
            get { return BackingElement.GetProperty("agendaitemtext") as string; }
            set { BackingElement.SetProperty("agendaitemtext", value); }
        }
        public string Description {
            get { return BackingElement.GetProperty("texttypenum.agendatextdesc") as string; }
        }
    }
}
