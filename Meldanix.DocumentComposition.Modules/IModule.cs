/*
 * Declares an interface with no members; implementing it adds no obligations.
 */
namespace Meldanix.DocumentComposition.Modules {
    public interface IModule {
    }
}
