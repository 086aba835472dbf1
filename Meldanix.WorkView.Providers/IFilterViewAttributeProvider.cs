/*
 * Declares data-source-scoped reads of filter view attributes, either all of them or those for one
 * filter ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterViewAttributeProvider : IProviderBase
    {
        ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(string dataSourceName);
        ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(string dataSourceName, long filterID);
    }
}
