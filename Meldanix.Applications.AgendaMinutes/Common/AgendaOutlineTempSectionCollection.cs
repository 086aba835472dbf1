/*
 * A typed list of AgendaOutlineTempSection models over AmModelListBase, built empty, from any
 * sequence, or from an ElementList; the base holds all behaviour.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineTempSectionCollection : AmModelListBase<AgendaOutlineTempSection> {
        public AgendaOutlineTempSectionCollection() { }
        public AgendaOutlineTempSectionCollection(IEnumerable<AgendaOutlineTempSection> collection) : base(collection) { }
        public AgendaOutlineTempSectionCollection(ElementList elements) : base(elements) { }
    }
}
