namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum LinkAgendaItemTypeToKeywordType {
    }
}
