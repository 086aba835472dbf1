/*
 * A list of MeetingType models, made empty, from a sequence of meeting types, or from an
 * ElementList.
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MeetingTypeCollection : AmModelListBase<MeetingType> {
        public MeetingTypeCollection() { }
        public MeetingTypeCollection(IEnumerable<MeetingType> collection) : base(collection) { }
        public MeetingTypeCollection(ElementList elements) : base(elements) { }
    }
}
