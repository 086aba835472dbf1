/*
 * Declares a memberless public interface, leaving implementers nothing to implement.
 */
namespace Meldanix.DocumentComposition.Composer {
    public interface IOdbcPlaceholderData {
    }
}
