/*
 * Supplies the client state string for service calls: the current ASP.NET session ID when a
 * request with session state is active, otherwise the ID given to the constructor, which is empty
 * for the parameterless form.
 */
using System.Web;
using Meldanix.Types;
using Meldanix.Logging;

namespace Meldanix.Applications.Web
{
    public class WebClientState : ClientState
    {
        private string _httpSessionID;

        public WebClientState(string httpSessionID)
        {
            this._httpSessionID = httpSessionID;
        }

        public WebClientState()
        {
            this._httpSessionID = string.Empty;
        }

        public override string GetState()
        {
            if (System.Web.HttpContext.Current != null &&
                System.Web.HttpContext.Current.Session != null)
                return System.Web.HttpContext.Current.Session.SessionID;
            else
                return this._httpSessionID;
        }
    }
}
