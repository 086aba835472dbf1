/*
 * Versions is 0, so it is also this enum's default value.
 */
namespace Meldanix.Common.Core.IDOL {
    public enum DocumentVersioning {
        Versions = 0,
    }
}
