/*
 * ID-indexed memo text over an rmhistmemo data object; only ID is settable.
 */
namespace Meldanix.WorkView
{
    public interface IHistMemo : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmhistmemo>
    {
        string Memo { get; }
        long ID { get; set; }
    }
}
