namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AgendaItemDocumentType {
        AgendaItemPacket = 0,
        NA = 1,
        AgendaPacket = 2,
        Attachment = 3,
        SupportingDocument = 4,
        WorkflowPacket = 5,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        MinutesDocument = 6,
    }
}
