/*
 * A VB script, indexable by ID and name, with a flag for executing it in the core.
 */
namespace Meldanix
{
    public interface IVBScript :
        ICoreObjectIndexed,
        ICoreObjectIndexedById,
        ICoreObjectIndexedByName
    {
        bool ExecuteInCore { get; }
    }
}
