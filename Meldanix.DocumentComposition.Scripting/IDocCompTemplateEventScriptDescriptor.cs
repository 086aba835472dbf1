/*
 * Declares an empty interface; any class can implement it without extra code.
 */
namespace Meldanix.DocumentComposition.Scripting {
    public interface IDocCompTemplateEventScriptDescriptor {
    }
}
