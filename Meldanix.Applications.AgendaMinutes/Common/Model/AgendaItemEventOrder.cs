namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>The place of one event (minute, motion, roll call) in the order of an agenda item's events
    /// (amaieventorder).</summary>
    public class AgendaItemEventOrder : AmModelBase {
        public override string TableName {
            get { return "amaieventorder"; }
        }

        protected override string IdColumn {
            get { return "amaieventordernum"; }
        }

        public long AgendaItemID {
            get { return BackingElement.GetRequestProperty("agendaitemnum", 0L); }
            set { BackingElement.SetProperty("agendaitemnum", value); }
        }
        public long SequenceNumber {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
    }
}
