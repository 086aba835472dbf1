/*
 * Base exception for the SDK; both constructors replace a null or empty message with a fixed
 * default text, so Message is never empty.
 */
using System;

namespace Meldanix.ShareBaseSdk.Exceptions
{
	public class ShareBaseException : Exception
	{
		internal const string ShareBaseDefaultException = "A ShareBase Exception Occurred.";

		public ShareBaseException(string message) : base( string.IsNullOrEmpty( message ) ? ShareBaseDefaultException : message )
		{
		}

		public ShareBaseException(string message, Exception inner) : base( string.IsNullOrEmpty( message ) ? ShareBaseDefaultException : message, inner )
		{
		}
	}
}
