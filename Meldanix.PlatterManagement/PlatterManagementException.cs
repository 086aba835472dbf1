using System;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement
{
	/// <summary>
	/// An exception occurred while performing a FS operation. Can be thrown by the
	/// FS library or any internal parts as well.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class PlatterManagementException : Exception
	{
		/// <summary>
		/// The external error code string. Does not have to provide fully localized text.
		/// </summary>
		public string ErrorCode { get; set; } = "Platter Management Error";

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="message">Error Message</param>
		public PlatterManagementException(string message)
			: base(message)
		{
		}
	}
}
