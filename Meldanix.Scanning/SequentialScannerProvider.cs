/*
 * Wraps another provider so that a scanner opens only after any earlier instance of an equal
 * scanner has been disposed, across all provider instances in the process. A static dictionary
 * maps each scanner to a task that yields its WhenDisposed task. The next open for an equal key
 * awaits that task before opening. Scanner discovery passes straight through to the wrapped
 * provider.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.ServiceModel;

namespace Meldanix.Scanning
{
	public sealed class SequentialScannerProvider : IScannerProvider
	{
		private readonly IScannerProvider _baseProvider;

		/// <summary>
		/// Keys compare by Name and Protocol through ScannerDetails equality. The dictionary is
		/// static, so every provider instance shares one chain per scanner.
		/// </summary>
		private static readonly ConcurrentDictionary<ScannerDetails, Task<Task>> _scannerDisposalChains =
			new ConcurrentDictionary<ScannerDetails, Task<Task>>();

		private static readonly SemaphoreSlim _openSemaphore = new SemaphoreSlim(1, 1);

		public SequentialScannerProvider(IScannerProvider baseProvider)
		{
			if (baseProvider == null)
			{
				throw new ArgumentNullException(nameof(baseProvider));
			}
			_baseProvider = baseProvider;
		}

		public Task<ICollection<ScannerDetails>> FindScannersAsync()
		{
			return _baseProvider.FindScannersAsync();
		}

		public async Task<IScanner> OpenScannerAsync(ScannerDetails scannerDetails, ScannerSettings settings)
		{
			IScanner newScanner = null;
			Task<Task> task;

			// Serializes the AddOrUpdate calls, since ConcurrentDictionary may run its factory
			// delegates more than once under contention, which would open a scanner twice.
			using (await _openSemaphore.EnterAsync().ConfigureAwait(false))
			{
				task = _scannerDisposalChains.AddOrUpdate(
					scannerDetails,
					async sd =>
					{
						newScanner = await _baseProvider.OpenScannerAsync(sd, settings).ConfigureAwait(false);
						return newScanner.WhenDisposed;
					},
					async (sd, existingTask) =>
					{
						try
						{
							// The outer await waits for the earlier open to finish. The inner
							// await waits for that scanner's disposal.
							await (await existingTask.ConfigureAwait(false)).ConfigureAwait(false);
						}
						catch (Exception)
						{
							// An earlier open that failed leaves no scanner to wait for.
						}
						newScanner = await _baseProvider.OpenScannerAsync(sd, settings).ConfigureAwait(false);
						return newScanner.WhenDisposed;
					});
			}

			// The stored task completes once the scanner is open, at which point newScanner is
			// assigned. Failures from opening are rethrown here.
			await task.ConfigureAwait(false);
			RContract.Assert<InvalidOperationException>(() => newScanner != null);
			return newScanner;
		}

		public override string ToString()
		{
			return GetType().Name + " : " + _baseProvider;
		}
	}
}
