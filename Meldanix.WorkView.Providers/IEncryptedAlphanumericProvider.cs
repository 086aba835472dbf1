/*
 * Declares one data-source-scoped lookup of an encrypted alphanumeric value by memo ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IEncryptedAlphanumericProvider : IProviderBase
    {
        IEncryptedAlphanumeric FromID(string dataSourceName, long memoID);
    }
}
