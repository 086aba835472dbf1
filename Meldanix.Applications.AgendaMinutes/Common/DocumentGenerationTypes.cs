namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocumentGenerationTypes {
        AgendaPacket = 0,
        MinutesPacket = 1,
    }
}
