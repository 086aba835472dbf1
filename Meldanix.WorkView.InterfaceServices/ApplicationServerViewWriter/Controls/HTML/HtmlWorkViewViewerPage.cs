/*
 * Builds the HTML pages that show or print a WorkView object. The viewer page's PreRender needs
 * Settings and fills the page from them: a toolbar and breadcrumb container for non-templated
 * screens, a viewer marker, meta tags, a title and the screen control. If any step fails, the page
 * is rebuilt as an error page instead. The print page pairs with a print header that inlines a
 * print stylesheet and a component script, and for filters it adds the cached query results under
 * a heading. Each RenderTo writes the page through an HtmlTextWriter into a string and hands it
 * back through a ref argument.
 */
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using Meldanix.WebComponents;
using Meldanix.Workflow;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Print;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;
using System;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using Meldanix.WorkView.InterfaceServices.Services;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML {
    /// <summary>
    /// Builds the HTML page for viewing an object within WorkView.
    /// The contentis added from the settings.
    /// </summary>
    internal class HtmlWorkViewViewerPage : HTMLPage, IWorkViewScreen
    {
        /// <summary>
        /// One settings instance is shared with the toolbar and the screen control, and PreRender
        /// assigns Views and DefaultViewID on it, so those children see the same changes.
        /// </summary>
        private IWorkViewScreenSettings _settings;

        /// <summary>
        /// Settings stays null until assigned, and PreRender rejects a null value before doing
        /// anything else.
        /// </summary>
        public HtmlWorkViewViewerPage()
            : base(new HtmlWorkViewViewerHeader())
        {
            // The page language is fixed to the current thread culture when the page is
            // constructed.
            this.Language = System.Globalization.CultureInfo.CurrentCulture;
        }

        public HtmlWorkViewViewerPage(IWorkViewScreenSettings settings)
            : this()
        {
            Settings = settings;
        }

        /// <summary>
        /// Gets or sets the WorkView screen's settings
        /// </summary>
        public IWorkViewScreenSettings Settings
        {
            // The getter is protected, so outside callers can assign settings but cannot read them
            // back.
            protected get
            {
                return _settings;
            }

            set
            {
                // Assigning the instance already held changes nothing.
                if (_settings != value)
                {
                    // store and initialize the properties
                    _settings = value;
                }
            }
        }

        /// <summary>
        /// Set at the end of PreRender on both the success path and the error path, so true means
        /// the page was built, not that it built without error.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Renders the HTML control
        /// </summary>
        public void RenderTo(ref object renderedcontrol)
        {
            // The start time feeds the elapsed milliseconds in the second log entry; both log
            // calls run only when the settings are HtmlScreenControlSettings.
            DateTime startDate = DateTime.Now;
            (Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(1L, () => $"Render Viewer Page for ClassID: {Settings.wvClass.ID}, ObjectID: {Settings.wvObject.ID}");
            using (System.IO.StringWriter stringWriter = new System.IO.StringWriter())
            {
                // The indent string is four spaces when debugging and empty otherwise.
                using (HtmlTextWriter textWriter = new HtmlTextWriter(stringWriter, Settings.Debugging ? "    " : System.String.Empty))
                {
                    //reduce outputted data by ~25% when not debugging, by removing extra white space.
                    if (!Settings.Debugging)
                    {
                        // With an empty NewLine and zero indent, the markup is written as a single
                        // unbroken line.
                        textWriter.NewLine = System.String.Empty;
                        textWriter.Indent = 0;
                    }

                    Render(textWriter);
                    // The caller's object is replaced with the rendered markup string.
                    renderedcontrol = stringWriter.ToString();
                }
            }
            (Settings as HtmlScreenControlSettings)?.LoggingHelper.WriteToLog(1L, () => $"Render Viewer Page for ClassID: {Settings.wvClass.ID}, ObjectID: {Settings.wvObject.ID} in {(DateTime.Now - startDate).TotalMilliseconds}ms.");
        }

        /// <summary>
        /// Called before the control is rendered
        /// </summary>
        public override void PreRender()
        {
            // This check sits outside the try block, so missing settings throw to the caller
            // instead of producing the error page.
            Meldanix.Common.Guard.VerifyArgumentNotNull(Settings, nameof(Settings));

            try
            {
                // A validation failure falls through to the catch block and becomes the error
                // page.
                SettingsValidator.ValidateSettings(Settings);

                // Web client, web control, mobile, UnityControl and external viewers are tagged
                // "web" on the body; any other viewer type is tagged "unity". For example, a
                // Mobile viewer on a screen without a template gets the toolbar plus viewer=web.
                if (((Settings.ViewerType == ViewerType.WebClient) ||
                    (Settings.ViewerType == ViewerType.WebControl) ||
                    (Settings.ViewerType == ViewerType.Mobile) ||
                    (Settings.ViewerType == ViewerType.UnityControl)) ||
                    (Settings.External == true))
                {
                    //render HTML Controlller
                    if (!Settings.Screen.HasTemplate)
                    {
                        // The toolbar is built only for screens without a template.
                        this.Body.Children.Add(new Screen.HtmlViewerToolbar(_settings));
                    }
                    this.Body.Data.Add("viewer", "web");
                }
                else
                {
                    this.Body.Data.Add("viewer", "unity");
                }

                //Verify view is authorized. If not, use the default view
                if (_settings.Views == null && !this._settings.Screen.HasTemplate)
                {
                    // Views are loaded only when none were supplied and the screen has no
                    // template.
                    var manager = ServiceProvider.GetRequiredService<IComponentManager>();
                    _settings.Views = manager.GetViewsForScreen(_settings.Session, _settings.Screen.ID);
                    //Verify view is authorized. If not, use the default view
                    bool didFindDefaultView = false;
                    // The default view counts as found if some view has its ID, or if a view is a
                    // Responsive2 redirection from it. For example, with DefaultViewID 12, a view
                    // with ID 30, IsRedirection true and RedirectedFromId 12 keeps the default.
                    foreach (var view in _settings.Views)
                    {
                        if (view.ID == _settings.DefaultViewID)
                        {
                            didFindDefaultView = true;
                            break;
                        }
                        else if (view.IsRedirection && view.RedirectedFromId== _settings.DefaultViewID && view.EditorVersion==EditorVersion.Responsive2)
                        {
                            didFindDefaultView = true;
                            break;
                        }
                    }

                    if (!didFindDefaultView)
                    {
                        // A default view that is not among the loaded views is cleared.
                        _settings.DefaultViewID = null;
                    }
                }

                if (!_settings.Screen.HasTemplate)
                {
                    //make sure we have views 
                    if ((_settings.Views == null) || (_settings.Views.Count == 0))
                    {
                        // Templated screens skip this check, so they can render with no views.
                        throw new NoViewsConfiguredForScreen(Strings.GetString("STR_RC_NO_VIEWS_CONFIGURE_FOR_SCREEN", _settings.wvClass.DisplayNameLocalized));
                    }
                }

                (this.Header as HtmlWorkViewViewerHeader).Settings = Settings;

                //Add out WorkView WebTitle MetaTag
                Header.Metatags.Add(new HTMLMeta()
                {
                    Name = HTMLEnumerations.MetaNames.Custom,
                    NameCustom = "WorkView",
                    Content = $"{Settings.wvClass.ID}:{Settings.wvObject.ID}"
                });

                //Add out ObjectName MetaTag
                Header.Metatags.Add(new HTMLMeta()
                {
                    Name = HTMLEnumerations.MetaNames.Custom,
                    NameCustom = "ObjectName",
                    Content = ObjectTitleService.GetObjectTitle(Settings.wvObject, Settings.Screen)
                });

                // The body suppresses the browser context menu and scrolling.
                this.Body.Attributes.Add("oncontextmenu", "return false;");
                this.Body.Attributes.Add("scroll", "no");
                // A tabindex of -1 lets script focus the body while keeping it out of the tab
                // order.
                this.Body.TabIndex = -1;

                //render out the breadcrumb container;
                if (!Settings.Screen.HasTemplate)
                {
                    // The breadcrumb container is only added for screens without a template, like
                    // the toolbar.
                    var breadCrumbContainer = new HTMLElement("div");
                    breadCrumbContainer.ID = "WVBreadcrumbContainer";
                    this.Body.Children.Add(breadCrumbContainer);
                }

                //Render the screen
                this.Body.Children.Add(new Screen.HtmlScreen() { Settings = _settings});

                // The object title is HTML-encoded before it becomes the page title.
                Header.Title = new HTMLTitle() { InnerText = HttpUtility.HtmlEncode(ObjectTitleService.GetObjectTitle(Settings.wvObject, Settings.Screen)) };

                // The base PreRender runs only after the header entries and body children have
                // been added, and the error path never calls it.
                base.PreRender();
                IsInitialized = true;
            }
            catch (System.Exception E)
            {
                // The exception is logged at Error level. Only header scripts and body children
                // are then cleared, so meta tags, body data and attributes added before the
                // failure stay on the page.
                ErrorViewerWriter.Write(E, null, Microsoft.Extensions.Logging.LogLevel.Error);
                (this.Header as HtmlWorkViewViewerHeader).Settings = Settings;
                // The error page uses a fixed English title instead of the object title.
                Header.Title = new HTMLTitle() { InnerText = "Error Displaying object" };
                this.Header.Scripts.Clear();
                this.Body.Children.Clear();
                this.Body.Class.Add("dranerel_wv_body_error");
                this.Body.Children.Add(new HtmlViewerError(E));
                IsInitialized = true;
            }
        }
    }

    /// <summary>
    /// Builds the HTML page for printing an object within WorkView.
    /// </summary>
    internal class HtmlWorkViewViewerPrintHeader : HTMLHead
    {
        /// <summary>
        /// Both fields are set only by the constructors; the session-only constructor leaves
        /// objectType at its default value.
        /// </summary>
        private Meldanix.Core.Session session;
        private ObjectType objectType;

        public HtmlWorkViewViewerPrintHeader(Meldanix.Core.Session session, ObjectType objectType)
        {
            this.session = session;
            this.objectType = objectType;
        }

        public HtmlWorkViewViewerPrintHeader(Meldanix.Core.Session session)
        {
            this.session = session;
        }

        /// <summary>
        /// Called before the control is rendered
        /// </summary>
        public override void PreRender()
        {
            // Read the css file in as an HTMLStyle and add it to the list of styles
            using (Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Resources.Themes.print.css"))
            {
                // The print stylesheet is an embedded resource of this assembly. Tabs and CRLF
                // pairs are removed so the CSS is inlined compactly.
                using (StreamReader sr = new StreamReader(stream))
                {
                    Styles.Add(new HTMLStyle() { InnerHTML = sr.ReadToEnd().Replace("\t", "").Replace("\r\n", "") });
                }
            }

            // The script comes from the assembly that defines ComponentStreamLoader, not from this
            // one.
            using (Stream stream = System.Reflection.Assembly.GetAssembly(typeof(ComponentStreamLoader)).GetManifestResourceStream("Meldanix.WebComponents.WorkView.Designer.component-card.js"))
            {
                using (StreamReader sr = new StreamReader(stream))
                {
                    // We need to load the component card because the PReview Only component needs it to render.
                    Scripts.Add(new HTMLScript() { InnerHTML = sr.ReadToEnd() });
                }
            }

            // The base PreRender runs after the style and script have been added.
            base.PreRender();
        }
    }

    /// <summary>
    /// Builds the HTML page for printing an object within WorkView.
    /// </summary>
    internal class HtmlWorkViewViewerPrintPage : HTMLPage
    {
        /// <summary>
        /// Build the HTML Page to print
        /// </summary>
        /// <param name="session"></param>
        /// <param name="objectType"></param>
        /// <param name="objectID"></param>
        public HtmlWorkViewViewerPrintPage(Meldanix.Core.Session session, ObjectType objectType, long objectID)
            : base(new HtmlWorkViewViewerPrintHeader(session, objectType))
        {
            // The header receives the same session and object type through the base constructor
            // call.
            Language = System.Globalization.CultureInfo.CurrentCulture;
            Session = session;
            ObjectType = objectType;
            ObjectID = objectID;
        }

        /// <summary>
        /// The cache key and title are only read by the Filter case of PreRender.
        /// </summary>
        public HtmlWorkViewViewerPrintPage(Meldanix.Core.Session session, ObjectType objectType, long objectID, string cacheKey, string title)
            : this(session, objectType, objectID)
        {
            CacheKey = cacheKey;
            Title = title;
        }

        /// <summary>
        /// ViewItemId is set only by this overload; pages built by the other constructors leave it
        /// at 0.
        /// </summary>
        public HtmlWorkViewViewerPrintPage(Meldanix.Core.Session session, ObjectType objectType, long objectID, long viewItemId, string cacheKey, string title)
            : this(session, objectType, objectID, cacheKey, title)
        {
            ViewItemId = viewItemId;
        }

        public Meldanix.Core.Session Session { get; private set; }
        public ObjectType ObjectType { get; private set; }
        public long ObjectID { get; private set; }
        public string CacheKey { get; private set; }
        public string Title { get; private set; }
        public long ViewItemId { get; private set; }

        /// <summary>
        /// Renders the HTML control
        /// </summary>
        public void RenderTo(ref object renderedcontrol)
        {
            // Massive hack because of this HTML Library :(
            using (StringWriter stringWriter = new System.IO.StringWriter())
            {
                // No indentation is used, but unlike the viewer page, NewLine is left at its
                // default, so line breaks remain.
                using (HtmlTextWriter textWriter = new HtmlTextWriter(stringWriter, String.Empty))
                {
                    Render(textWriter);
                    renderedcontrol = stringWriter.ToString();
                }
            }
        }

        /// <summary>
        /// Called before the control is rendered
        /// </summary>
        public override void PreRender()
        {
            // Only Filter adds body content; the ViewItem case fetches the object using ViewItemId
            // and the full-object flags but adds nothing, and any other type leaves the body
            // empty.
            switch (ObjectType)
            {
                case ObjectType.Filter:
                    ServiceProvider.GetRequiredService<IFilterProvider>().FromID(this.Session, ObjectID, false);
                    IQueryResults queryResults;
                    FilterQueryResultsCache cacheObj;

                    // Results are looked up by CacheKey. If nothing is cached, a new cache object
                    // with the same key is created and its results are used.
                    cacheObj = FilterQueryResultsCache.retrieveFromCache(this.Session, CacheKey);

                    // If cacheObj is null lets create a new cache item
                    if (cacheObj == null)
                    {
                        cacheObj = new FilterQueryResultsCache(this.Session, CacheKey);
                    }
                    queryResults = cacheObj.results;

                    Header.Title = new HTMLTitle() { InnerText = Title };
                    // The heading's text goes in through InnerHTML, so it is HTML-encoded here.
                    this.Body.Children.Add(new HTMLElement("h2") { InnerHTML = HttpUtility.HtmlEncode(Title) });
                    // The print control renders the query results beneath the heading.
                    this.Body.Children.Add(new FilterResultsPrintControl(this.Session, queryResults));
                    break;
                case ObjectType.ViewItem:
                    ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(this.Session, ViewItemId, GetObjectFlags.Full);
                    break;
                default:
                    break;
            }
            // The base PreRender runs for every object type, including those that added no
            // content.
            base.PreRender();
        }
    }
}
