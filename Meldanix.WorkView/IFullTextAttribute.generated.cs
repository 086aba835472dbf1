/*
 * Read-only contract for an attribute entry indexed by ID and name, exposing its linked
 * IAttribute, catalog and class IDs, field names, data address, flags and sequence.
 */
namespace Meldanix.WorkView
{
    public interface IFullTextAttribute : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        Meldanix.WorkView.IAttribute Attribute { get; }
        long CatalogID { get; }
        long ClassID { get; }
        string DataAddress { get; }
        string DTFieldName { get; }
        string FieldName { get; }
        long Flags { get; }
        string NameLocalized { get; }
        long SequenceID { get; }
    }
}
