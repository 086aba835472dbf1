using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// An agenda item type's link to a field (text type) it carries (amaitypextexttype). The
    /// values are kept in the backing element under the link table's column names, so the row is
    /// saved and found by them.
    /// </summary>
    public class LinkAgendaItemTypeToFields : AmModelBase {
        [Flags]
        public enum AgendaFieldFlags : long {
            None = 0,
            // The field whose value is the item's title; no caller or data gives its bit.
            IsTitleField = 0x1,
        }

        public override string TableName {
            get { return "amaitypextexttype"; }
        }

        public long AgendaItemTypeId {
            get { return BackingElement.GetRequestProperty("agendaitemtypenum", 0L); }
            set { BackingElement.SetProperty("agendaitemtypenum", value); }
        }
        public long FieldId {
            get { return BackingElement.GetRequestProperty("texttypenum", 0L); }
            set { BackingElement.SetProperty("texttypenum", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        public bool IsTitleField {
            get { return (Flags & (long)AgendaFieldFlags.IsTitleField) != 0; }
            set {
                Flags = value ? Flags | (long)AgendaFieldFlags.IsTitleField : Flags & ~(long)AgendaFieldFlags.IsTitleField;
            }
        }
    }
}
