using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineSection : AmModelBase {
        public override string TableName {
            get { return "amagendasection"; }
        }

        public bool IsClosedSession { get; set; }
        public bool IsParentHideIfEmpty { get; set; }
        public AgendaOutlineSectionCollection Sections { get; set; } = new AgendaOutlineSectionCollection();
        public bool IsHideIfEmpty { get; set; }
        public SectionTextCollection SectionTextList { get; set; } = new SectionTextCollection();
        public object Motions { get; set; }
        public long SectionAgendaItemId { get; set; }
        public object Minutes { get; set; }
        public object RollCalls { get; set; }
        public object AgendaItems { get; set; }
        public long Flags { get; set; }
        public string Name { get; set; }
        public long Sequence { get; set; }
        public long ID { get; set; }
        public int ParentID { get; set; }
        public long OutlineId { get; set; }
    }
}
