/*
 * Vote state of a meeting: ids of the record, meeting and meeting owner, with untyped flags and
 * state.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public class MeetingVoteState {
        public object Flags { get; set; }
        public long ID { get; set; }
        public long MeetingId { get; set; }
        public long MeetingOwnerId { get; set; }
        public object State { get; set; }
    }
}
