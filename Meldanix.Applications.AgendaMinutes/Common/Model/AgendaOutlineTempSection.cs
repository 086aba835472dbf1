/*
 * A section of an agenda outline template (amagendasectemp) whose texts, child sections, parent
 * section ID and sequence live on the model itself rather than in its backing element.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineTempSection : AmModelBase {
        public override string TableName {
            get { return "amagendasectemp"; }
        }

        public SectionTextCollection SectionTextList { get; set; } = new SectionTextCollection();
        public AgendaOutlineTempSectionCollection Sections { get; set; } = new AgendaOutlineTempSectionCollection();
        public long ParentSectionId { get; set; }
        public long Sequence { get; set; }
    }
}
