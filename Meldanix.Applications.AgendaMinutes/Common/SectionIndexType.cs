/*
 * Kind of section index; Normal, zero, is the only value.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum SectionIndexType {
        Normal = 0,
    }
}
