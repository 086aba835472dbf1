/*
 * Represents a WebDAV error that carries HTTP 409 Conflict, passing any message and inner
 * exception to the shared base.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavConflictException : WebDavException
	{
		public WebDavConflictException(string message = null, Exception innerException = null) :
			base(HttpStatusCode.Conflict, message, innerException)
		{
		}
	}
}
