namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum Impersonation {
        WindowsIdentityImpersonationHelper = 0,
    }
}
