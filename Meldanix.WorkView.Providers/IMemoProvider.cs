/*
 * Declares one data-source-scoped memo lookup by memo ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IMemoProvider : IProviderBase
    {
        IMemo FromID(string dataSourceName, long memoID);
    }
}
