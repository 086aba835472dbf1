/*
 * Declares two list reads for a data source: attribute masks and attribute mask definitions.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IAttributeMaskDataAccess
    {
        ICoreObjectList<IAttributeMask> GetAttributeMasks(string dataSourceName);
        ICoreObjectList<IAttributeMaskDefinition> GetAttributeMaskDefinitions(string dataSourceName);
    }
}
