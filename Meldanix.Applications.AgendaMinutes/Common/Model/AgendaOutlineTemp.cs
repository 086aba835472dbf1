using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class AgendaOutlineTemp : AmModelBase {
        public override string TableName {
            get { return "amagendaouttemp"; }
        }

        public string Name {
            get { return BackingElement.GetProperty("agendaoutlinename") as string; }
            set { BackingElement.SetProperty("agendaoutlinename", value); }
        }
        public long NumberTypeNum {
            get { return BackingElement.GetRequestProperty("amnumbertypenum", 0L); }
            set { BackingElement.SetProperty("amnumbertypenum", value); }
        }
        /// <summary>The numbering of each outline level, the "NumberingTypeItems" list the entity sets.</summary>
        public NumberTypeItemCollection NumberingTypeItems {
            get { return new NumberTypeItemCollection(BackingElement.GetRequestProperty("NumberingTypeItems", new Meldanix.Types.ElementList())); }
        }
        /// <summary>The template's top-level sections; each holds its own child sections.</summary>
        public AgendaOutlineTempSectionCollection RootSections { get; set; } = new AgendaOutlineTempSectionCollection();
    }
}
