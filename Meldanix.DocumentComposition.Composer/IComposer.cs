/*
 * Declares an empty public interface; implementing it requires no member.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IComposer {
    }
}
