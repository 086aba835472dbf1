/*
 * Declares an interface without members, so implementers need supply nothing.
 */
namespace Meldanix.DocumentComposition.Scripting {
    public interface IDocumentContext {
    }
}
