using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineTemp : AmModelBase {
        public override string TableName {
            get { return "amagendaouttemp"; }
        }

        public string Name { get; set; }
        public long NumberTypeNum { get; set; }
        /// <summary>The template's top-level sections; each holds its own child sections.</summary>
        public AgendaOutlineTempSectionCollection RootSections { get; set; } = new AgendaOutlineTempSectionCollection();
    }
}
