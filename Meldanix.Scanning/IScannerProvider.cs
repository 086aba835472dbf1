using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    /// <summary>
    /// Finds the scanners of one kind and opens them.
    /// </summary>
    public interface IScannerProvider
    {
        Task<ICollection<ScannerDetails>> FindScannersAsync();

        Task<IScanner> OpenScannerAsync(ScannerDetails scannerDetails, ScannerSettings settings);
    }
}
