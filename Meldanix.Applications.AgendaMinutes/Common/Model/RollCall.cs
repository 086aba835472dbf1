using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>A roll call of an agenda item (amrollcall). The values are kept in the backing element under the
    /// table's column names; the entries are the "rollcallitems" list the entity sets on it.</summary>
    public class RollCall : AmModelBase {
        public override string TableName {
            get { return "amrollcall"; }
        }

        public long AgendaItemID {
            get { return BackingElement.GetRequestProperty("agendaitemnum", 0L); }
            set { BackingElement.SetProperty("agendaitemnum", value); }
        }
        public long SectionID { get; set; }
        public long AgendaItemEventOrderID {
            get { return BackingElement.GetRequestProperty("amaieventordernum", 0L); }
            set { BackingElement.SetProperty("amaieventordernum", value); }
        }
        public RollCallItemCollection RollCallItems {
            get { return new RollCallItemCollection(BackingElement.GetRequestProperty("rollcallitems", new ElementList())); }
        }
    }
}
