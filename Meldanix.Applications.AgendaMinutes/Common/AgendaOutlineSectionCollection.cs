/*
 * An AmModelListBase list of AgendaOutlineSection models; it is made empty, from any sequence of
 * sections, or from an ElementList.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class AgendaOutlineSectionCollection : AmModelListBase<AgendaOutlineSection> {
        public AgendaOutlineSectionCollection() { }
        public AgendaOutlineSectionCollection(IEnumerable<AgendaOutlineSection> collection) : base(collection) { }
        public AgendaOutlineSectionCollection(ElementList elements) : base(elements) { }
    }
}
