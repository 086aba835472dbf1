namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum TextOverlayContexts {
        SectionClosedSessionHeaderText = 0,
        AgendaFooterText = 1,
        AgendaClosedSessionItemHeaderText = 2,
        AgendaHeaderText = 3,
        SupportingDocumentHeaderText = 4,
        SupportingDocumentLeftOverlayText = 5,
        SupportingDocumentRightOverlayText = 6,
    }
}
