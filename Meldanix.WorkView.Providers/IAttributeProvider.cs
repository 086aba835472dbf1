/*
 * Declares attribute lookups per data source by ID, by name or by class, along with stock
 * attributes that need no data source name.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IAttributeProvider : IProviderBase
    {
        IAttribute FromID(string dataSourceName, long attributeID);
        IAttribute FromIDNonCache(string dataSourceName, long attributeID);
        ICoreObjectList<IAttribute> GetAttributes(string dataSourceName);
        /// <summary>
        /// includeBaseClassAttributes is optional and is false when the caller omits it.
        /// </summary>
        ICoreObjectList<IAttribute> GetAttributesForClass(string dataSourceName, long classID, bool includeBaseClassAttributes = false);
        ICoreObjectList<IAttribute> GetCompositeKeyAttributesForClass(string dataSourceName, long classID);
        ICoreObjectList<IStockAttribute> GetStockAttributes();
        /// <summary>
        /// Takes an IClass object rather than a class ID, and no data source name.
        /// </summary>
        ICoreObjectList<IStockAttribute> GetAvailableStockAttributesForClass(IClass wvClass);
        IAttribute FromName(string dataSourceName, string stockAttributeName);
    }
}
