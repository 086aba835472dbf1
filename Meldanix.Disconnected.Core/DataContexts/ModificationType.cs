/*
 * Four kinds of change to a record: none, new, update and remove.
 */
namespace Meldanix.Disconnected.Core.DataContexts
{
    public enum ModificationType
    {
        None,
        New,
        Update,
        Remove
    }
}
