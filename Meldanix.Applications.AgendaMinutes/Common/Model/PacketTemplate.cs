using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public class PacketTemplate {
    }
}
