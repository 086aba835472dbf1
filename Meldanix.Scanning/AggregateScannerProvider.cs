using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    /// <summary>
    /// An implementation of <see cref="IScannerProvider"/> that pulls from a set of child providers.
    /// </summary>
    public class AggregateScannerProvider : IScannerProvider
    {
        /// <summary>
        /// The logger to use.
        /// This field is nullable.
        /// </summary>
        private readonly ILogger _logger;

        /// <summary>
        /// The list of child providers.
        /// </summary>
        private readonly List<IScannerProvider> _providers = new List<IScannerProvider>();

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="providers">The set of child providers.</param>
        /// <param name="logger">
        /// An optional logger to write errors when the child provider throws an exception.
        /// This is only for logging and not for validating or diagnosing the discovered scanners,
        /// since this logger will not receive errors when child providers return bad results.
        /// Set to <see langword="null"/> for no additional error logging.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="providers"/> is <see langword="null"/>.</exception>
        public AggregateScannerProvider(IEnumerable<IScannerProvider> providers, ILogger logger)
        {
            // A null logger is allowed, but the provider sequence itself must not be null.
            if (providers == null)
            {
                throw new ArgumentNullException(nameof(providers));
            }

            // The sequence is copied once, so later changes to the caller's collection are not
            // seen.
            _providers.AddRange(providers);
            _logger = logger;
        }

        /// <inheritdoc />
        public async Task<ICollection<ScannerDetails>> FindScannersAsync()
        {
            // Each provider is awaited in turn, not in parallel, so total time is the sum of the
            // providers' times.
            var allScanners = new List<ScannerDetails>();
            var exceptions = new List<Exception>();
            foreach (var provider in _providers)
            {
                try
                {
                    var scanners = await provider.FindScannersAsync().ConfigureAwait(false);
                    allScanners.AddRange(scanners);
                }
                catch (Exception ex)
                {
                    // A failing provider does not stop the search; its exception is kept and
                    // logged, and the next provider is tried.
                    exceptions.Add(ex);
                    _logger?.WriteError(ex);
                }
            }

            // If we didn't find anything and one or more of the providers threw an exception, throw an aggregate.
            if (!allScanners.Any() && exceptions.Any())
            {
                // Partial success wins: the errors are thrown only when no provider returned any
                // scanner. With no providers at all, an empty list is returned.
                throw SingleOrAggregate(exceptions);
            }

            return allScanners;
        }

        /// <inheritdoc />
        public async Task<IScanner> OpenScannerAsync(ScannerDetails scannerDetails, ScannerSettings settings)
        {
            // The first provider that opens the scanner without throwing wins, and later providers
            // are never asked.
            var exceptions = new List<Exception>();
            foreach (var provider in _providers)
            {
                try
                {
                    return await provider.OpenScannerAsync(scannerDetails, settings).ConfigureAwait(false);
                }
                catch (Exception exception)
                {
                    exceptions.Add(exception);
                    _logger?.WriteError(exception);
                }
            }

            // Every provider threw, so their errors become the inner exception. With no providers
            // the list is empty and a bare not-found exception is thrown.
            if (exceptions.Any())
            {
                throw new ScannerNotFoundException(SingleOrAggregate(exceptions));
            }
            else
            {
                throw new ScannerNotFoundException();
            }
        }

        /// <summary>
        /// One error is passed through unwrapped so callers see its real type; zero or several
        /// errors are wrapped in an AggregateException.
        /// </summary>
        private static Exception SingleOrAggregate(IReadOnlyCollection<Exception> exceptions)
        {
            if (exceptions.Count != 1)
            {
                return new AggregateException(exceptions);
            }
            else
            {
                return exceptions.Single();
            }
        }
    }
}
