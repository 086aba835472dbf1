/*
 * A list of Meeting models, made empty, from a sequence of meetings, or from an ElementList.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingCollection : AmModelListBase<Meeting> {
        public MeetingCollection() { }
        public MeetingCollection(IEnumerable<Meeting> collection) : base(collection) { }
        public MeetingCollection(ElementList elements) : base(elements) { }
    }
}
