/*
 * Represents a WebDAV error that carries HTTP 405 Method Not Allowed, passing message and inner
 * exception to the base.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavMethodNotAllowedException : WebDavException
	{
		public WebDavMethodNotAllowedException(string message = null, Exception innerException = null) :
			base(HttpStatusCode.MethodNotAllowed, message, innerException)
		{
		}
	}
}
