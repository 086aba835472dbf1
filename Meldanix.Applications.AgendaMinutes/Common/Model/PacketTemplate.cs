using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class PacketTemplate : AmModelBase {
        public override string TableName {
            get { return "ampackettemplate"; }
        }

        public bool ExcludeClosedAgendaItems { get; set; }
        public bool ExcludeClosedSections { get; set; }
        public bool IncludeBookmarks { get; set; }
        public bool IncludeConfidential { get; set; }
    }
}
