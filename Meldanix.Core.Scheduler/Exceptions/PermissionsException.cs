using System;

namespace Meldanix.Core.Scheduler.Exceptions
{
	/// <summary>
	/// Exception is thrown when the session's user lacks the rights for a scheduler operation.
	/// </summary>
	public class PermissionsException : System.ApplicationException
	{
		/// <summary>
		/// Initializes an instance of the PermissionsException class.
		/// </summary>
		/// <param name="message">
		/// A message associated with this exception.
		/// </param>
		public PermissionsException(String message) : base(message)
		{
		}
	}
}
