/*
 * Represents a WebDAV error that carries HTTP 411 Length Required, passing message and inner
 * exception to the base.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavLengthRequiredException : WebDavException
	{
		public WebDavLengthRequiredException(string message = null, Exception innerException = null) :
			base(HttpStatusCode.LengthRequired, message, innerException)
		{
		}
	}
}
