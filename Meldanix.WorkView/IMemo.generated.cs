/*
 * ID-indexed memo over rmmemo with a settable Value and a read-only SourceAttrID.
 */
namespace Meldanix.WorkView
{
    public interface IMemo : ICoreObjectIndexedById, IDataObjectContainer<FenteLor.rmmemo>
    {
        long SourceAttrID { get; }
        string Value { get; set; }
    }
}
