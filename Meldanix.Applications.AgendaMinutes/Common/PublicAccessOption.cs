/*
 * Public access options for document links, one for each document kind, plus the video link.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum PublicAccessOption {
        DocumentLinksAgenda = 0,
        DocumentLinksAgendaPacket = 1,
        DocumentLinksActionSummary = 2,
        DocumentLinksMinutes = 3,
        DocumentLinksMinutesPacket = 4,
        DocumentLinksMeetingMaterial = 5,
        DocumentLinksVideo = 6,
    }
}
