/*
 * Marker interface with no members; nodes implement it, and routes list items of it.
 */
namespace Meldanix.Common.Core.Routing
{
    public interface IProcessItem
    {
    }
}
