/*
 * Represents a WebDAV error that carries HTTP 401 Unauthorized, passing message and inner
 * exception to the base.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavUnauthorizedException : WebDavException
	{
		public WebDavUnauthorizedException(string message = null, Exception innerException = null) :
			base(HttpStatusCode.Unauthorized, message, innerException)
		{
		}
	}
}
