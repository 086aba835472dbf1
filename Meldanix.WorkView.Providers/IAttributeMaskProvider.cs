/*
 * Declares data-source-scoped access to attribute masks, either one by ID or all of them.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IAttributeMaskProvider : IProviderBase
    {
        IAttributeMask FromID(string dataSourceName, long attributeMaskId);
        ICoreObjectList<IAttributeMask> GetAttributeMasks(string dataSourceName);
    }
}
