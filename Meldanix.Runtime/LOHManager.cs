using System;
using System.Diagnostics;
using System.Runtime;
using System.Configuration;

namespace Meldanix.Runtime
{
	/// <summary>
	/// This class provides utilities for managing memory pressure and the use of the large object heap.
	/// </summary>
	public static class LOHManager
	{
		private const string LOHManagerConfigKey = "LOHManagerEnabled";

		/// <summary>
		/// A missing or non-boolean setting counts as enabled. TryParse writes false into _gateOn
		/// when it fails, so the field is reset to true.
		/// </summary>
		private static bool gateOn
		{
			get
			{
				if (!Boolean.TryParse(ConfigurationManager.AppSettings[LOHManagerConfigKey], out _gateOn))
					_gateOn = true;
				return _gateOn;
			}
		}
		private static bool _gateOn = true;

		/// <summary>
		/// Forces a compaction on the Large Object Heap immediately.
		/// </summary>
		public static void CompactImmediately()
		{
			Trace.Write("Compacting Large Object Heap.");
			// CompactOnce reverts to Default after the next blocking full collection, so each call
			// compacts the LOH exactly once.
			GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
			// This is a blocking, forced, compacting collection of every generation, and it pauses
			// managed threads while it runs.
			GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, true, true);
			Trace.Write("Large Object Heap Compacted.");
		}

		/// <summary>
		/// Schedules a compaction of the Large Object Heap at the next garbage collection.
		/// </summary>
		public static void CompactAtNextGarbageCollection()
		{

			GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
			Trace.Write("Large Object Heap compaction scheduled at next garbage collection.");
		}

		/// <summary>
		/// Invokes the input delegate while monitoring for insufficient memory exceptions.  If this exception is detected
		/// then the Large Object Heap is compacted and the delegate invoked once more.
		/// </summary>
		/// <param name="sizeInBytes">The size in bytes to attempt to gate against.  For example, if you are planning to
		/// allocate a byte array of 80MB, then pass in 83,886,080 (80 * 1024 * 1024)</param>
		/// <param name="workToDo">The <see cref="Action"/> to invoke.</param>
		/// <param name="memoryStrategy">The optional function to apply to the memory size in bytes if gating fails.
		/// <example><c>(sizeInBytes) => (uint)Math.Round((double)sizeInBytes / 2)</c></example></param>
		public static void MemoryGate(uint sizeInBytes, Action workToDo, Func<uint, uint> memoryStrategy = null)
		{
			// Call the generic overload with a delegate returning no value
			MemoryGate<object>(sizeInBytes, () =>
			{
				workToDo();
				return null;
			}, memoryStrategy);
		}

		/// <summary>
		/// Invokes the input delegate while monitoring for insufficient memory exceptions.  If this exception is detected
		/// then the Large Object Heap is compacted and the delegate invoked once more.
		/// </summary>
		/// <typeparam name="T">The generic return type of the delegate.</typeparam>
		/// <param name="sizeInBytes">The size in bytes to attempt to gate against.  For example, if you are planning to
		/// allocate a byte array of 80MB, then pass in 83,886,080 (80 * 1048576)</param>
		/// <param name="workToDo">The <see cref="System.Func{T}"/> to invoke.</param>
		/// <param name="memoryStrategy">The optional function to apply to the memory size in bytes if gating fails.
		/// <example><c>(sizeInBytes) => (uint)Math.Round((double)sizeInBytes / 2)</c></example></param>
		/// <returns>The generic return type from the provided function.</returns>
		public static T MemoryGate<T>(uint sizeInBytes, Func<T> workToDo, Func<uint, uint> memoryStrategy = null)
		{
			bool attempt = true;
			T result = default(T);
			bool boolReturn = typeof(T) == typeof(bool); // We'll call it out, since it does happen enough

			// The gate adds 25% headroom and converts to MB. Example: 83,886,080 bytes × 1.25 =
			// 104,857,600, which is a 100 MB gate. Inputs under about 838,861 bytes round to 0 and
			// are raised to 1 MB.
			uint mbValue = (uint)(sizeInBytes * 1.25);
			mbValue = mbValue / 1048576;
			if (mbValue == 0) mbValue = 1;

			do
			{
				// attempt starts true and flips at the top of each pass. The first pass runs with
				// false and the second with true, so the body runs at most twice.
				attempt = !attempt;

				try
				{
					using (MemoryGater(mbValue))
					{
						if (workToDo != null)
						{
							result = workToDo();
							// For bool results, false counts as failure and triggers the second
							// pass. Other types return on the first completed call. A null
							// workToDo never returns from here.
							if (!boolReturn || (boolReturn && Convert.ToBoolean(result)))
								return result;
						}
					}
				}
				catch (InsufficientMemoryException) //keep in mind, InsufficientMemoryException inherits from OutOfMemoryException, so it must be caught first
				{
					// MemoryFailPoint reports a failed reservation as InsufficientMemoryException.
					// The first failure compacts the LOH when gating is on and then retries. The
					// second failure rethrows.
					if (!attempt)
					{
						if (LOHManager.gateOn)
						{
							Trace.Write("Insufficient Memory.  Compacting LOH and trying action again.");
							CompactImmediately();
						}
						else
							Trace.Write("Insufficient Memory.  Trying again without LOH compaction.");
					}
					else
					{
						Trace.Write("Insufficient Memory.  No longer retrying.");
						throw;
					}
				}
				catch (OutOfMemoryException ex)
				{
					// A plain OutOfMemoryException is never retried. It is only traced and
					// rethrown.
					Trace.Write("Out of memory exception within Memory Gate.\n" + ex.Message);
					throw;
				}

				sizeInBytes = memoryStrategy != null ? memoryStrategy(sizeInBytes) : sizeInBytes;
				mbValue = (uint)(sizeInBytes * 1.25) / 1048576;
				if (mbValue == 0) mbValue = 1;
			} while (!attempt);

			return result;
		}

		/// <summary>
		/// Provides a disposable MemoryFailPoint that can be used for pre-flighting memory checks.
		/// </summary>
		/// <param name="sizeInMB">The size up to which to preflight memory checks for.</param>
		/// <returns>The implementing MemoryFailPoint if gating is on, otherwise a dummy disposable.</returns>
		private static IDisposable MemoryGater(uint sizeInMB)
		{
			// Disposing either return value ends the gate. The dummy lets callers use a single
			// using block whether or not gating is enabled.
			if (gateOn)
			{
				Trace.Write("Gating for " + sizeInMB.ToString() + "MB");
				return new MemoryFailPoint((int)sizeInMB);
			}
			else
			{
				Trace.Write("MemoryGating is disabled.");
				return new dummyDisposable();
			}
		}

		/// <summary>
		/// This is a no-op disposable that stands in for MemoryFailPoint when gating is off.
		/// </summary>
		private class dummyDisposable : IDisposable
		{
			bool disposedValue;

			/// <summary>
			/// Standard disposed call to support recoverability and destructibility.
			/// </summary>
			/// <param name="disposing"></param>
			protected virtual void Dispose(bool disposing)
			{
				if (!this.disposedValue)
				{
					//do nothing

					this.disposedValue = true;
				}
			}

			/// <summary>
			/// Dispose method for this class.
			/// </summary>
			public void Dispose()
			{
				Dispose(true);
			}
		}
	}
}
