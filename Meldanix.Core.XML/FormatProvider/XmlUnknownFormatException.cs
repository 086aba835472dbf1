using System;

namespace Meldanix.Core.XML.FormatProvider
{
	/// <summary>
	/// An Exception thrown when the specified xml resource cannot be identified.
	/// </summary>
	public class XmlUnknownFormatException : System.ApplicationException
	{
		/// <summary>
		/// 	Constructor
		/// </summary>
		public XmlUnknownFormatException() : base() { }

		/// <summary>
		/// 	Constructor
		/// </summary>
		/// <param name="message"></param>
		public XmlUnknownFormatException(String message) : base(message) { }
	}
}
