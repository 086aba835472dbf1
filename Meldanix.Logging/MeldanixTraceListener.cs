using System;
using System.Diagnostics;

using Microsoft.Extensions.Logging;

namespace Meldanix.Logging
{
	/// <summary>
	/// Converts Trace messages to messages that Meldanix's RoutedLogger can log.
	/// </summary>
	/// <remarks>
	/// Trace messages are sent to Debug by default.
	/// </remarks>
	public class MeldanixTraceListener : TraceListener
	{
		/// <summary>
		/// The logger is held for the listener's lifetime and is never replaced after construction.
		/// </summary>
		private ILogger _logger { get; set; }

		/// <summary>
		/// Gets a name for this TraceListener.
		/// </summary>
		public override string Name { get { return "MeldanixTraceListener"; } }

		/// <summary>
		/// Initializes a new instance of <see>MeldanixTraceListener</see>.
		/// </summary>
		/// <param name="logger"> Any ILogger.</param>
        public MeldanixTraceListener(ILogger logger)
        {
            _logger = logger;
        }
				
		/// <summary>
		/// Writes the value of the object's ToString method to the listener you create 
		/// when you implement the TraceListener class, followed by a line terminator.
		/// </summary>
		/// <param name="o">An Object whose fully qualified class name you want to write.</param>
		public override void Write(object o)
		{
			// A null object is passed on as a null message.
			Write(o?.ToString());
		}

		/// <summary>
		/// Writes the value of the object's ToString method to the listener you create 
		/// when you implement the TraceListener class, followed by a line terminator.
		/// </summary>
		/// <param name="o">An Object whose fully qualified class name you want to write.</param>
		/// <param name="category">A category name used to organize the output.</param>
		public override void Write(object o, string category)
		{
			Write(o?.ToString(), category);
		}

		/// <summary>
		/// Writes a message to the listener you create when you implement the TraceListener 
		/// class, followed by a line terminator.
		/// </summary>
		/// <param name="message">A message to write.</param>
		public override void Write(string message)
		{
            // Every uncategorised trace message is logged at Trace level under the "system.trace"
            // profile, so routes filtering on that profile or level decide whether it appears.
            _logger.LogWithProfile(LogLevel.Trace, "system.trace", message);
		}

		/// <summary>
		/// Writes a message to the listener you create when you implement the TraceListener 
		/// class, followed by a line terminator.
		/// </summary>
		/// <param name="message">A message to write.</param>
		/// <param name="category">A category name used to organize the output.</param>
		public override void Write(string message, string category)
		{
            // The trace category travels as an extra "Category" value instead of being added to
            // the message text.
            var kvpDictionary = new System.Collections.Generic.Dictionary<string, object>()
            {
                ["Category"] = category
            };
            _logger.LogWithExtraValues(LogLevel.Trace, "system.trace", message, kvpDictionary);
        }

		/// <summary>
		/// <para>Writes the value of the object's ToString method to the listener you create 
		/// when you implement the TraceListener class, followed by a line terminator.</para>
		/// </summary>
		/// <param name="o">An Object whose fully qualified class name you want to write.</param>
		public override void WriteLine(object o)
		{
			// The WriteLine overloads forward to Write without adding a terminator, so line and
			// non-line writes produce identical log entries.
			Write(o);
		}

		/// <summary>
		/// Writes the value of the object's ToString method to the listener you create 
		/// when you implement the TraceListener class, followed by a line terminator.
		/// </summary>
		/// <param name="o">An Object whose fully qualified class name you want to write.</param>
		/// <param name="category">A category name used to organize the output.</param>
		public override void WriteLine(object o, string category)
		{
			Write(o, category);
		}

		/// <summary>
		/// Writes a message to the listener you create when you implement the TraceListener 
		/// class, followed by a line terminator.
		/// </summary>
		/// <param name="message">A message to write.</param>
		public override void WriteLine(string message)
		{
			Write(message);
		}

		/// <summary>
		/// Writes a message to the listener you create when you implement the TraceListener 
		/// class, followed by a line terminator.
		/// </summary>
		/// <param name="message">A message to write.</param>
		/// <param name="category">A category name used to organize the output.</param>
		public override void WriteLine(string message, string category)
		{
			Write(message, category);
		}
	}
}
