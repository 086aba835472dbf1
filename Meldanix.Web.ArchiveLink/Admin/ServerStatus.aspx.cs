/*
 * Requests ArchiveLink serverInfo as HTML and streams the answer to the browser. It builds the
 * request with a freshly created authentication token and runs it in-process through a
 * LocalServiceClient as a one-item request list. The body bytes of the first response are then
 * written straight to the HTTP output.
 */
using System;
using System.Web;
using Meldanix.Applications.Web;
using Meldanix.Core;
using Meldanix.Core.Configuration;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.ServiceHandler.ArchiveLink;
using Meldanix.Applications.Web.Security;
using Meldanix.Web.ArchiveLink.Authentication;

namespace Meldanix.Web.ArchiveLink.Admin
{
    /// <summary>
    /// Does not use the service agent. This is because this code 
    ///  block runs VERY early in the startup and many critical 
    ///  elements are null
    /// </summary>
	public class ServerStatus : ArchiveLinkUIPage
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
			ArchiveLinkRequest ar = new ArchiveLinkRequest();
			ar.Parameters.Add(new Parameter("pVersion", "0047"));
			ar.Parameters.Add(new Parameter("resultAs", "HTML"));
			ar.Name = "serverInfo";
			ar.ServiceProvider = "ArchiveLink";
			// Each page load creates its own token for this single request.
			ar.AuthenticationToken = ArchiveLinkAuthentication.CreateAuthenticationToken();

			LocalServiceClient lsClient = new LocalServiceClient();
			RequestList requestList = new RequestList();
			requestList.Add(ar);
			// Only the first entry of the returned list is read; the as-cast yields null if that
			// entry is not a Response.
			Response response = (lsClient.Execute(requestList))[0] as Response;
			// The body must be a byte array, since the as-cast yields null for any other type.
			byte[] buffer = response.Parameters.Values["body"] as byte[];

			Response.BinaryWrite(buffer);
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
        }
	}
}
