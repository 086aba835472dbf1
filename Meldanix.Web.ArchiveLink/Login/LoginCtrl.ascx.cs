/*
 * Configures the shared login control for ArchiveLink. The constructor sets the login page and the
 * Admin/Main.aspx target opened in an embedded window. It turns off the popup-blocker check and
 * session override, and sets the required license list and the "ConsumeLicense:false" property.
 * Every browser counts as supported. After the base child controls are built, nested "infopanel"
 * elements are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using Meldanix.Applications.Web;
using Meldanix.Controls.Web.Login;
using Meldanix.Services;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Web.ArchiveLink.Login
{
		public class LoginCtrlArchiveLink : LoginCtrl
		{
			private const string _loginPageName = "Login.aspx";
			private const string _targetPageName = "Admin/Main.aspx";

			#region Page
			public LoginCtrlArchiveLink()
			{
				LoginPageName = _loginPageName;
				TargetPage = _targetPageName;
				PerformPopupBlockerCheck = false;
				EmbeddedTargetWindow = true;
				IgnoreSessionOverride = true;
				RequiredLicenses = new long[] { 229 };
				Property = new string[] {"ConsumeLicense:false"};
			}

			protected override void CreateChildControls()
			{
				base.CreateChildControls();

				// Remove Unsupported Browser Notification
				foreach (var control in this.Controls.OfType<HtmlGenericControl>())
				{
					// Matches the ID case-insensitively, looking only at direct children of each
					// top-level generic control. Only the first match is removed.
					var infoPanel = control.Controls.OfType<HtmlGenericControl>().FirstOrDefault(ctrl => string.Equals(ctrl.ID, "infopanel", StringComparison.InvariantCultureIgnoreCase));
					if (infoPanel != null)
					{
						// Removing from the child's collection leaves this.Controls, which is
						// being enumerated, unchanged, so the loop can continue.
						control.Controls.Remove(infoPanel);
					}
				}
			}

			public override bool IsBrowserSupported()
			{
				// always return true for the ARL connect screen
				return true;
			}

			protected override void DisplayIncompatibleBrowserMessage()
			{
				// no-op
			}
			#endregion
		}
}
