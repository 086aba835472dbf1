/*
 * Declares one data-source-scoped lookup of formatless text by memo ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFormatlessTextProvider
    {
        IFormatlessText FromID(string dataSourceName, long memoID);
    }
}
