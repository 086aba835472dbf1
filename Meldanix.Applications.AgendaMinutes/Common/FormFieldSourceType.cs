namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum FormFieldSourceType {
        Custom = 0,
        CommonKeyword = 1,
    }
}
