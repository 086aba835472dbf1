/*
 * Base page for the admin screens. On init it turns off response caching and storing. It then
 * sends the user to the error page when a session is required and "SessionId" is missing. It also
 * exposes the shared SOA accessor.
 */
using System;
using System.Web;
using System.Web.UI;
using Meldanix.Applications.Web;

namespace Meldanix.Web.ArchiveLink.Admin
{
    public class ArchiveLinkUIPage : Page
    {
        #region Member Variables

        private bool _sessionRequired = true;
        #endregion

        #region Properties

        /// <summary>
        /// Write-only. A derived page must set it before calling base.OnInit, or the session check
        /// has already run.
        /// </summary>
        public bool SessionRequired
        {
            set { _sessionRequired = value; }
        }

        #endregion

        #region Page

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Response.Cache.SetCacheability(HttpCacheability.NoCache);
            Response.Cache.SetNoStore();

            if (_sessionRequired && Session["SessionId"] == null)
            {
                Response.Redirect("~/ErrorPage.aspx");
            }
        }

        #endregion

        protected static MeldanixWebUtility.SoaAccessor Soa
        {
            get { return MeldanixWebUtility.SoaAccessor.Instance; }
        }
    }
}
