/*
 * Registers the common client scripts during PreRender when the page's type does not derive from
 * MeldanixBasePage, since such pages do not add them. It also exposes a dark-mode flag read from
 * WebClientBase pages and forwards to the shared accessor and localization instances.
 */
using System;
using System.Web.UI;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Plain control counterpart of MeldanixCompositeControl with the same script fallback.
    /// </summary>
    public class MeldanixControl : Control
    {
        #region Private Properties

        /// <summary>
        /// Null until first read, then the type check runs once and is kept for the control's
        /// lifetime.
        /// </summary>
        private bool? isMeldanixBasePage;
        protected bool IsMeldanixBasePage 
        { 
            get 
            {
                // Exact MeldanixBasePage instances are not subclasses, so they count as false.
                if (isMeldanixBasePage == null)
                    isMeldanixBasePage = this.Page.GetType().IsSubclassOf(typeof(MeldanixBasePage));

                return (bool)isMeldanixBasePage;
            }
        }

        protected bool UseDarkMode
        {
            get
            {
                // False for any page that is not a WebClientBase, whatever that page would report.
                return this.Page is WebClientBase && (this.Page as WebClientBase).UseDarkMode;
            }
        }

        protected static MeldanixWebUtility.SoaAccessor Soa { get { return MeldanixWebUtility.SoaAccessor.Instance; } }

		protected static MeldanixWebUtility.JSON Json { get { return MeldanixWebUtility.JSON.Instance; } }
        
        protected static MeldanixWebUtility.LocalizeStrings Localization { get { return MeldanixWebUtility.LocalizeStrings.Instance; } }

        /// <summary>
        /// Escaping defaults to HTML. The format values are passed on unchanged.
        /// </summary>
        protected static string Localize(string StringToLocalize, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
        {
            return Localization.Localize(StringToLocalize, escapeType, formatValues);
        }
        #endregion

        #region Overrides

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            if (!IsMeldanixBasePage)
            {

                registerMeldanixCommonScrips();
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// These are registered in PreRender, after the page has had its chance to add the scripts.
        /// </summary>
        private void registerMeldanixCommonScrips()
        {
            // ClientScriptManager keys these two registrations by type and resource name, so
            // several such controls on one page emit each script once.
            Page.ClientScript.RegisterClientScriptResource(typeof(MeldanixBasePage), "Meldanix.Applications.Web.Resources.ParseInt64.js");
            Page.ClientScript.RegisterClientScriptResource(typeof(MeldanixBasePage), "Meldanix.Applications.Web.Resources.Diagnostics.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBCommon.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.Keyboard.js");
        }
        #endregion
    }
}
