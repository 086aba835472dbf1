/*
 * Declares an empty interface; implementing it demands no methods, properties or events.
 */
namespace Meldanix.DocumentComposition.Scripting {
    public interface IObjectContext {
    }
}
