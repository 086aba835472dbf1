/*
 * A list of Motion models, made empty, from a sequence of motions, or from an ElementList.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MotionCollection : AmModelListBase<Motion> {
        public MotionCollection() { }
        public MotionCollection(IEnumerable<Motion> collection) : base(collection) { }
        public MotionCollection(ElementList elements) : base(elements) { }
    }
}
