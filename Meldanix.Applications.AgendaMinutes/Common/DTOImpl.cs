namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DTOImpl {
        Workflow = 0,
    }
}
