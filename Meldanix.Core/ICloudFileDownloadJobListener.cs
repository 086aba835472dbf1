/*
 * Implementers supply the handler that is called for each cloud file download.
 */
namespace Meldanix.Core
{
    public interface ICloudFileDownloadJobListener
    {
        CloudFileDownloadJobEventHandler GetCloudFileDownloadJobEventHandler();
    }
}
