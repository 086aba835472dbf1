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
        /// <summary>Agenda or minutes packet (PacketTypes).</summary>
        public long PacketType {
            get { return BackingElement.GetRequestProperty("packettype", 0L); }
            set { BackingElement.SetProperty("packettype", value); }
        }
        /// <summary>How the packet's items are labelled (LabelingScheme).</summary>
        public long LabelingScheme {
            get { return BackingElement.GetRequestProperty("labelingscheme", 0L); }
            set { BackingElement.SetProperty("labelingscheme", value); }
        }
        /// <summary>The text overlays chosen for the template, as its entity lists them.</summary>
        public TextOverlayItemCollection SelectedTextOverlays {
            get { return new TextOverlayItemCollection(BackingElement.GetRequestProperty("SelectedTextOverlayList", (Meldanix.Types.ElementList)null)); }
        }
    }
}
