/*
 * Represents a WebDAV error that carries HTTP 500 Internal Server Error, passing message and inner
 * exception to the base.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavInternalServerException : WebDavException
	{
		public WebDavInternalServerException(string message = null, Exception innerException = null) :
			base(HttpStatusCode.InternalServerError, message, innerException)
		{
		}
	}
}
