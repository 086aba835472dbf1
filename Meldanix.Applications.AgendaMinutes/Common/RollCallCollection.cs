/*
 * Typed list of roll call models, built empty, from existing roll calls, or from element rows
 * passed to the base list.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Applications.AgendaMinutes.Common.Model;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class RollCallCollection : AmModelListBase<RollCall> {
        public RollCallCollection() { }
        public RollCallCollection(IEnumerable<RollCall> collection) : base(collection) { }
        public RollCallCollection(ElementList elements) : base(elements) { }
    }
}
