using System;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// An Exception thrown when the specified xml data port is not found.
	/// </summary>
	public class XmlDataPortsNotEnabledException : System.ApplicationException
	{
		/// <summary>
		/// 	Constructor
		/// </summary>
		public XmlDataPortsNotEnabledException() : base() { }

		/// <summary>
		/// 	Constructor
		/// </summary>
		/// <param name="message"></param>
		public XmlDataPortsNotEnabledException(String message) : base(message) { }
	}
}
