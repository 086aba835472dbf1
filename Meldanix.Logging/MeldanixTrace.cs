using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
    /// <summary>
	/// A class for using Trace through the framework.
	/// </summary>
	/// <remarks>
	/// <para>We need to have a way to route System.Diagnostics.Trace
	/// messages to our logger.</para>
	/// <para>This class allows for MeldanixTracing to be used by the Service Bus.</para>
	/// </remarks>
	public class MeldanixTrace
	{
        /// <summary>
        /// The switch level only gates the Trace* properties below; the listener registration in
        /// EnableTracing does not consult it.
        /// </summary>
        private static readonly TraceSwitch meldanixTracing = new TraceSwitch("meldanixTracing", "Controls tracing through Meldanix.Logging (used by Meldanix.Core based modules).");
		private static readonly object _traceListenersLock = new object();

        private MeldanixTrace() { }

		/// <summary>
		/// Enables tracing through Meldanix.Core.
		/// </summary>
        /// <param name="logger"> Any ILogger.</param>
		/// <returns>True if a MeldanixTraceListener was disabled</returns>
		public static bool EnableTracing(ILogger logger)
		{
			// Any earlier MeldanixTraceListener is removed first, so repeated calls never leave two
			// listeners forwarding the same trace message twice.
			var previousTracingEnabled = DisableTracing();

            var listener = new MeldanixTraceListener(logger);
			lock (_traceListenersLock)
			{
				Trace.Listeners.Add(listener);
			}

			return previousTracingEnabled;
		}
		
		/// <summary>
		/// Disables tracing through Meldanix.Core.
		/// </summary>
		/// <returns>True if a MeldanixTraceListener was disabled</returns>
		public static bool DisableTracing()
		{
			// This is true only if at least one MeldanixTraceListener was found and removed; it
			// stays false when nothing was registered.
			var previousTracingEnabled = false;
			lock (_traceListenersLock)
			{
				// The listeners are copied into an ArrayList before the loop, because removing
				// from Trace.Listeners while enumerating it directly would invalidate the
				// enumerator.
				foreach (TraceListener tl in new ArrayList(Trace.Listeners))
				{
					if (tl is MeldanixTraceListener)
					{
						Trace.Listeners.Remove(tl);
						previousTracingEnabled = true;
					}
				}
			}
			return previousTracingEnabled;
		}

        /// <summary>
		/// Gets or sets the operating level of the trace.  
		/// The value is taken from the configuration file setting.
        /// <appSetting>add name="meldanixTracing" value="&lt;value&gt;"/</appSetting>
		/// </summary>
		public static TraceLevel Level
		{
			get { return meldanixTracing.Level; }
			set { meldanixTracing.Level = value; }
		}

		/// <summary>
		/// Returns an indication if TraceError messages will be generated.
		/// </summary>
		public static bool TraceError
		{
			get { return meldanixTracing.TraceError; }
		}

		/// <summary>
		/// Returns an indication if TraceWarning messages will be generated.
		/// </summary>
		public static bool TraceWarning
		{
			get { return meldanixTracing.TraceWarning; }
		}

		/// <summary>
		/// Returns an indication if TraceInfo messages will be generated.
		/// </summary>
		public static bool TraceInfo
		{
			get { return meldanixTracing.TraceInfo; }
		}

		/// <summary>
		/// Returns an indication if TraceVerbose messages will be generated.
		/// </summary>
		public static bool TraceVerbose
		{
			get { return meldanixTracing.TraceVerbose; }
		}
	}
}
