/*
 * Pairs with IScannerProvider through ContractClassForAttribute for Code Contracts. Both explicit
 * members return null and hold no logic.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    [SuppressMessage("ReSharper", "NotResolvedInText")]
    [ContractClassFor(typeof(IScannerProvider))]
    internal abstract class ScannerProviderContract : IScannerProvider
    {
        Task<ICollection<ScannerDetails>> IScannerProvider.FindScannersAsync()
        {
            return null;
        }

        Task<IScanner> IScannerProvider.OpenScannerAsync(ScannerDetails scannerDetails, ScannerSettings settings)
        {
            return null;
        }
    }
}
