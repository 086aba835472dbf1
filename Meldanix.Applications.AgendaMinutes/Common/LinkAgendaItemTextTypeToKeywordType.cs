using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    /// <summary>The mapping of an agenda item type's field (its link to a text type) to a keyword type
    /// (amtexttypexkeymap). The values are kept in the backing element under the table's column names.</summary>
    public class LinkAgendaItemTextTypeToKeywordType : AmModelBase {
        public override string TableName {
            get { return "amtexttypexkeymap"; }
        }

        /// <summary>The item type's field link (aitypextxttypenum) the mapping belongs to.</summary>
        public long FieldLinkId {
            get { return BackingElement.GetRequestProperty("aitypextxttypenum", 0L); }
            set { BackingElement.SetProperty("aitypextxttypenum", value); }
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
