using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web.Security.AntiForgery;
using Meldanix.Applications.Web;
using EscapeType = Meldanix.Applications.Web.EscapeType;

#nullable enable

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
	/// <summary>
	/// GET requests skip the anti-forgery check; the reason is given in the attribute text.
	/// </summary>
	[AntiForgery(IgnoreVerb.GET, "Page does not change data.")]
	/// <summary>
	/// This dialog is used to indicate that it is safe to close the window that contained a dialog that is closing.
	/// </summary>
	public class Close : WebClientBase
	{
		#region Page Members

		protected string strRcCloseTitle = string.Empty;
		protected string strRcCloseMessage = string.Empty;

		private void LocalizeStrings()
		{
			this.strRcCloseTitle = Localize("STR_RC_CLOSETHISWINDOW");
			this.strRcCloseMessage = Localize("STR_RC_SAFETOCLOSEWINDOW");
		}
		#endregion

		#region EventHandling

		protected void Page_Load(object? sender, EventArgs e)
		{
			LocalizeStrings();
			// IsTransient is set on every load of this page, since it only says the window can be
			// closed.
			IsTransient = true;
		}
		#endregion

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			SessionRequired = false;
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
