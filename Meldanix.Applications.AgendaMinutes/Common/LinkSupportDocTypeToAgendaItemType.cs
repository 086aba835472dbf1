/*
 * Links an agenda item type to a supporting document type it accepts; both ids and the flags are
 * kept in the backing element under the amaitypexsupportdoctype column names.
 */
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>An agenda item type's link to a supporting document type it accepts (amaitypexsupportdoctype).</summary>
    public class LinkSupportDocTypeToAgendaItemType : AmModelBase {
        public override string TableName {
            get { return "amaitypexsupportdoctype"; }
        }

        /// <summary>
        /// Read with 0 passed to the element as the default.
        /// </summary>
        public long AgendaItemTypeId {
            get { return BackingElement.GetRequestProperty("agendaitemtypenum", 0L); }
            set { BackingElement.SetProperty("agendaitemtypenum", value); }
        }
        public long SupportDocTypeId {
            get { return BackingElement.GetRequestProperty("amsuppdoctypenum", 0L); }
            set { BackingElement.SetProperty("amsuppdoctypenum", value); }
        }
        /// <summary>
        /// Stored as a raw number; nothing here gives meaning to its bits.
        /// </summary>
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
    }
}
