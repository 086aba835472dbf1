/*
 * A list of minutes, starting empty, from existing minutes, or from element rows passed to the
 * base list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class MinuteCollection : AmModelListBase<Minute> {
        public MinuteCollection() { }
        public MinuteCollection(IEnumerable<Minute> collection) : base(collection) { }
        public MinuteCollection(ElementList elements) : base(elements) { }
    }
}
