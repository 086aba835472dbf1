/*
 * Declares data-source-scoped reads of attribute mask definitions, in full, by pattern string, or
 * with stock definitions.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IAttributeMaskDefinitionProvider : IProviderBase
    {
        ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitions(string dataSourceName);
        ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitionsForAttributeMaskPattern(string datasourceName, string pattern);
        ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitionsWithStock(string datasourceName);
        /// <summary>
        /// Takes only a placeholder string and no data source name.
        /// </summary>
        bool IsPlaceHolderStock(string placeHolder);
        /// <summary>
        /// Returns IStockAttributeMaskDefinition items and takes no arguments at all.
        /// </summary>
        ICoreObjectList<IStockAttributeMaskDefinition> GetStockAttributeMaskDefinitions();
    }
}
