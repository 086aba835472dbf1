/*
 * Typed list of packet template models, created empty, from existing templates, or from element
 * rows handed to the base list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class PacketTemplateItemCollection : AmModelListBase<PacketTemplate> {
        public PacketTemplateItemCollection() { }
        public PacketTemplateItemCollection(IEnumerable<PacketTemplate> collection) : base(collection) { }
        public PacketTemplateItemCollection(ElementList elements) : base(elements) { }
    }
}
