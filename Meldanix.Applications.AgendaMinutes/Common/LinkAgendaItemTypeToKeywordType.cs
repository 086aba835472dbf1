using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The mapping of an agenda item type's column (aitypefieldid, e.g. its title) to a keyword type
    /// (amaitypekeymap). The values are kept in the backing element under the table's column names.</summary>
    public class LinkAgendaItemTypeToKeywordType : AmModelBase {
        public override string TableName {
            get { return "amaitypekeymap"; }
        }

        public long AgendaItemTypeId {
            get { return BackingElement.GetRequestProperty("agendaitemtypenum", 0L); }
            set { BackingElement.SetProperty("agendaitemtypenum", value); }
        }
        public long FieldId {
            get { return BackingElement.GetRequestProperty("aitypefieldid", 0L); }
            set { BackingElement.SetProperty("aitypefieldid", value); }
        }
        public long KeywordTypeId {
            get { return BackingElement.GetRequestProperty("keytypenum", 0L); }
            set { BackingElement.SetProperty("keytypenum", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
    }
}
