using Meldanix.Data;

namespace Meldanix.WorkView
{
    /// <summary>
    /// The class represents an rmfiltersort object.
    /// 
    /// For more specific information on this object use the Schema Editor
    /// provided with the WorkView Control Center (WVCC).
    /// 
    /// Also, contact your Data Designer for additional support.
    /// </summary>
    public interface IFilterSort : IDataObjectContainer<FenteLor.rmfiltersort>, IFilterSortProperties, ICoreObjectIndexedById
    {
        /// <summary>
        /// SortDirection converted to the data-layer order type.
        /// </summary>
        OrderType MeldanixDataOrder { get; }

        /// <summary>
        /// Get the named version of the data address (if any)
        /// </summary>
        string GetNamedDataAddress(ISession session);
    }
}
