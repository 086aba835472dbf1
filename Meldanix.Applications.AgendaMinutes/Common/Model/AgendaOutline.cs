using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutline : AmModelBase {
        public override string TableName {
            get { return "amagendaoutline"; }
        }

        public OutlineType OutlineType { get; set; }
        /// <summary>The outline's top-level sections; each holds its own child sections.</summary>
        public AgendaOutlineSectionCollection RootSections { get; set; } = new AgendaOutlineSectionCollection();
    }
}
