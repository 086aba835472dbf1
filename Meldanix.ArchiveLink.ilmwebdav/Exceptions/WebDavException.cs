/*
 * Base for WebDAV errors, built as ASP.NET HttpExceptions: it keeps the numeric status code and
 * its standard description, and builds the exception message by putting that description in place
 * of each "%s" in the caller's text.
 */
using System;
using System.Net;
using System.Web;

namespace Meldanix.ArchiveLink.ilmwebdav.Exceptions
{
	public class WebDavException : HttpException
	{
		public WebDavException(HttpStatusCode statusCode, string message = null, Exception innerException = null) :
			base(GetMessage(statusCode, message), innerException)
		{
			StatusCode = (int) statusCode;
			StatusDescription = HttpWorkerRequest.GetStatusDescription((int)statusCode);
		}

		public int StatusCode { get; }

		public string StatusDescription { get; }


		private static string GetMessage(HttpStatusCode statusCode, string message)
		{
			// A null, empty or whitespace message leaves just the placeholder, so the message is
			// the bare description, e.g. 404 gives "Not Found".
			var taggedMessage = "%s";

			if (!string.IsNullOrWhiteSpace(message))
			{
				taggedMessage = message;
			}

			return taggedMessage.Replace("%s", HttpWorkerRequest.GetStatusDescription((int)statusCode));
		}
	}
}
