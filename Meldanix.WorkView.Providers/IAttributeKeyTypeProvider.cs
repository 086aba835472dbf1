/*
 * Declares data-source-scoped reads of IAttributeKeyType: all of them, those for one key type map
 * ID, or a single one by ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IAttributeKeyTypeProvider : IProviderBase
    {
        ICoreObjectList<IAttributeKeyType> GetAttributeKeyTypes(string dataSourceName);
        ICoreObjectList<IAttributeKeyType> GetAttributeKeyTypesForKeyTypeMap(string dataSourceName, long keyTypeMapId);
        IAttributeKeyType FromID(string dataSourceName, long attributeKeyTypeMapId);
    }
}
