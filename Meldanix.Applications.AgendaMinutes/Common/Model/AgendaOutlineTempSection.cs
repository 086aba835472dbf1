using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineTempSection : AmModelBase {
        public override string TableName {
            get { return "amagendasectemp"; }
        }

        public object SectionTextList { get; set; }
        public object Sections { get; set; }
        public long ParentSectionId { get; set; }
        public object Sequence { get; set; }
    }
}
