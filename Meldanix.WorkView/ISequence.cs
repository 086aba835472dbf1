/*
 * A named sequence record with settable ID, name and long value, indexable three ways.
 */
namespace Meldanix.WorkView
{
    public interface ISequence : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
    {
        long ID { get; set; }
        string Name { get; set; }
        long Value { get; set; }
    }
}
