using System;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// An Exception thrown when the specified xml document ID cannot be found in the XmlDocument table.
	/// </summary>
	public class XmlDocIDNotFoundException : System.ApplicationException
	{
		/// <summary>
		/// 	Constructor
		/// </summary>
		public XmlDocIDNotFoundException() : base() { }

		/// <summary>
		/// 	Constructor
		/// </summary>
		/// <param name="message"></param>
		public XmlDocIDNotFoundException(String message) : base(message) { }
	}
}
