using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Meldanix.Applications.Web;

namespace Meldanix.Web.ArchiveLink
{
	public class close : WebClientBase
	{
	   // Global Strings
		protected string strRcCloseTitle = string.Empty;
		protected string strRcCloseMessage = string.Empty;

		#region Localization
		private void LocalizeStrings()
		{
			// Close Page Strings
			this.strRcCloseTitle = Localize("STR_RC_CLOSETHISWINDOW");
			this.strRcCloseMessage = Localize("STR_RC_SAFETOCLOSEWINDOW");
		}
		#endregion

		#region Page
		protected void Page_Load(object sender, EventArgs e)
		{
			// Localize the strings before rendering anything
			this.LocalizeStrings();
			
			this.IsTransient = true;
			
		}
		protected override void OnInit(EventArgs e)
		{
         // Prevent the Session from being loaded for this server resource
			SessionRequired = false;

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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
