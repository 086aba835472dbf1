using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    /// <summary>
    /// A helper base class for implementing <see cref="IScanner"/>.
    /// This ensures that only a single scan can occur at once (the entire <see cref="ScanAsync(ScanSettings, PageTarget, CancellationToken)"/> method is serialized)
    /// and ensures that only a single <see cref="Dispose"/> will proceed, and that any currently running scan will be competely stopped before disposal.
    /// </summary>
    public abstract class BasicScanner : IScanner
    {
        /// <summary>
        /// Completed once when disposal ends. It also serves as the lock object and as the flag
        /// that disposal already ran.
        /// </summary>
        private readonly TaskCompletionSource _whenDisposed = new TaskCompletionSource();

        /// <summary>
        /// The semaphore for ensuring only one scan operation at a time (including not allowing disposal until any in-progress scan completes).
        /// </summary>
        private readonly SemaphoreSlim _scanLock = new SemaphoreSlim(1);

        /// <summary>
        /// A cancellation that will be triggered by disposal.
        /// </summary>
        /// <remarks>Nonnull as of the constructor, gets nulled after disposal to double-check that nothing else tries to use it.</remarks>
        private CancellationTokenSource _disposalCancellation = new CancellationTokenSource();

        /// <inheritdoc />
        public abstract ScannerDetails Details { get; }

        /// <summary>
        /// A logger instance for derived classes to optionally use.
        /// This field is nullable.
        /// </summary>
        protected ILogger Logger { get; }

        /// <summary>
        /// Synchronously or asynchronously scan some pages.
        /// </summary>
        /// <param name="settings">The scanner image quality settings.</param>
        /// <param name="pageTarget">The pages to be scanned.</param>
        /// <param name="token">An optional token to monitor for cancellation requests.</param>
        /// <returns>A task that completes after the pages are scanned successfully, is cancelled, or experiences a fault.</returns>
        /// <remarks>Only one operation from this method will run at a time (i.e. the operation is interlocked) and <see cref="Dispose"/> will not proceed until any scan has completed.</remarks>
        protected abstract Task ScanInternalAsync(ScanSettings settings, PageTarget pageTarget, CancellationToken token);

        /// <summary>
        /// Create an instance of this class.
        /// </summary>
        /// <param name="logger">An optional logger to use.</param>
        protected BasicScanner(ILogger logger)
        {
            Logger = logger;
        }

        /// <summary>
        /// Gets a <see cref="Task"/> that completes after <see cref="Dispose"/> is called.
        /// </summary>
        public Task WhenDisposed => _whenDisposed.Task;

        /// <inheritdoc />
        public void Dispose()
        {
            // Do this in a critical region to make sure we only try to dispose once.
            lock (_whenDisposed)
            {
                // A second Dispose call, or one made after disposal finished, returns here without
                // doing anything.
                if (_whenDisposed.Task.IsCompleted)
                {
                    return;
                }

                GC.SuppressFinalize(this);

                try
                {
                    // Cancel comes before taking the scan lock, so a running scan is told to stop
                    // and Dispose does not wait for a full scan to finish.
                    _disposalCancellation.Cancel();
                    _disposalCancellation.Dispose();
                }
                catch (Exception ex)
                {
                    Logger?.WriteError(ex, $"Caught exception while disposing {GetType().Name}");
                }
                finally
                {
                    // Null marks the object as disposed; ScanAsync checks for it to reject new
                    // scans.
                    _disposalCancellation = null;
                }

                try
                {
                    // Interlock on the scan semaphore so that if an operation is still running it will block here until it completes.
                    using (_scanLock.Enter())
                    {
                        // Runs only while holding the scan lock, so derived cleanup never overlaps
                        // a ScanInternalAsync call.
                        Dispose(true);
                    }

                    // The semaphore is disposed only after its lock is released by the using
                    // block.
                    _scanLock.Dispose();
                }
                catch (Exception ex)
                {
                    Logger?.WriteError(ex, $"Caught exception while disposing {GetType().Name}");
                }
                finally
                {
                    // This runs even if cleanup threw, so WhenDisposed always completes and a
                    // repeated Dispose returns early.
                    _whenDisposed.TrySetCompleted();
                }
            }
        }

        /// <summary>
        /// Disposable implementation for derived classes.
        /// </summary>
        /// <param name="isDisposal">Whether this call is from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool isDisposal)
        { }

        /// <inheritdoc />
        public async Task ScanAsync(ScanSettings settings, PageTarget pageTarget, CancellationToken token)
        {
            // We can't just check whether the operation is still running because
            // we need to catch the case where the operation has an observed interrupt
            // due to cancellation (most likely) but final disposal is still obstructed
            // by an async cleanup being ignored (somewhere) so that we don't see that
            // the operation actually _has_ stopped. That's okay! We can't tell anything from this method,
            // but the cancellation will eventually expire the IO operation and let the task stop.

            if (_disposalCancellation == null)
            {
                // Fails fast when the object is already disposed, because the disposal token below
                // would be unavailable.
                throw new ObjectDisposedException($"The {GetType().Name} has already been disposed.");
            }

            // The linked token stops both the lock wait and the scan when either the caller
            // cancels or Dispose runs.
            using (var cancellation = CancellationTokenSource.CreateLinkedTokenSource(token, _disposalCancellation.Token))
            {
                // Only one scan runs at a time. A waiting caller can be cancelled before it ever
                // gets the lock.
                using (await _scanLock.EnterAsync(cancellation.Token).ConfigureAwait(false))
                {
                    await ScanInternalAsync(settings, pageTarget, cancellation.Token).ConfigureAwait(false);
                }
            }
        }

        /// <inheritdoc />
        public abstract Task ShowUserInterfaceAsync();

        /// <inheritdoc />
        public abstract Task<byte[]> GetConfigurationDataAsync(ScannerConfigurationSettings settings);

        /// <inheritdoc />
        public abstract Task SetConfigurationDataAsync(byte[] data);
    }
}
