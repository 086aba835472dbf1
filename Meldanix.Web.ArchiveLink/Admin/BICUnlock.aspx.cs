namespace Meldanix.Web.ArchiveLink.Admin
{
  using System;
  using System.ComponentModel;
  using System.Web;
  using System.Configuration;
  using System.Web.SessionState;
  using System.Web.UI;
  using System.Web.UI.WebControls;
  using System.Web.UI.HtmlControls;
  using Meldanix.Logging;
  using Meldanix.SAPIntegration.BIC;
  using Meldanix.SAPIntegration.Common.Data;

	/// <summary>
	/// Shows whether BIC batch processing is locked and lets staff clear the lock.
	/// </summary>
	public class BICUnlock : ArchiveLinkUIPage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
	    protected System.Web.UI.WebControls.Label Locked;
        protected System.Web.UI.WebControls.Button Unlock;
 
		
    protected void Page_Load(object sender, System.EventArgs e)
    {
      // The confirm dialog returns false on Cancel, which suppresses the postback.
      Unlock.Attributes.Add("OnClick", "return confirm('Do you really want to Unlock BIC processing?')");
       
      // Runs on every load, including the Unlock postback, and before Unlock_Click.
      RenderControl();
    }
    
    /// <summary>
    /// The button is enabled only while the lock exists, so a click is offered only when there is
    /// something to unlock.
    /// </summary>
    private void RenderControl()
    {
      DataAccess data = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
      if (data.BICLocked())
      {
        Locked.Text = "BIC Batch processing is currently locked.";
        Unlock.Enabled = true;
        return; 
      }
       Unlock.Enabled = false ;
       Locked.Text = ""; 
    }
		#region Web Form Designer generated code
		/// <summary>
		/// Raises OnInit event
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e)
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

    /// <summary>
    /// The page state was rendered in Page_Load before this handler ran, so after unlocking it
    /// still shows the lock as present until the next request.
    /// </summary>
    protected void Unlock_Click(object sender, System.EventArgs e)
    {
      DataAccess data = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
      data.UnlockBicProcess();
    }


	}
}
