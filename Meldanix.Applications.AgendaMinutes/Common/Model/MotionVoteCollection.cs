/*
 * A list of MotionVote entries, made empty, from a sequence of votes, or from an ElementList such
 * as a motion's "votes".
 */
using System.Collections.Generic;
using Meldanix.Types;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class MotionVoteCollection : AmModelListBase<MotionVote> {
        public MotionVoteCollection() { }
        public MotionVoteCollection(IEnumerable<MotionVote> collection) : base(collection) { }
        public MotionVoteCollection(ElementList elements) : base(elements) { }
    }
}
