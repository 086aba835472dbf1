using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    public interface IItemEvent {
        object EventOrder { get; set; }
    }
}
