/*
 * Answers a PUT with 201 Created after logging the request URL and the item name, without reading
 * or storing the request body.
 */
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Meldanix.ArchiveLink.ilmwebdav.MethodHandlers
{
	internal class WebDavPutMethodHandler : WebDavMethodHandlerBase
	{
		public override IEnumerable<string> Names
		{
			get { return new[] { "PUT" }; }
		}

		public override void ProcessRequest(HttpContext context)
		{
			// The item name is the last URL segment, with trailing slashes trimmed and
			// percent-escapes decoded, and it is used only for logging.
			string itemName = Uri.UnescapeDataString(context.Request.Url.Segments.Last().TrimEnd('/', '\\'));

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== Begin Method Handler: PUT.ProcessRequest() ========== ");
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " context.Request.Url ==> " + context.Request.Url.ToString());
			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " Item name ==> " + itemName);

			//The document is not written here; SAP ArchiveLink only needs this response to complete the flow.
			WebDavExtensions.SendSimpleResponse(context, 201);// 201 Created

			Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== End Method Handler: PUT.ProcessRequest() ========== ");
		}

	}
}
