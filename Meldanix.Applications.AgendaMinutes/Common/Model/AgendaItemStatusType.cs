/*
 * Models an agenda item status row, whose default mark is bit 1 of its flags column.
 */
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// An agenda item status (an amaistatustype row); flag bit 1 marks the default status.
    /// </summary>
    public class AgendaItemStatusType : AmModelBase {
        public AgendaItemStatusType() {
        }

        public AgendaItemStatusType(Element element) {
            SetBackingElement(element);
        }

        public override string TableName {
            get { return "amaistatustype"; }
        }

        protected override string IdColumn {
            get { return "amaistatustypenum"; }
        }

        /// <summary>
        /// Raw bit field; IsDefault below reads and writes its lowest bit.
        /// </summary>
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }

        public bool IsDefault {
            get { return (Flags & 1L) != 0; }
            // Changes only bit 1 and keeps the rest: Flags 6 set to true gives 7, and setting it
            // back to false gives 6 again.
            set { Flags = value ? Flags | 1L : Flags & ~1L; }
        }
    }
}
