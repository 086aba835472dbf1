/*
 * Two keyword data kinds for documents; the default value 0 is Icon.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum DocumentKWDataTypes {
        Icon = 0,
        WinObject = 1,
    }
}
