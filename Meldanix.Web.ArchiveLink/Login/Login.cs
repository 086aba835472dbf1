/*
 * Hosts the ArchiveLink login control. Page_Load does nothing and is attached to Load in
 * OnInitComplete, before the base handler runs.
 */
using System;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;

namespace Meldanix.Web.ArchiveLink.Login
{
    public class Login : MeldanixBasePage
	{
		protected HtmlForm form1;
		protected LoginCtrlArchiveLink LoginCtrl1;

		#region Page
		protected void Page_Load(object sender, EventArgs e)
		{
			
		}

		protected override void OnInitComplete(EventArgs e)
		{
            InitializeComponents();
			base.OnInitComplete(e);
		}

        #endregion

        #region Web Form Designer generated code

		private void InitializeComponents()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
