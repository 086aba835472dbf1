/*
 * Represents a WebDAV error that carries HTTP 415 Unsupported Media Type, passing message and
 * inner exception to the base class.
 */
using System;
using System.Net;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavUnsupportedMediaTypeException : WebDavException
	{
		public WebDavUnsupportedMediaTypeException(string message = null, Exception innerException = null) :
			base(HttpStatusCode.UnsupportedMediaType, message, innerException)
		{
		}
	}
}
