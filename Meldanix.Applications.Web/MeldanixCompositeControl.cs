/*
 * Composite control base that exposes the shared web utility singletons and a Localize shortcut.
 * In pre-render, it registers four common scripts through the page's ClientScript when its page is
 * not a MeldanixBasePage subclass.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// Composite control that registers the common scripts itself when its page does not derive
    /// from MeldanixBasePage, because such a page does not add them.
    /// </summary>
    public class MeldanixCompositeControl : CompositeControl
    {
        #region Private Properties

        private bool? isMeldanixBasePage;
        protected bool IsMeldanixBasePage 
        { 
            get 
            {
                // Subclass test only. A page whose type is exactly MeldanixBasePage counts as
                // false. The result is cached for the control's lifetime.
                if (isMeldanixBasePage == null)
                    isMeldanixBasePage = this.Page.GetType().IsSubclassOf(typeof(MeldanixBasePage));

                return (bool)isMeldanixBasePage;
            }
        }

        protected bool UseDarkMode
        {
            get
            {
                return this.Page is WebClientBase && (this.Page as WebClientBase).UseDarkMode;
            }
        }

        protected static MeldanixWebUtility.SoaAccessor Soa { get { return MeldanixWebUtility.SoaAccessor.Instance; } }
        
        protected static MeldanixWebUtility.JSON Json { get { return MeldanixWebUtility.JSON.Instance; } }

        protected static MeldanixWebUtility.LocalizeStrings Localization { get { return MeldanixWebUtility.LocalizeStrings.Instance; } }

        /// <summary>
        /// HTML escaping is the default; formatValues are passed through for formatting of the
        /// localized text.
        /// </summary>
        protected static string Localize(string StringToLocalize, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
        {
            return Localization.Localize(StringToLocalize, escapeType, formatValues);
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Pre-render runs after the page's init and load, so the check sees the page's final type.
        /// </summary>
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
        /// ClientScriptManager registers each type and resource pair once per page, so several of
        /// these controls on one page do not duplicate the scripts.
        /// </summary>
        private void registerMeldanixCommonScrips()
        {
            Page.ClientScript.RegisterClientScriptResource(typeof(MeldanixBasePage), "Meldanix.Applications.Web.Resources.ParseInt64.js");
            Page.ClientScript.RegisterClientScriptResource(typeof(MeldanixBasePage), "Meldanix.Applications.Web.Resources.Diagnostics.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBCommon.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.Keyboard.js");
        }
        #endregion
    }
}
