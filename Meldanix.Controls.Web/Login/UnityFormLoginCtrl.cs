/*
 * Sets up the shared login control for an embedded-window client whose login and target pages come
 * from the caller. The constructor fixes the client settings, requires one of two license ids, and
 * defers license consumption by default.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Meldanix.Applications.Web;

using Meldanix.Controls.Web;
using Meldanix.Controls.Web.Login;


namespace Meldanix.Controls.Web.Login
{
    public class UnityFormLoginCtrl : LoginCtrl
    {
        public UnityFormLoginCtrl(String loginPage, String targetPage)
        {
            LoginPageName = loginPage;
            TargetPage = targetPage;
            EmbeddedTargetWindow = true;
            WebClientType = "html";
            SecurityLogClientType = Meldanix.Common.Core.LoginClientType.UnityForm;
            StoreLoginPageUrl = false;
            LicensesRequireOneOf = new long[] { 535L, 752L };
            DeferLicenseConsumption();
        }

        /// <summary>
        /// Each of these two methods replaces the whole Property array, so whichever is called last
        /// wins; calling DisableLicenseConsumption after construction drops the deferral entry.
        /// </summary>
        public void DeferLicenseConsumption()
        {
            Property = new string[] { "deferlicense:true" };
        }
        public void DisableLicenseConsumption()
        {
            Property = new string[] { "consumelicense:false" };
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
