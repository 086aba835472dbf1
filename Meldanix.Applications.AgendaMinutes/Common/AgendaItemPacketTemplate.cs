/*
 * Plain settings of an agenda item packet template; only SelectedTextOverlays starts non-null, as
 * an empty collection, so overlays can be added without creating it first.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaItemPacketTemplate {
        public int DocumentTypeId { get; set; }
        public object DocGenType { get; set; }
        public int DocumentTypeID { get; set; }
        public object Type { get; set; }
        public long ClosedDocumentTypeID { get; set; }
        public long FileTypeID { get; set; }
        public Meldanix.Applications.AgendaMinutes.Common.Model.TextOverlayItemCollection SelectedTextOverlays { get; set; } = new Meldanix.Applications.AgendaMinutes.Common.Model.TextOverlayItemCollection();
    }
}
