/*
 * Contract for items that expose a Scope and a SubScope, both as longs.
 */
namespace Meldanix.Workflow.Cca
{
    internal interface IScopedItem
    {
        long Scope { get; }
        long SubScope { get; }
    }
}
