using System;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// An Exception thrown when the specified xml document cannot be found in the XmlDocument database.
	/// </summary>
	public class XmlStreamBackupFailedException : System.ApplicationException
	{
		/// <summary>
		/// 	Constructor
		/// </summary>
		public XmlStreamBackupFailedException() : base() { }

		/// <summary>
		/// 	Constructor
		/// </summary>
		/// <param name="message"></param>
		public XmlStreamBackupFailedException(String message) : base(message) { }
	}
}
