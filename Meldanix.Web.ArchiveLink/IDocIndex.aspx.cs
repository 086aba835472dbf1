/*
 * Accepts a posted index IDoc. Page_Load reads the whole request body and enqueues it through
 * IDocProcess as an Index IDoc. It then maps the returned parameters onto the HTTP response:
 * "status" becomes the status code, and "errorMessage" is traced and sent in the
 * X-ErrorDescription header.
 */
using System;
using System.Collections;
using System.IO;
using System.Web.UI.HtmlControls;
using Meldanix.Logging;
using Meldanix.SAPIntegration.BIC;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Web.ArchiveLink;
using Meldanix.Types;

namespace Meldanix.Web.ArchiveLink
{
	public class IDocIndex : System.Web.UI.Page
	{
		protected HtmlForm Form1;

		#region Page
		protected void Page_Load(object sender, System.EventArgs e)
		{
			Stream stream = Request.InputStream;
		
			if (stream != null)
			{
				// Reads the full body in one call. The stream length is cast to int, so the body
				// must fit in a single byte array.
				byte[] request = new BinaryReader(stream).ReadBytes((int)stream.Length );

				// using disposes the processor only after its response has been written out.
				using (IDocProcess iDocProcess = new IDocProcess())
				{
					Response response = iDocProcess.Enqueue(request, BicItemInfo.IDocType.Index);
					writeResponse(response);
				}
			}
		}

		private void writeResponse(Response response)
		{
			Hashtable pResponseObject = response.Parameters.Values;

			if (pResponseObject.ContainsKey("status"))
			{
				// Without a "status" parameter the response keeps its default 200.
				Response.StatusCode = Convert.ToInt32(pResponseObject["status"]);
			}

			if (pResponseObject.ContainsKey("errorMessage"))
			{
				Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Response error message: " + (string)pResponseObject["errorMessage"]);
				// Lets the caller read the failure reason from a header, whatever the status code
				// is.
				Response.AddHeader("X-ErrorDescription", (string)pResponseObject["errorMessage"]);
			}
		}
		#endregion Page

		#region Web Form Designer generated code
		override protected void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

		}
		#endregion
	}
}
