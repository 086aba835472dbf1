/*
 * Signals a rejected password; a null or empty message becomes the invalid-password text before
 * reaching the base, so the generic default is never used.
 */
using System;

namespace Meldanix.ShareBaseSdk.Exceptions
{
	public class ShareBaseInvalidPasswordException : ShareBaseException
	{
		internal const string ShareBaseInvalidPasswordError = "The provided ShareBase password is invalid.";

		public ShareBaseInvalidPasswordException( string message ) : base( string.IsNullOrEmpty( message ) ? ShareBaseInvalidPasswordError : message )
		{
		}

		public ShareBaseInvalidPasswordException( string message, Exception inner ) : base( string.IsNullOrEmpty( message ) ? ShareBaseInvalidPasswordError : message, inner )
		{
		}
	}
}
