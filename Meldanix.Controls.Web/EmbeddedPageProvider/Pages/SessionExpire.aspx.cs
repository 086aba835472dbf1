using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Meldanix.Applications.Web;
using Meldanix.Logging;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Applications.Web.Utilities.ClientSideAccess;
using Meldanix.Applications.Web.Utilities.ClientSideAccess.JScript;

namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// The session expiration page that is displayed for session expire messages.
    /// </summary>
    /// <version> 4.0 </version>
    [ClientSideMethodEnabledAttribute()]
    public class SessionExpire : WebClientBase
    {
        #region Page state variables
        protected string STR_RC_AUTOLOGOUTINPROGRESS = string.Empty;
        protected string STR_RC_INACTIVESESSIONAUTOLOGOUT = string.Empty;
        protected string STR_RC_STAYLOGGEDIN = string.Empty;
        protected string STR_RC_ALERT = string.Empty;
        #endregion

        #region Page event handling
        protected void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                STR_RC_AUTOLOGOUTINPROGRESS = Localize("STR_RC_AUTOLOGOUTINPROGRESS");
                // The countdown element starts at 30 and is inserted into the localized message,
                // so the client script can update the seconds in place.
                STR_RC_INACTIVESESSIONAUTOLOGOUT = string.Format(Localize("STR_RC_INACTIVESESSIONAUTOLOGOUT"), @"<span id=""timeLeft"">30</span>");
                STR_RC_STAYLOGGEDIN = Localize("STR_RC_STAYLOGGEDIN");
                STR_RC_ALERT = Localize("STR_RC_ALERT");
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// A ClientSideMethod used to retrieve the time span between the last http request and now.
        /// </summary>
        /// <returns>time span between the last http request and now.</returns>
        [ClientSideMethod()]
        public JScriptTimeSpan GetTimeSinceLastRequest()
        {
            return new JScriptTimeSpan(SessionManager.Current.TimeSinceLastRequest);
        }

        /// <summary>
        /// A ClientSideMethod to update when the last request was made.
        /// </summary>
        [ClientSideMethod()]
        public void UpdateLastRequestTime()
        {
            // Called by the keep-alive from the client, so a user who chooses to stay logged in
            // resets the inactivity timer.
            SessionManager.Current.LastRequestTime = DateTime.Now;
        }

        /// <summary>
        /// A ClientSide method that updates the time of the last activity and returns the timespan 
        /// since the last activity.
        /// </summary>
        /// <param name="lastActivity">
        ///     A <c>string</c> representing the <c>Date</c> for the last activity as a <c>Javascript</c>
        /// <c>Date</c>.
        /// </param>
        /// <returns>A <c>JScriptTimeSpan</c>.</returns>
        [ClientSideMethod()]
        public JScriptTimeSpan UpdateAndGetTimeSinceLastActivity(string lastActivity)
        {
            long ticks;
            // The value is milliseconds since the Unix epoch in UTC, as JavaScript Date.getTime
            // gives. A value that is not numeric leaves the stored time unchanged.
            if (long.TryParse(lastActivity, out ticks))
            {
                var startDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                var activityDate = startDate.AddMilliseconds(ticks).ToLocalTime();
                // Only moves the last request time forward, so a stale client timestamp can never
                // shorten the session.
                if (activityDate > SessionManager.Current.LastRequestTime)
                {
                    SessionManager.Current.LastRequestTime = activityDate;
                }
            }
            return GetTimeSinceLastRequest();

        }

        protected override void OnPreInit(EventArgs e)
        {
            // Marks the request so the session polling it sends is not logged.
            Request.Headers["OnBase-Session"] = "no-log";
            // This page polls the session state itself, so an invalid application server session
            // must not redirect or close it.
            InvalidAppServerSessionMode = InvalidAppServerSessionBehavior.Ignore;
            base.OnPreInit(e);
        }

        #endregion

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            // Set before base.OnInit, so the page can still load when the session has expired.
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
