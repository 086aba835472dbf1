/*
 * Supported browser versions are read once per app domain, from appSettings or from built-in
 * defaults, into static fields shared by every instance. IsBrowserSupported finds the first
 * browser test that matches the request and hands that browser's list to the inherited version
 * check. DisplayIncompatibleBrowserMessage reads the same lists to show the versions allowed.
 * SecurityLogClientType reports ActiveX or Html from IsActiveX each time it is read.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Applications.Web;
using Meldanix.Common.Core;

using Meldanix.Controls.Web.Login;


namespace Meldanix.Controls.Web.Login
{
    /// <summary>
    /// Login control for the HTML web client with browser version checks that settings can
    /// override.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:WebClientLoginCtrl runat=server></{0}:WebClientLoginCtrl>")]
    public class WebClientLoginCtrl : LoginCtrl
    {
        #region Supported Browsers Version
        /// <summary>
        /// These lists are filled by the static constructor before any instance exists. They are
        /// never changed afterwards, so a config change needs a new app domain to take effect.
        /// </summary>
        private static ArrayList firefoxSupportedVersions = null;
        private static ArrayList internetExplorerSupportedVersions = null;
        private static ArrayList edgeSupportedVersions = null;
        private static ArrayList safariSupportedVersions = null;
        private static ArrayList chromeSupportedVersions = null;
        /// <summary>
        /// Each of these stays null when its appSettings key is set. There is no such field for
        /// Internet Explorer.
        /// </summary>
        private static BrowserVersion _minVersionEdge;
        private static BrowserVersion _minVersionChrome;
        private static BrowserVersion _minVersionFirefox;
        private static BrowserVersion _minVersionSafari;
        /// <summary>
        /// A setting in config replaces the built-in version list. The minimum version objects are
        /// only set with the built-in lists, so with a configured list the matching Min property
        /// stays null.
        /// </summary>
        static WebClientLoginCtrl()
        {
            // An empty value counts as unset, so a key written with an empty string still gives
            // the built-in defaults.
            if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedInternetExplorerVersions"]))
            {
                internetExplorerSupportedVersions = ConvertWebConfigStringArrayToArrayList("__SupportedInternetExplorerVersions");
            }
            else
            {
                // The default Internet Explorer list holds only "11". The message shows it without
                // a "+", unlike the other browsers.
                internetExplorerSupportedVersions = new ArrayList();
                internetExplorerSupportedVersions.Add("11");
            }

            if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedEdgeVersions"]))
            {
                edgeSupportedVersions = ConvertWebConfigStringArrayToArrayList("__SupportedEdgeVersions");
            }
            else
            {
                edgeSupportedVersions = new ArrayList();
                edgeSupportedVersions.Add("101");
                // For example, with no "__SupportedEdgeVersions" key the list is {"101"} and
                // MinEdgeVersion returns 101.0.0.
                _minVersionEdge = new BrowserVersion(101, 0, 0);
            }

            if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedFirefoxVersions"]))
            {
                firefoxSupportedVersions = ConvertWebConfigStringArrayToArrayList("__SupportedFirefoxVersions");
            }
            else
            {
                firefoxSupportedVersions = new ArrayList();
                // Order matters here: index 0 is shown as the current minimum and index 1 as the
                // ESR line in the message.
                firefoxSupportedVersions.Add("100");
                // The second Firefox entry is shown as the ESR version in the message.
                firefoxSupportedVersions.Add("91");
                _minVersionFirefox = new BrowserVersion(100, 0, 0);
            }

            if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedSafariVersions"]))
            {
                safariSupportedVersions = ConvertWebConfigStringArrayToArrayList("__SupportedSafariVersions");
            }
            else
            {
                safariSupportedVersions = new ArrayList();
                // Unlike the other defaults, this one is a three-part string. The message passes
                // it through DisplayXForMinorVersion rather than printing it as it stands.
                safariSupportedVersions.Add("15.0.0");
                _minVersionSafari = new BrowserVersion(15, 0, 0);
            }

            if (!string.IsNullOrEmpty(WebConfigurationManager.AppSettings["__SupportedChromeVersions"]))
            {
                chromeSupportedVersions = ConvertWebConfigStringArrayToArrayList("__SupportedChromeVersions");
            }
            else
            {
                chromeSupportedVersions = new ArrayList();
                chromeSupportedVersions.Add("101");
                _minVersionChrome = new BrowserVersion(101, 0, 0);
            }
        }
        #endregion

        /// <summary>
        /// Each property returns the static value, which is null whenever the matching setting was
        /// configured.
        /// </summary>
        protected override BrowserVersion MinEdgeVersion => _minVersionEdge;
        protected override BrowserVersion MinChromeVersion => _minVersionChrome;
        protected override BrowserVersion MinFirefoxVersion => _minVersionFirefox;
        protected override BrowserVersion MinSafariVersion => _minVersionSafari;

        protected override void Render(HtmlTextWriter output)
        {
            // The child controls are built before rendering, so they exist even if nothing earlier
            // in the page lifecycle created them.
            this.EnsureChildControls();
            base.Render(output);
        }

        protected override LoginClientType SecurityLogClientType
        {
            get
            {
                // Html is the fallback, and ActiveX replaces it only while IsActiveX is true.
                LoginClientType type = LoginClientType.Html;
                if (IsActiveX)
                {
                    type = LoginClientType.ActiveX;
                }

                return type;
            }
        }

        public WebClientLoginCtrl()
        {
            // Only the client type is set here; every other login setting keeps its base default.
            WebClientType = "html";
        }

        public override Boolean IsBrowserSupported()
        {
            // The result starts false, so a browser that matches none of the tests is rejected, as
            // is one whose version check fails.
            bool isBrowserSupported = false;

            // Inside a processing module every browser is accepted.
            if (ProcessingModule)
            {
                isBrowserSupported = true;
            }
            else
            {
                // iOS checks must come before the desktop ones, since those user agents would
                // likely match the generic tests too.
                if (IsBrowserEdgiOS)
                {
                    // The first matching branch alone decides. For example, a request flagged both
                    // as Edge and as Chrome is judged only against the Edge list, because Edge is
                    // tested first.
                    if (edgeSupportedVersions != null && IsEdgeVersionOniOSSupported(edgeSupportedVersions))
                    {
                        isBrowserSupported = true;
                    }
                } 
                else if (IsBrowserEdge)
                {
                    if (edgeSupportedVersions != null && IsEdgeVersionSupported(edgeSupportedVersions))
                    {
                        isBrowserSupported = true;
                    }
                }
                else if (IsBrowserCriOS)
                {
                    // The Chrome, Firefox, Safari and Internet Explorer lists are passed on
                    // without a null check, unlike the Edge list.
                    if (IsChromeVersionOniOSSupported(chromeSupportedVersions))
                    {
                        isBrowserSupported = true;
                    }
                }
                else if (IsBrowserChrome)
                {
                    if (IsChromeVersionSupported(chromeSupportedVersions))
                    {
                        isBrowserSupported = true;
                    }
                }
                else if (IsBrowserFirefox)
                {
                    if (IsFirefoxVersionSupported(firefoxSupportedVersions))
                    {
                        isBrowserSupported = true;
                    }
                }
                else if (IsBrowserSafari)
                {
                    if (IsSafariVersionSupported(safariSupportedVersions))
                    {
                        isBrowserSupported = true;
                    }
                }
                else if (IsBrowserIE)
                {
                    if (IsInternetExplorerVersionSupported(internetExplorerSupportedVersions))
                    {
                        isBrowserSupported = true;
                    }
                }
            }

            return isBrowserSupported;
        }

        protected override void DisplayIncompatibleBrowserMessage()
        {
            // The message lists browsers in a fixed order: Internet Explorer, Chrome, Edge,
            // Firefox, Firefox ESR, then Safari.
            BulletedList supportedBrowsersList = new BulletedList();

            // Each first list entry is shown as the lowest version, so a configured list must put
            // that version first; an empty configured list throws here.
            ListItem item = new ListItem(string.Format("Internet Explorer {0}", internetExplorerSupportedVersions[0]));
            supportedBrowsersList.Items.Add(item);

            item = new ListItem(string.Format("Chrome {0}+", chromeSupportedVersions[0]));
            supportedBrowsersList.Items.Add(item);

            // The Edge line is left out when its list is empty.
            if (edgeSupportedVersions != null && edgeSupportedVersions.Count > 0)
            {
                item = new ListItem(string.Format("Edge {0}+", edgeSupportedVersions[0]));
                supportedBrowsersList.Items.Add(item);
            }

            item = new ListItem(string.Format("Firefox {0}+", firefoxSupportedVersions[0]));
            supportedBrowsersList.Items.Add(item);

            // The ESR line appears only when the Firefox list has a second entry. With the
            // defaults this gives "Firefox 100+" followed by "Firefox ESR 91".
            if (firefoxSupportedVersions.Count > 1)
            {
                item = new ListItem(string.Format("Firefox ESR {0}", firefoxSupportedVersions[1]));
                supportedBrowsersList.Items.Add(item);
            }

            item = new ListItem("Safari " + DisplayXForMinorVersion(safariSupportedVersions[0]) + "+");
            supportedBrowsersList.Items.Add(item);

            string errorMessage = MeldanixWebControl.Localize("STR_RC_WEBBROWSERNOTSUPPORTED_WITHBULLETLIST");
            // The localized text and the bulleted list are passed to DisplayErrorMessage together.
            DisplayErrorMessage(errorMessage, "visible", true, supportedBrowsersList);
        }
        /// <summary>
        /// Returns full support and limited support as two flags at once.
        /// </summary>
        public void BrowserSupportMode(out bool browserSupport, out bool browserLimitedSupport)
        {
            // IsBrowserSupported is called again on each use, so ProcessingModule and the request
            // are read fresh.
            browserSupport = IsBrowserSupported();
            // Limited support is taken straight from EnableLimitedBrowserSupport and does not
            // depend on the first flag, so both flags may be true at once.
            browserLimitedSupport = EnableLimitedBrowserSupport;
        }
    }
}
