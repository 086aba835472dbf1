/*
 * Declares an empty public interface with nothing required of implementing types.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IPlaceholderDataList {
    }
}
