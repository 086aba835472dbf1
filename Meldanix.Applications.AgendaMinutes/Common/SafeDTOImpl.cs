namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum SafeDTOImpl {
        DocDTO = 0,
    }
}
