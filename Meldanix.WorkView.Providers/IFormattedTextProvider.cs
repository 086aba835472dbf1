/*
 * Declares one data-source-scoped lookup of formatted text by memo ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IFormattedTextProvider
    {
        IFormattedText FromID(string dataSourceName, long memoID);
    }
}
