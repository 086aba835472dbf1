/*
 * Holds a text value tied to its source attribute ID; only the value can be set.
 */
namespace Meldanix.WorkView
{
    using FenteLor;

    public interface IText : ICoreObjectIndexedById, IDataObjectContainer<rmtext>
    {
        long SourceAttrID { get; }                                                                                                          
        string Value { get; set; }   
    }
}
