/*
 * Pairs with IScanner through ContractClassForAttribute for Code Contracts. The class is abstract
 * and holds no logic: each member returns null, a completed null result or nothing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    [SuppressMessage("ReSharper", "NotResolvedInText")]
    [ContractClassFor(typeof(IScanner))]
    internal abstract class ScannerContract : IScanner
    {
        ScannerDetails IScanner.Details => null;

        Task IScanner.ScanAsync(ScanSettings settings, PageTarget pageTarget, CancellationToken token)
        {
            return null;
        }

        Task IScanner.ShowUserInterfaceAsync()
        {
            return null;
        }

        Task<byte[]> IScanner.GetConfigurationDataAsync(ScannerConfigurationSettings settings)
        {
            // This member alone returns a completed task holding null rather than a null task.
            return Task.FromResult<byte[]>(null);
        }

        Task IScanner.SetConfigurationDataAsync(byte[] data)
        {
            return null;
        }

        /// <summary>
        /// WhenDisposed is implemented as a public property, not explicitly like the other members.
        /// </summary>
        public Task WhenDisposed => null;

        void IDisposable.Dispose()
        {
        }
    }
}
