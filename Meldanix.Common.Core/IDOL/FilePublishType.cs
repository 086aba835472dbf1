/*
 * Two publish types with explicit values, zero and one.
 */
namespace Meldanix.Common.Core.IDOL {
    public enum FilePublishType {
        BoundBoxAutn = 0,
        Autonomy = 1,
    }
}
