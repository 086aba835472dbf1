/*
 * Represents a WebDAV error that carries HTTP 501 Not Implemented, passing message and inner
 * exception to the base.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
		public class WebDavNotImplementedException : WebDavException
		{
				public WebDavNotImplementedException(string message = null, Exception innerException = null) :
						base(HttpStatusCode.NotImplemented, message, innerException)
				{
				}
		}
}
