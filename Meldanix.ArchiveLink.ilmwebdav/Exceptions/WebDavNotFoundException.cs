/*
 * Represents a WebDAV error that carries HTTP 404 Not Found, passing message and inner exception
 * to the base.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavNotFoundException : WebDavException
	{
		public WebDavNotFoundException(string message = null, Exception innerException = null) :
			base(HttpStatusCode.NotFound, message, innerException)
			{
			}
	}
}
