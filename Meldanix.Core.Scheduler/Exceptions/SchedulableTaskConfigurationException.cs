using System;

namespace Meldanix.Core.Scheduler.Exceptions
{
	/// <summary>
	/// Indicates that a SchedulableTask's configuration is invalid.
	/// </summary>
	public class SchedulableTaskConfigurationException : ApplicationException
	{
		/// <summary>
		/// Constructs an instance of this exception that has the given message.
		/// </summary>
		///
		/// <param name="message">
		/// A message associated with this exception.
		/// </param>
		public SchedulableTaskConfigurationException(String message) : base(message)
		{
		}
	}
}
