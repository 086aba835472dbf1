/*
 * Declares one data-source-scoped query for the entry attributes of a filter ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFilterEntryAttributeProvider : IProviderBase
    {
        ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes(string dataSourceName, long filterID);
    }
}
