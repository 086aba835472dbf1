/*
 * Three document values numbered 0 to 2; stored values rely on these numbers.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum AgendaDocument {
        SaveToOnBase = 0,
        StyleSheet = 1,
        CompileTemplate = 2,
    }
}
