/*
 * Declares data-source-scoped lookups of attribute key type maps: by ID, all of them, or those for
 * one class ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IAttributeKeyTypeMapProvider
    {
        IAttributeKeyTypeMap FromID(string dataSourceName, long attributeKeyTypeMapId);
        ICoreObjectList<IAttributeKeyTypeMap> GetAttributeKeyTypeMaps(string dataSourceName);
        ICoreObjectList<IAttributeKeyTypeMap> GetAttributeKeyTypeMapsByClassID(string dataSourceName, long classID);
    }
}
