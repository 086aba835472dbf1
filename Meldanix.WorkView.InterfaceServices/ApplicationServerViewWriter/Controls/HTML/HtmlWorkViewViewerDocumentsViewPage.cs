/*
 * Renders a WorkView object's documents screen as one HTML string. The page is built with the
 * documents header, receives its settings, and PreRender fills in the header settings, a metatag,
 * a body class, a stock folder view item and the window title. If any step in PreRender's try
 * block throws, the error is logged and the page is replaced by an error view. RenderTo then
 * writes the page to a string, with no line breaks or indentation unless debugging.
 */
using System;
using System.Globalization;
using System.Web.UI;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.InterfaceServices.Services;
using Meldanix.WorkView.Solutions;


namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// Self-contained page to be rendered directly to stream. Supports multiple
    /// output types, based on Settings
    /// </summary>
    internal class HtmlWorkViewViewerDocumentsViewPage : HTMLPage, IWorkViewScreen
    {
        /// <summary>
        /// Stays null until Settings is assigned; PreRender and RenderTo both need it set.
        /// </summary>
        private IWorkViewScreenSettings _settings = null;

        public HtmlWorkViewViewerDocumentsViewPage() : base(new HtmlWorkViewViewerDocumentsHeader())
        {
            // The page language comes from the culture current on the constructing thread.
            this.Language = CultureInfo.CurrentCulture;
        }

        public HtmlWorkViewViewerDocumentsViewPage(IWorkViewScreenSettings settings) : this()
        {
            this.Settings = settings;
        }

        public IWorkViewScreenSettings Settings
        {
            // Callers may assign settings but only this class and subclasses can read them.
            protected get
            {
                return _settings;
            }

            set
            {
                // Assigns only when the reference differs, which leaves the same result as a plain
                // assignment.
                if (this._settings != value)
                {
                    this._settings = value;
                }
            }
        }

        /// <summary>
        /// Becomes true after PreRender on both the success and the error path.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// The rendered markup is returned as a string through the ref parameter.
        /// </summary>
        public void RenderTo(ref object renderedcontrol)
        {
            using (System.IO.StringWriter strw = new System.IO.StringWriter())
            {
                using (var write = new System.Web.UI.HtmlTextWriter(strw, this.Settings.Debugging ? "    " : string.Empty))
                {
                    if (!this.Settings.Debugging)
                    {
                        // Empty NewLine and zero indent produce compact markup outside debugging.
                        write.NewLine = String.Empty;
                        write.Indent = 0;
                    }

                    this.Render(write);

                    renderedcontrol = strw.ToString();
                }
            }
        }

        public override void PreRender()
        {
            // Checked before the try block, so missing settings throw to the caller instead of
            // producing the error page.
            Common.Guard.VerifyArgumentNotNull(Settings, nameof(Settings));
            try
            {
                SettingsValidator.ValidateSettings(Settings);

                ((HtmlWorkViewViewerHeader)this.Header).Settings = this.Settings;
                // The content joins class ID and object ID with a colon, for example class 12 and
                // object 345 give "12:345".
                this.Header.Metatags.Add(new HTMLMeta { Name = HTMLEnumerations.MetaNames.Custom, NameCustom = "WorkView", Content = string.Format("{0}:{1}", Settings.wvClass.ID, Settings.wvObject.ID) });
                if (Settings.ViewerType == ViewerType.Standalone || Settings.ViewerType == ViewerType.Solutions
                  || Settings.ViewerType == ViewerType.WebComponentsFullView || Settings.ViewerType == ViewerType.WebComponentsQuickView
                  || Settings.External)
                {
                    // Added as one string holding two class names, "dranerel_wv_documents_screen
                    // web".
                    this.Body.Class.Add(string.Format("{0} {1}", "dranerel_wv_documents_screen", "web"));
                }
                else
                {
                    this.Body.Class.Add(string.Format("{0} {1}", "dranerel_wv_documents_screen", "unity"));
                }

                IV2ViewItemProvider viewItemProvider = Common.Core.ServiceProvider.GetRequiredService<IV2ViewItemProvider>();
                var archFolder = viewItemProvider.StockItemFromID(100L);
                // No folder view item is added when the stock item with ID 100 is not found.
                if (archFolder != null)
                {
                    var folder = new HtmlViewItemFolder(this.Settings, archFolder);
                    this.Body.Children.Add(folder);
                }

                // Base PreRender runs after the folder item is added to the body and before the
                // title is set.
                base.PreRender();

                ((IHtmlHead)this.Header).Title = new HTMLTitle
                {
                    InnerText = Localization.Strings.GetString("STR_UC_WV_DOCUMENTS_WIN_TITLE", new object[] { ObjectTitleService.GetObjectTitle(Settings.wvObject, Settings.Screen) })
                };
                this.IsInitialized = true;
            }
            catch (Exception exc)
            {
                // The title is replaced, header scripts and body children are cleared and an error
                // view is added; body classes added before the failure are kept.
                Logging.ErrorViewerWriter.Write(exc, null, Microsoft.Extensions.Logging.LogLevel.Error);
                this.Header.Title = new HTMLTitle { InnerText = "Error Displaying object" };
                this.Header.Scripts.Clear();
                this.Body.Children.Clear();
                this.Body.Class.Add("dranerel_wv_body_error");
                this.Body.Children.Add(new HtmlViewerError(exc));
                this.IsInitialized = true;
            }
        }
    }
}
