/*
 * Which kind of packet is meant: agenda or minutes.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum PacketTypes {
        Agenda = 0,
        Minutes = 1,
    }
}
