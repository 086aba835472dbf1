namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocumentGenerationTypes {
        AgendaPacket = 0,
        MinutesPacket = 1,
        // A template filled as a PDF form; it is always a compile template.
        AcroForm = 2,
    }
}
