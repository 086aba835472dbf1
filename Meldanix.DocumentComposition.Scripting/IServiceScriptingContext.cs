/*
 * Declares an interface with no members, so any type can implement it.
 */
namespace Meldanix.DocumentComposition.Scripting {
    public interface IServiceScriptingContext {
    }
}
