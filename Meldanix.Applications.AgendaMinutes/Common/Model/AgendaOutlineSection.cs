using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineSection : AmModelBase {
        public override string TableName {
            get { return "amagendasection"; }
        }

        public bool IsClosedSession { get; set; }
        public bool IsParentHideIfEmpty { get; set; }
        public object Sections { get; set; }
        public bool IsHideIfEmpty { get; set; }
        public object SectionTextList { get; set; }
        public object Motions { get; set; }
        public long SectionAgendaItemId { get; set; }
        public object Minutes { get; set; }
        public object RollCalls { get; set; }
        public object AgendaItems { get; set; }
        public object Flags { get; set; }
        public string Name { get; set; }
        public object Sequence { get; set; }
        public long ID { get; set; }
        public int ParentID { get; set; }
    }
}
