/*
 * Interop platforms; Windows, the only member, is zero and the default.
 */
namespace Meldanix.Common.Core.FullText {
    public enum MeldanixInterop {
        Windows = 0,
    }
}
