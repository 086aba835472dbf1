/*
 * Owner of a section index; System, zero, is the only value.
 */
namespace Meldanix.Applications.AgendaMinutes.Common {
    public enum SectionIndexOwner {
        System = 0,
    }
}
