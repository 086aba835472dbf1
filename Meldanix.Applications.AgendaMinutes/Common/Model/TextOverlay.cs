namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    public enum TextOverlay {
        TextOccurrence = 0,
        TextAnchor = 1,
    }
}
