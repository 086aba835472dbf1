using System;
using System.Web;
using Meldanix.ServiceHandler.ArchiveLink;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// The ServiceMirror is the service handler for the ArchiveLink Web Service
    /// 
    /// It forwards the request to a mirror box.  It also duplicates the request and sends it off to another url defined in web.config.
    /// 
    /// Page Events:
    /// 1. On Page load, it forwards the request.
    /// 2. It then duplicates the request and sends it to the other cabinet.
    /// 
    /// </summary>
    public class ServiceMirror : System.Web.UI.Page
    {
        /// <summary>
        /// This page determines what to do with the request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            ArchiveLinkRequestHelper.ForwardRequest(Request, Response);
            ArchiveLinkRequestHelper.DuplicateRequest(Request, Response);
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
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
