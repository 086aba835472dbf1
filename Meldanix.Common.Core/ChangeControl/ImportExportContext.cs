/*
 * The process an operation runs in; Import (0) is the only member.
 */
namespace Meldanix.Common.Core.ChangeControl {
    public enum ImportExportContext {
        Import = 0,
    }
}
