/*
 * Public access search kinds; full text is the only value.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum PublicAccessSearchType {
        FullText = 0,
    }
}
