namespace Meldanix.Applications.AgendaMinutes.Common {
    // The overlay type stored in amtextoverlay.overlaytype. The packet builder also names the
    // supporting document overlays by number: 3 for the header (a page-break-only entry's blank
    // page), 4 for the left and 8 for the right overlay.
    public enum TextOverlayContexts {
        SectionClosedSessionHeaderText = 0,
        AgendaFooterText = 1,
        AgendaClosedSessionItemHeaderText = 2,
        SupportingDocumentHeaderText = 3,
        SupportingDocumentLeftOverlayText = 4,
        AgendaHeaderText = 5,
        SupportingDocumentRightOverlayText = 8,
    }
}
