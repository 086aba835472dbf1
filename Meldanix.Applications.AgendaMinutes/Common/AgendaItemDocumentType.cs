namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AgendaItemDocumentType {
        AgendaItemPacket = 0,
        NA = 1,
    }
}
