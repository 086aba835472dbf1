/*
 * Configures the shared login control for a form-processing client and, once login succeeds, hands
 * the same HTTP request to the FormProc handler instead of opening a target page. Settings are
 * applied in CreateChildControls before the base builds its children, and Render forces that step
 * to run first.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Meldanix.Applications.Web;
using Meldanix.Applications.Web.Handlers;
using Meldanix.Controls.Web;
using Meldanix.Controls.Web.Login;
using Meldanix.Common.Core;


namespace Meldanix.Controls.Web.Login
{
    public class LoginFormProcLoginCtrl : LoginCtrl
    {
        protected override void Render(HtmlTextWriter output)
        {
            this.EnsureChildControls();
            base.Render(output);
        }

        /// <summary>
        /// Every setting is assigned before base.CreateChildControls so the base control builds its
        /// UI from these values rather than from its defaults.
        /// </summary>
        protected override void CreateChildControls()
        {
            TargetPageViewingProperties.ScrollBar = true;
            TargetPageViewingProperties.MenuBar = true;
            TargetPageViewingProperties.Status = true;
            TargetPageViewingProperties.Toolbar = true;
            TargetPageViewingProperties.Location = true;
            BypassUI = true;
            WebClientType = "html";
            SecurityLogClientType = LoginClientType.FormPro;
            EnableSessionSharing = false;
            StoreLoginPageUrl = false;
            ProcessingModule = true;

            base.CreateChildControls();
        }

        protected override void OpenTargetModule(LoginResponse loginResponse)
        {
            // The session id stored under SessionIdIdentifier is passed on, so the handler runs
            // within the logged-in session.
            Meldanix.Applications.Web.Handlers.FormProc formProc = new Meldanix.Applications.Web.Handlers.FormProc();
            formProc.SessionId = Convert.ToString(HttpContext.Current.Session[SessionIdIdentifier]);
            formProc.FromLoginFormProc = true;
            formProc.ProcessRequest(HttpContext.Current);
        }

        public override Boolean IsBrowserSupported()
        {
            return true;
        }
        protected override void DisplayIncompatibleBrowserMessage()
        {
        }
    }
}
