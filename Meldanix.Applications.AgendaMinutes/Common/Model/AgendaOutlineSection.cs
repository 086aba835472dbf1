/*
 * Models a section of the amagendasection table. Name, outline, flags, parent, sequence and number
 * are read from and written to the backing element by column name, while child sections, text,
 * items, visibility flags and events live only on the object. As an ISequence, its position comes
 * from the seqnum column and its outline label is written to amnumber.
 */
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A section of a meeting's agenda outline (an amagendasection row). The stored values are
    /// kept in the backing element under the table's column names; the section's children, text,
    /// items and events are carried alongside.
    /// </summary>
    public class AgendaOutlineSection : AmModelBase, ISequence {
        public AgendaOutlineSection() {
        }

        /// <summary>
        /// Wraps an existing row so the column-backed properties use its values.
        /// </summary>
        public AgendaOutlineSection(Element element) {
            SetBackingElement(element);
        }

        public override string TableName {
            get { return "amagendasection"; }
        }

        protected override string IdColumn {
            get { return "agendasectionnum"; }
        }

        /// <summary>
        /// Another name for the base Id; both read and write the same value.
        /// </summary>
        public long ID {
            get { return Id; }
            set { Id = value; }
        }
        public string Name {
            get { return BackingElement.GetRequestProperty("agendasectionname", string.Empty); }
            set { BackingElement.SetProperty("agendasectionname", value); }
        }
        public long OutlineId {
            get { return BackingElement.GetRequestProperty("agendaoutlinenum", 0L); }
            set { BackingElement.SetProperty("agendaoutlinenum", value); }
        }
        public long Flags {
            get { return BackingElement.GetRequestProperty("flags", 0L); }
            set { BackingElement.SetProperty("flags", value); }
        }
        /// <summary>The parent section; 0 for a section at the top of the outline.</summary>
        public long ParentId {
            get { return BackingElement.GetRequestProperty("parentsecnum", 0L); }
            set { BackingElement.SetProperty("parentsecnum", value); }
        }
        /// <summary>
        /// An int view of ParentId: reading narrows the long and setting widens it back, so both
        /// reach the same parentsecnum value.
        /// </summary>
        public int ParentID {
            get { return (int)ParentId; }
            set { ParentId = value; }
        }
        public long Sequence {
            get { return BackingElement.GetRequestProperty("seqnum", 0L); }
            set { BackingElement.SetProperty("seqnum", value); }
        }
        /// <summary>
        /// Unlike AgendaItem, the position here is the stored seqnum column.
        /// </summary>
        public long SeqNumber {
            get { return Sequence; }
        }
        public string Number {
            get { return BackingElement.GetRequestProperty("amnumber", string.Empty); }
            set { BackingElement.SetProperty("amnumber", value); }
        }
        /// <summary>
        /// Display flags kept on the object only; they are not stored in the element.
        /// </summary>
        public bool IsClosedSession { get; set; }
        public bool IsParentHideIfEmpty { get; set; }
        public bool IsHideIfEmpty { get; set; }
        /// <summary>
        /// These start empty so the tree can be filled by adding to them without null checks.
        /// </summary>
        public AgendaOutlineSectionCollection Sections { get; set; } = new AgendaOutlineSectionCollection();
        public SectionTextCollection SectionTextList { get; set; } = new SectionTextCollection();
        public AgendaItemCollection AgendaItems { get; set; } = new AgendaItemCollection();
        public long SectionAgendaItemId { get; set; }
        public object Motions { get; set; }
        public object Minutes { get; set; }
        public object RollCalls { get; set; }
    }
}
