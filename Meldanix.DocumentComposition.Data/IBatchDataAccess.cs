/*
 * Declares an empty interface that any class can implement without adding members.
 */
namespace Meldanix.DocumentComposition.Data {
    public interface IBatchDataAccess {
    }
}
