using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineTempSection {
        public object SectionTextList { get; set; }
        public long Id { get; set; }
        public object Sections { get; set; }
        public long ParentSectionId { get; set; }
        public object Sequence { get; set; }
    }
}
