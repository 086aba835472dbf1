/*
 * A string-keyed indexer that gets or sets untyped values by name.
 */
namespace Meldanix.Types
{
    public interface IIndexedByCategory
    {
        object this[string name] { get; set; }
    }
}
