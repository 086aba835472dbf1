/*
 * Panel base for controls that can sit on any page. During init it checks, once per control,
 * whether its page derives from MeldanixBasePage and from WebClientBase, and registers through
 * ClientScript only the scripts that such a page would not already supply. It also offers the
 * session-backed token, a dark-mode icon suffix, and a helper that adds a stylesheet link to the
 * page head or to the control itself. The dialog manager style link is built once in the static
 * constructor, with an OEM stylesheet file preferred over the embedded resource.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Meldanix.Applications.Web
{
    public class MeldanixWebControl : Panel
    {
        #region Private Properties

        /// <summary>
        /// Filled together with isWebClientBase by SetBasePageProperties and then cached for the
        /// control's lifetime.
        /// </summary>
        private bool? isMeldanixBasePage;
        /// <summary>
        /// Throws when the page is not derived from MeldanixBasePage. Check IsMeldanixBasePage before
        /// using it.
        /// </summary>
        protected MeldanixBasePage MeldanixPage
        {
            get
            {
                if (IsMeldanixBasePage)
                {
                    return (MeldanixBasePage)this.Page;
                }
                else
                {
                    throw new Exception("This Page does not inherit from MeldanixBasePage!");
                }
            }
        }

        /// <summary>
        /// Subclass test only, so a page whose type is exactly MeldanixBasePage counts as false.
        /// </summary>
        protected bool IsMeldanixBasePage
        {
            get
            {
                if (isMeldanixBasePage == null)
                {
                    SetBasePageProperties();
                }

                return (bool)isMeldanixBasePage;
            }
        }

        private bool? isWebClientBase;
        protected bool IsWebClientBase
        {
            get
            {
                if (isWebClientBase == null)
                {
                    SetBasePageProperties();
                }

                return (bool)isWebClientBase;
            }
        }

        protected static MeldanixWebUtility.SoaAccessor Soa { get { return MeldanixWebUtility.SoaAccessor.Instance; } }

        protected static MeldanixWebUtility.JSON Json { get { return MeldanixWebUtility.JSON.Instance; } }

        protected static MeldanixWebUtility.LocalizeStrings Localization { get { return MeldanixWebUtility.LocalizeStrings.Instance; } }

        /// <summary>
        /// Same lazy read from the session key "_OBToken" as on the base page; an empty result is
        /// not cached.
        /// </summary>
        protected string OBToken
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_obToken))
                {
                    if(HttpContext.Current != null && HttpContext.Current.Session != null)
                    {
                        const string urlTokenName = "_OBToken";
                        var session = HttpContext.Current.Session;

                        if (session[urlTokenName] != null)
                        {
                            _obToken = session[urlTokenName].ToString();
                        }
                    }
                }

                return _obToken;
            }
        }

        protected string OBTokenUrlEncoded
        {
            get
            {
                if (StringUtils.IsNullOrEmpty(_obTokenUrlEncoded))
                    _obTokenUrlEncoded = HttpUtility.UrlEncode(OBToken);

                return _obTokenUrlEncoded;
            }
        }

        protected static string Localize(string StringToLocalize, EscapeType escapeType = EscapeType.HTML, params object[] formatValues)
        {
            return Localization.Localize(StringToLocalize, escapeType, formatValues);
        }

        /// <summary>
        /// Passes an explicit culture; this is the overload to use when the text must not follow
        /// the request's current culture.
        /// </summary>
        protected static string Localize(string StringToLocalize, System.Globalization.CultureInfo cultureInfo, EscapeType escapeType, params object[] formatValues)
        {
            return Localization.Localize(StringToLocalize, cultureInfo, escapeType, formatValues);
        }

        private string _obToken = string.Empty;
        private string _obTokenUrlEncoded = String.Empty;

        #endregion
        #region Constructor
        /// <summary>
        /// Holds complete link markup rather than a URL; AddDialogManager adds it to the control
        /// tree as literal text.
        /// </summary>
        protected static string _dialogManagerStyleLink = string.Empty;
        static MeldanixWebControl()
        {
            string dialogManagerLinkUrl = MeldanixBasePage.tryGetOEMCssFile("DialogManager_17.css");

            // link to the dm with the thought that the calling page/control will register it with a css link if it is not set to "" in the top
            if (StringUtils.IsNullOrEmpty(dialogManagerLinkUrl)) 
            {
                // The fallback URL is built against this control's type, using a throwaway Page to
                // reach ClientScript.
                dialogManagerLinkUrl = new Page().ClientScript.GetWebResourceUrl(typeof(MeldanixWebControl), "Meldanix.Applications.Web.Controls.DialogManager.DialogManager_17.css");
            }

            // The URL is inserted into a single-quoted href as given.
            _dialogManagerStyleLink = string.Format("<link rel='stylesheet' href='{0}' />", dialogManagerLinkUrl);
        }

        #endregion

        #region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        /// <summary>
        /// An MeldanixBasePage already adds the common scripts, so only the web client scripts are
        /// registered, and only when the page is not a WebClientBase. Other pages get everything.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            if (IsMeldanixBasePage)
            {
                //page is derived from MeldanixBasePage and it will load all of the required scripts and components.
                if(!IsWebClientBase)
                {
                    RegisterWebClientCommonScripts();
                }
            }
            else
            {
                RegisterMeldanixCommonScrips();
                RegisterWebClientCommonScripts();
            }
        }

        private string _iconLocationPathSuffix;
        
        /// <summary>
        /// ".Darkmode" when the page is a WebClientBase using dark mode, and empty otherwise. The
        /// value is cached only once a session exists; before that, empty is returned and the check
        /// is repeated.
        /// </summary>
        protected string IconLocationPathSuffix
        {
            get
            {
                if(_iconLocationPathSuffix == null)
                {
                    if (null != HttpContext.Current && HttpContext.Current.Session != null)
                    {
                        _iconLocationPathSuffix = UseDarkMode ? ".Darkmode" : string.Empty;
                    }
                }

                return (_iconLocationPathSuffix == null) ? string.Empty : _iconLocationPathSuffix;
            }
        }

        protected bool UseDarkMode
        {
            get
            {
                return this.Page is WebClientBase && (this.Page as WebClientBase).UseDarkMode;
            }
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// The resource URL comes from the given type's assembly. The link is written between two
        /// newlines, into the page header when it exists and accepts controls, and otherwise inside
        /// this panel.
        /// </summary>
        public void AddStyleSheet(string resourceName, Type type, string id)
        {
            string cssPath = Page.ClientScript.GetWebResourceUrl(type, resourceName);

            var includeControl = new LiteralControl(string.Format("{2}<link id=\"{1}\" rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />{2}", cssPath,
                id, Environment.NewLine));

            // Special case: don't add to head until after anything MeldanixBasePage has added, so we take OEMOverrides
            if (Page.Header != null && !Page.Header.Controls.IsReadOnly)
            {
                Page.Header.Controls.Add(includeControl);
            }
            else
            {
                Controls.Add(includeControl);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Mirrors what MeldanixBasePage queues through AddScripts and AddUIScripts, but goes
        /// through ClientScript for pages without the embedded resource manager.
        /// </summary>
        private void RegisterMeldanixCommonScrips()
        {
            Page.ClientScript.RegisterClientScriptResource(typeof(MeldanixBasePage), "Meldanix.Applications.Web.Resources.ParseInt64.js");
            Page.ClientScript.RegisterClientScriptResource(typeof(MeldanixBasePage), "Meldanix.Applications.Web.Resources.Diagnostics.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBCommon.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.Keyboard.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.PromisesPolyfill.js");
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBStorage.js");
            AddDataAccess();
            AddDialogManager();
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.OBNotification.js");
        }

        /// <summary>
        /// Virtual, so subclasses can add their own web client scripts. The base version registers
        /// only the unload manager scripts.
        /// </summary>
        protected virtual void RegisterWebClientCommonScripts()
        {
            WindowsManager.UnloadManagerHelper.RegisterScripts(Page);
        }

        private void AddDataAccess()
        {
            // The type and "DataAccess" key make this block register once per page. Passing false
            // means Emit's text is written without being wrapped in script tags.
            Page.ClientScript.RegisterClientScriptBlock(typeof(DataAccess.DataAccess), "DataAccess", DataAccess.DataAccess.Instance.Emit(), false);
        }

        private void AddDialogManager()
        {
            // The style link is added as a child of each control that calls this, so it is not
            // deduplicated the way ClientScript registrations are.
            Controls.Add(new LiteralControl(_dialogManagerStyleLink));
            EmbeddedScripts.RegisterClientScriptResource(Page, "Meldanix.Web.Resources.Scripts.DialogManager.js");
        }

        /// <summary>
        /// Computes both flags at once from the page's runtime type, so the control must belong to
        /// a page before either property is read.
        /// </summary>
        private void SetBasePageProperties()
        {
            isMeldanixBasePage = this.Page.GetType().IsSubclassOf(typeof(MeldanixBasePage));
            isWebClientBase = this.Page.GetType().IsSubclassOf(typeof(WebClientBase));
        }

        #endregion
    }
}
