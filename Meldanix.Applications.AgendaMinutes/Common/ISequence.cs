using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public interface ISequence {
        long ID { get; set; }
        long MeetingID { get; set; }
        long SectionID { get; set; }
        object Sequence { get; set; }
        object BackingElement { get; set; }
        string Number { get; set; }
    }
}
