/*
 * Links an action ID to a v2 view item ID.
 */
namespace Meldanix.WorkView
{
    public interface IV2ViewItemFilterAction : ICoreObjectIndexedById
    {
        long ActionID { get; }
        long ViewItemID { get; }
    }
}
