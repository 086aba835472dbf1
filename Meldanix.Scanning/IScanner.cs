using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    /// <summary>
    /// An open scanner. Disposing it closes the scanner; WhenDisposed completes once it is closed.
    /// </summary>
    public interface IScanner : IDisposable
    {
        ScannerDetails Details { get; }

        /// <summary>
        /// Scans with the settings, handing each scanned page to the page target in order.
        /// </summary>
        Task ScanAsync(ScanSettings settings, PageTarget pageTarget, CancellationToken token);

        Task ShowUserInterfaceAsync();

        Task<byte[]> GetConfigurationDataAsync(ScannerConfigurationSettings settings);

        Task SetConfigurationDataAsync(byte[] data);

        Task WhenDisposed { get; }
    }
}
