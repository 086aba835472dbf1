/*
 * Declares a memberless interface that implementers satisfy without writing any members.
 */
namespace Meldanix.DocumentComposition.Scripting {
    public interface IFieldScripter {
    }
}
