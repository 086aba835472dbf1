/*
 * Builds the HTML head for the WorkView object viewer page. PreRender checks Settings, adds meta
 * tags, then fills the inherited Links, Styles and Scripts collections in a fixed order before
 * calling the base class. It adds theme stylesheets and a gradient style, then third-party
 * libraries and the viewer scripts chosen by debug mode and viewer type, then customer CSS or
 * JavaScript taken from a stored resource or from the first matching file in the data source's
 * resource folder. Last come an inline service provider initializer and, for web or Unity viewer
 * types, a JSON action list pushed into the parent window. Every method reads the shared Settings,
 * which must be assigned before PreRender.
 */
using EmbeddedScripts = Meldanix.Applications.Web.EmbeddedScripts;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
    /// <summary>
    /// This class will hold the HTML Header.
    /// </summary>
    internal class HtmlWorkViewViewerHeader : HTMLHead
    {
        #region MEMBERS

        /// <summary>
        /// Backing store for Settings, shared by every append method. It is also read directly
        /// here, so the null check in PreRender guards both paths.
        /// </summary>
        private IWorkViewScreenSettings _settings;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the settings for HTML
        /// Protected to prevent users from overwriting the base setting
        /// type, they should use the derived class.
        /// </summary>
        public IWorkViewScreenSettings Settings
        {
            // Only this class and derived classes can read the settings back; outside code can
            // only assign them.
            protected get
            {
                return _settings;
            }
            set
            {
                // Assigns only when the new value is a different reference, so setting the same
                // object again changes nothing.
                if (_settings != value)
                {
                    _settings = value;
                }
            }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Keeps a parameterless construction path. A header built this way has no settings, so
        /// Settings must be assigned before PreRender or the guard there throws.
        /// </summary>
        public HtmlWorkViewViewerHeader()
        {
          // Do not remove. Needed for InterfaceServices
        }

        /// <summary>
        /// Appends and renders the style sheets to the html header
        /// </summary>
        protected void appendStyleSheets()
        {
            // This list is passed to processResourceList below, so any HtmlExternalResources
            // values added to it would be resolved into script or link tags before the custom
            // stylesheets.
            var list = new List<HtmlExternalResources>();

            // Builds the client theme stylesheet URL from the service root plus a handler query.
            // Outside debugging the file name gains ".min", so the query ends in
            // file=clienttheme.min.css, and in debugging it ends in file=clienttheme.css. The
            // result must form an absolute URI, or the Uri constructor below throws.
            var clienttheme = new StringBuilder().AppendFormat(
                "{0}{1}{2}{3}",
                _settings.HttpServiceRoot,
                "WorkView/ViewWriter/Styles/HttpServiceHandler.ashx?file=clienttheme",
                (_settings.Debugging ? string.Empty : ".min"),
                ".css");
            // The client theme link is added before the UI theme link, so rules in the later theme
            // sheet win where both set the same property.
            this.Links.Add(new HTMLLink()
            {
                LinkType = HTMLEnumerations.MIMETypes.Text_CSS,
                Rel = HTMLEnumerations.Relationship.STYLESHEET,
                Href = new Uri(clienttheme.ToString())
            });

            // UIFx Theme Css
            var theme = new StringBuilder().AppendFormat(
                "{0}{1}{2}{3}",
                _settings.HttpServiceRoot,
                "WorkView/ViewWriter/Styles/HttpServiceHandler.ashx?file=theme",
                (_settings.Debugging ? string.Empty : ".min"),
                ".css");
            this.Links.Add(new HTMLLink()
            {
                LinkType = HTMLEnumerations.MIMETypes.Text_CSS,
                Rel = HTMLEnumerations.Relationship.STYLESHEET,
                Href = new Uri(theme.ToString())
            });

            // Gets the header definition for the current session and object, and turns it into an
            // inline gradient style block added to Styles.
            IObjectHeaderFooter header = ServiceProvider.GetRequiredService<IObjectHeaderFooterProvider>().GetHeaderForObject(_settings.Session, _settings.wvObject);
            this.Styles.Add(HtmlScreenObjectHeader.GetGradientStyleSheet(header));

            bool debugMode = Settings.Debugging;
            // Custom stylesheets are appended after everything else in Styles, so customer rules
            // come later in the head than the built-in theme and gradient styles.
            processResourceList(list);

            //Output any user resource based stylesheets
            appendUserCustomStyleSheets();
        }

        /// <summary>
        /// This api will check to see if the client has included any custom css stylesheets and if so apply them
        /// </summary>
        protected void appendUserCustomStyleSheets()
        {
            try
            {
                // First looks for a stored resource with ID 1 in the session's data source, read
                // without the cache so edits show up on the next render.
                IResource clientStyleSheet = ServiceProvider.GetRequiredService<IResourceProvider>().FromIDNonCache(Settings.Session.DataSourceName, 1L);
                if (clientStyleSheet != null)
                {
                    HTMLStyle tempSheet = new HTMLStyle();
                    StringBuilder stringData = new StringBuilder(clientStyleSheet.ResourceData);
                    // Only the two-character CRLF sequence is removed. Lone LF or CR characters
                    // stay, and the CSS is otherwise inserted unchanged.
                    stringData.Replace("\r\n", string.Empty);
                    tempSheet.InnerHTML = stringData.ToString();
                    this.Styles.Add(tempSheet);
                }
                else
                {
                    // With no stored resource, falls back to the .css files in the data source's
                    // resource folder. Directory.GetFiles throws if that path is missing or
                    // invalid, and the catch below logs it.
                    string[] filePaths = Directory.GetFiles(ServiceProvider.GetRequiredService<ISystemPropertyProvider>().GetResourcePath(Settings.Session.DataSourceName), "*.css");
                    if (filePaths.Length > 0)
                    {
                        // Only the first file returned is used. Directory.GetFiles does not
                        // promise any order, so with several .css files the choice is not fixed.
                        using (StreamReader streamReader = new StreamReader(Convert.ToString(filePaths.GetValue(0))))
                        {
                            HTMLStyle tempSheet = new HTMLStyle();
                            StringBuilder stringData = new StringBuilder(streamReader.ReadToEnd());
                            stringData.Replace("\r\n", string.Empty);
                            tempSheet.InnerHTML = stringData.ToString();
                            this.Styles.Add(tempSheet);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged at Error level and swallowed, so the page still renders,
                // just without customer styles.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
        /// <summary>
        /// This api will look for client side resource files and load them into the viewer (Javascript only)
        /// </summary>
        private void appendClientSideLibraryScript()
        {
            // The resource path is looked up outside the try block, so a failure in this lookup
            // escapes the method instead of being logged.
            string resourcePath = ServiceProvider.GetRequiredService<ISystemPropertyProvider>().GetResourcePath(Settings.Session.DataSourceName);
            try
            {
                // Customer JavaScript is read from stored resource ID 2 without the cache. It
                // takes priority over any .js files on disk.
                IResource clientJs = ServiceProvider.GetRequiredService<IResourceProvider>().FromIDNonCache(Settings.Session.DataSourceName, 2L);
                if (clientJs != null)
                {
                    HTMLScript tempScripts = new HTMLScript();
                    // The customer code is encoded as a JavaScript string literal and run through
                    // eval inside try/catch with an empty catch. Quotes and line breaks in the
                    // source therefore cannot break out of the literal, and a runtime error in
                    // customer code does not stop the scripts after it.
                    StringBuilder stringData = new StringBuilder()
                        .Append("try").Append("{")
                        .Append("\"use strict\";")
                        .Append("eval(\"")
                        .Append(HttpUtility.JavaScriptStringEncode(clientJs.ResourceData))
                        .Append("\");")
                        .Append("}")
                        .Append("catch(e)")
                        .Append("{")
                        .Append("")
                        .Append("}");
                    tempScripts.InnerText = stringData.ToString();
                    this.Scripts.Add(tempScripts);
                }
                else if (StringUtils.IsNotNullOrEmpty(resourcePath))
                {
                    // Unlike the stylesheet fallback, this path checks that the folder exists
                    // first, so a missing folder simply adds nothing.
                    if (Directory.Exists(resourcePath))
                    {
                        string[] filePaths = Directory.GetFiles(resourcePath, "*.js");
                        if (filePaths.Length > 0)
                        {
                            // As with stylesheets, only the first .js file returned is used, and
                            // the order among several files is not fixed.
                            using (StreamReader streamReader = new StreamReader(Convert.ToString(filePaths.GetValue(0))))
                            {
                                HTMLScript tempScripts = new HTMLScript();
                                // The file text gets the same string encoding and eval wrapper as
                                // the stored resource, so both sources behave the same in the
                                // browser.
                                string data = HttpUtility.JavaScriptStringEncode(streamReader.ReadToEnd());
                                StringBuilder stringData = new StringBuilder()
                                    .Append("try").Append("{")
                                    .Append("\"use strict\";")
                                    .Append("eval(\"")
                                    .Append(data)
                                    .Append("\");")
                                    .Append("}")
                                    .Append("catch(e)")
                                    .Append("{")
                                    .Append("")
                                    .Append("}");
                                tempScripts.InnerText = stringData.ToString();
                                this.Scripts.Add(tempScripts);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while reading or wrapping the script are logged and swallowed, so the
                // page head is still produced.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// Appends and renders the third party scripts
        /// </summary>
        protected void appendThirdPartyScripts()
        {
            // jQuery is listed before jQuery UI because the UI library depends on it.
            // processResourceList keeps the list order in the tags it emits.
            var list = new List<HtmlExternalResources>();

            list.Add(HtmlExternalResources.JS_jQuery3_6_0);

            list.Add(HtmlExternalResources.JS_jQueryUI1_13_1);
            
            // The Redactor editor script is requested only in debugging mode.
            if (Settings.Debugging)
            {
                list.Add(HtmlExternalResources.JS_Imperavi_Redactor);
            }
            processResourceList(list);
        }

        /// <summary>
        /// Reports whether the session's data source is set to use Unicode. Missing system
        /// properties count as false.
        /// </summary>
        protected static bool IsUnicodeDB(ISession session)
        {
            SystemProperties properties = SystemProperties.GetSystemProperties(session.DataSourceName);
            return properties != null ? properties.UseUnicode : false;
        }

        /// <summary>
        /// Appends and renders the Global (i.e. non-base-type-specific) Meldanix Javascripts
        /// </summary>
        protected virtual void appendMeldanixJavaScripts()
        {
            // The scripts emitted here run in tag order, so the inline globals added first exist
            // before any file-based script runs.
            var list = new List<HtmlExternalResources>();
            var staticServing = new StringBuilder();
            // bool.ToString gives "True" or "False", so ToLower is needed for a valid JavaScript
            // literal, for example window.__UseUnicode=true;.
            staticServing.AppendFormat("window.__UseUnicode={0};", IsUnicodeDB(_settings.Session).ToString().ToLower());
            // Unlike IsUnicodeDB, this reads Use64BitNumbers without a null check, so system
            // properties must exist for the data source here.
            staticServing.AppendFormat("window.__is64bitDatabase={0};", SystemProperties.GetSystemProperties(_settings.Session.DataSourceName).Use64BitNumbers.ToString().ToLower());

            // For these four viewer types, __VirtualRoot is taken from the parent frame when the
            // parent defines it, and is otherwise an empty string. Other viewer types get no
            // __VirtualRoot from this block.
            if (_settings.ViewerType == ViewerType.WebClient || _settings.ViewerType == ViewerType.Studio || _settings.ViewerType == ViewerType.PreviewPane || _settings.ViewerType == ViewerType.SpeedReactor)
            {
                staticServing.Append("window.__VirtualRoot = (function() { if (window.parent && window.parent.__VirtualRoot)return window.parent.__VirtualRoot;return \"\";})();");
            }

            var tempNode = new HTMLScript()
            {
                InnerText = staticServing.ToString(),
            };
            this.Scripts.Add(tempNode);

            // Locale strings and configuration are added in both modes, ahead of any script that
            // may read them.
            list.Add(HtmlExternalResources.JS_LocaleStrings);
            list.Add(HtmlExternalResources.JS_Configuration);

            // Outside debugging, a single combined bundle replaces the many separate files listed
            // in the else branch. Only the card component and object service provider are still
            // loaded as their own files.
            if (!Settings.Debugging)
            {
                list.Add(getVersionedCombinedJs());
                list.Add(HtmlExternalResources.JS_Card_Component);
                list.Add(HtmlExternalResources.JS_ObjectServiceProvider);
            }
            else
            {
                list.Add(HtmlExternalResources.JS_OBCommon);
                // The storage script is included only for the four web-hosted viewer types or when
                // the viewer runs externally.
                if (Settings.ViewerType == ViewerType.Studio || Settings.ViewerType == ViewerType.WebClient || Settings.ViewerType == ViewerType.PreviewPane || Settings.ViewerType == ViewerType.SpeedReactor || Settings.External)
                {
                    list.Add(HtmlExternalResources.JS_OBStorage);
                }

                // In debugging mode each script is loaded on its own. The order matters: common
                // helpers, polyfills, constants and enumerations come before the commands,
                // controls and view item scripts that use them.
                list.Add(HtmlExternalResources.JS_PromisesPolyfill);
                list.Add(HtmlExternalResources.JS_ParseInt64);
                // The data validation file is chosen by getDataValidataionJs from the embedded
                // DataValidation text.
                list.Add(getDataValidataionJs());
                list.Add(HtmlExternalResources.JS_Constants);
                list.Add(HtmlExternalResources.JS_GlobalViewerCode);
                list.Add(HtmlExternalResources.JS_Enumerations);

                list.Add(HtmlExternalResources.JS_DebuggingConsole);

                // Same viewer-type test as for the storage script, here gating the shared toolbar
                // script.
                if (Settings.ViewerType == ViewerType.Studio || Settings.ViewerType == ViewerType.WebClient || Settings.ViewerType == ViewerType.PreviewPane || Settings.ViewerType == ViewerType.SpeedReactor || Settings.External)
                {
                    list.Add(HtmlExternalResources.JS_CommonToolbar);
                }

                list.Add(HtmlExternalResources.JS_Command);
                list.Add(HtmlExternalResources.JS_Operations);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetCancelObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetDisplayTasksCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetPrintObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetPrintPreviewObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetRefreshObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetSaveObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetShowNotificationsCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetDisplayAttachedDocumentsCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetShowHistoryCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetToggleFavoriteCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetAddToPersonalPageCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetAddToTileGroupCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetSubscriptionConfigurationCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetSubscribeToAllChangesCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetShowCollaborationThreadsCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetStartCollaborationThreadCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetUploadCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetSendEmailCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetDeleteObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetCopyObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetComposeDocumentCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigatePreviousCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigateNextCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigateLastCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetNavigateFirstCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetImportStaticDocumentCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetDisplayAssociatedOnBaseFoldersCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetExecuteActionCommand);
                // Every viewer type except Unity gets the command for running an action as a
                // workflow task.
                if(Settings.ViewerType != ViewerType.Unity)
                {
                    list.Add(HtmlExternalResources.JS_ObjectViewerSetExecuteActionAsWorkflowTaskCommand);
                }
                list.Add(HtmlExternalResources.JS_ObjectViewerSetCreateEFormCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetCopyObjectHyperLinkObjectCommand);
                list.Add(HtmlExternalResources.JS_ObjectViewerSetAddToWorkspaceCommand);

                list.Add(HtmlExternalResources.JS_FilterSetCommands);
                list.Add(HtmlExternalResources.JS_BreadcrumbManager);
                list.Add(HtmlExternalResources.JS_Components_Base);
                list.Add(HtmlExternalResources.JS_Components_DocumentViewer);
                list.Add(HtmlExternalResources.JS_Components_Hyperlink);
                list.Add(HtmlExternalResources.JS_Components_IFrame);
                list.Add(HtmlExternalResources.JS_Components_DataPresenter);
                list.Add(HtmlExternalResources.JS_Components_List);
                list.Add(HtmlExternalResources.JS_WidgetShellControl);
                list.Add(HtmlExternalResources.JS_WidgetAutoCompleteControl);
                list.Add(HtmlExternalResources.JS_TreeViewControl);
                list.Add(HtmlExternalResources.JS_WidgetContextMenuControl);
                list.Add(HtmlExternalResources.JS_WidgetActionListControl);
                list.Add(HtmlExternalResources.JS_WidgetTooltipControl);
                list.Add(HtmlExternalResources.JS_WidgetDateTimePickerControl);
                list.Add(HtmlExternalResources.JS_WidgetDatePickerControl);
                list.Add(HtmlExternalResources.JS_WidgetFormattedTextControl);
                list.Add(HtmlExternalResources.JS_DataTableControl);
                list.Add(HtmlExternalResources.JS_MaskedInput);
                list.Add(HtmlExternalResources.JS_LiveUpdateControl);
               
                list.Add(HtmlExternalResources.JS_Contexts);
                list.Add(HtmlExternalResources.JS_LiveUpdateService);
                list.Add(HtmlExternalResources.JS_CustomEvents);

                list.Add(HtmlExternalResources.JS_ObjectViewerTabControl);

                list.Add(HtmlExternalResources.JS_View);
                list.Add(HtmlExternalResources.JS_ViewItem);
                list.Add(HtmlExternalResources.JS_ViewItemValue);
                list.Add(HtmlExternalResources.JS_ViewItemAttribute);
                list.Add(HtmlExternalResources.JS_ViewItemButton);
                list.Add(HtmlExternalResources.JS_ViewItemFilter);
                list.Add(HtmlExternalResources.JS_ViewItemFolder);
                list.Add(HtmlExternalResources.JS_ViewItemCheckList);


                // In debugging mode the card component and object service provider are placed near
                // the end, after the view and control scripts. In the non-debug branch they come
                // right after the combined bundle.
                list.Add(HtmlExternalResources.JS_Card_Component);
                list.Add(HtmlExternalResources.JS_Validation);
                //Added for Onedrive addin, editing description Editor was not
                //working without HttpServices.
                if(Settings.ViewerType != ViewerType.PreviewPane || Settings.ViewerType != ViewerType.SpeedReactor)
                {
                    list.Add(HtmlExternalResources.JS_HttpServices);
                }
                // The request services and public API scripts come before the service provider
                // base, and the object service provider is added last.
                list.Add(HtmlExternalResources.JS_RequestServices);
                list.Add(HtmlExternalResources.JS_PublicAPIScreen);
                list.Add(HtmlExternalResources.JS_PublicAPIView);
                list.Add(HtmlExternalResources.JS_PublicAPIViewItems);
                list.Add(HtmlExternalResources.JS_ServiceProviderBase);

                list.Add(HtmlExternalResources.JS_ObjectServiceProvider);
            }

            // The bridge script is added in both modes, but only for Studio, WebClient or external
            // viewers, so PreviewPane and SpeedReactor do not get it.
            if (Settings.ViewerType == ViewerType.Studio || Settings.ViewerType == ViewerType.WebClient || Settings.External)
            {
                list.Add(HtmlExternalResources.JS_ObjectServicesBridge);
            }

            bool debugMode = Settings.Debugging;
            processResourceList(list);
        }

        /// <summary>
        /// API to calculate what the version of the Combined.js file should be
        /// </summary>
        /// <returns></returns>
        protected HtmlExternalResources getVersionedCombinedJs()
        {
            // Picks a combined bundle by searching the embedded DataValidation text. "2008" is
            // tested before "2012", so text containing both picks the 2008 bundle. Text with
            // neither picks the plain bundle.
            if (EmbeddedScripts.DataValidation.IndexOf("2008") > -1)
            {
                // The web bundle goes to Studio, WebClient, PreviewPane and SpeedReactor. Every
                // other viewer type, Unity included, gets the Unity bundle of the same variant.
                if (Settings.ViewerType == ViewerType.Studio || Settings.ViewerType == ViewerType.WebClient || Settings.ViewerType == ViewerType.PreviewPane || Settings.ViewerType == ViewerType.SpeedReactor)
                {
                    return HtmlExternalResources.JS_WebCombined2008;
                }
                else
                {
                    return HtmlExternalResources.JS_UnityCombined2008;
                }

            }
            else if (EmbeddedScripts.DataValidation.IndexOf("2012") > -1)
            {
                if (Settings.ViewerType == ViewerType.Studio || Settings.ViewerType == ViewerType.WebClient || Settings.ViewerType == ViewerType.PreviewPane || Settings.ViewerType == ViewerType.SpeedReactor)
                {
                    return HtmlExternalResources.JS_WebCombined2012;
                }
                else
                {
                    return HtmlExternalResources.JS_UnityCombined2012;
                }
            }
            else
            {
                if (Settings.ViewerType == ViewerType.Studio || Settings.ViewerType == ViewerType.WebClient || Settings.ViewerType == ViewerType.PreviewPane || Settings.ViewerType == ViewerType.SpeedReactor)
                {
                    return HtmlExternalResources.JS_WebCombined;
                }
                else
                {
                    return HtmlExternalResources.JS_UnityCombined;
                }
            }
        }

        /// <summary>
        /// API to calculate what the version of the Data Validation .js file should be
        /// </summary>
        /// <returns></returns>
        protected HtmlExternalResources getDataValidataionJs()
        {
            // Uses the same substring tests and precedence as getVersionedCombinedJs, so the
            // separate validation file in debugging mode matches the bundle variant used outside
            // it. With neither string present, the 2016 file is chosen.
            if (EmbeddedScripts.DataValidation.IndexOf("2008") > -1)
            {
                return HtmlExternalResources.JS_DataValidation2008;
            }
            else if (EmbeddedScripts.DataValidation.IndexOf("2012") > -1)
            {
                return HtmlExternalResources.JS_DataValidation2012;
            }
            else
            {
                return HtmlExternalResources.JS_DataValidation2016;
            }
        }

        /// <summary>
        /// append a serivce provider initializer - all of these keys will be loaded (metadata for the context) by the viewer
        /// by OB.ServiceProvider and loaded by the correct service provider (web or javascript)
        /// </summary>
        protected void appendServiceProviderInitializerScript()
        {
            // ObjectServiceProviderData is inserted as raw JavaScript, not encoded. It must
            // already be a complete expression, such as JSON object text, for the statement to
            // parse.
            string spWrapper = "var spInitializer = " + _settings.ObjectServiceProviderData + ";";

            var tempNode = new HTMLScript()
            {
                InnerText = spWrapper,
            };
            // Added after the library and customer scripts, so spInitializer is defined before the
            // action scripts but after the scripts that might read it on load.
            this.Scripts.Add(tempNode);
        }

        /// <summary>
        /// Processes a list of HtmlExternalResources by adding them to the <script> or <link> section of the html header
        /// </summary>
        /// <param name="resources">The list of resources to process</param>
        protected void processResourceList(List<HtmlExternalResources> resources)
        {
            // The settings must be an HtmlScreenControlSettings. Otherwise the cast yields null
            // and the first resource in a non-empty list throws when cSettings is used.
            HtmlScreenControlSettings cSettings = Settings as HtmlScreenControlSettings;

            foreach (HtmlExternalResources resource in resources)
            {
                // Each enum value maps to a descriptor holding its type plus its debugging and
                // minified relative paths.
                HtmlExternalResource r = HtmlExternalResource.GetResource(resource);
                //Return paths in both debugging and production mode for debugging scripts to determine if they are serving the corerect combined or debug file.
                Uri uri = new Uri((cSettings.StaticResourcePath + (cSettings.Debugging ? r.DebuggingPath : r.MinifiedPath)).Replace(" ", "%20"));

                switch (r.ResourceType)
                {
                    // Insert the resource within a script tag

                    case HTMLExternalResourceType.JavaScript:
                        // JavaScript resources become external script tags. Order in Scripts
                        // follows order in the list.
                        this.Scripts.Add(new HTMLScript()
                        {
                            Src = uri
                        });
                        break;

                    // Insert the resource within a link tag

                    case HTMLExternalResourceType.StyleSheet:
                        this.Links.Add(new HTMLLink()
                        {
                            LinkType = HTMLEnumerations.MIMETypes.Text_CSS,
                            Rel = HTMLEnumerations.Relationship.STYLESHEET,
                            Href = uri
                        });
                        break;

                    default:
                        // A descriptor with any other resource type throws. None of the callers
                        // catch this, so the exception leaves PreRender.
                        throw new Exception("Unknown resource type!");

                }
            }
        }

        /// <summary>
        /// loads the actions in our JSON format into the Javascript variable specified
        /// </summary>
        /// <param name="jsonActionList"></param>
        /// <param name="jsVar"></param>
        private void loadActionsIntoJS(ActionList jsonActionList, string jsVar)
        {
            // The emitted script finds itself by this ID and removes its own tag after running, so
            // the action JSON does not stay in the page.
            string actionTaskId = "wvactionsource";
            // Builds a self-invoking function that stores the encoded JSON text as a string in
            // window.parent under the given variable name, then removes this script element. Any
            // error, such as an inaccessible parent window, is swallowed by the empty catch.
            StringBuilder stringData = new StringBuilder()
                .Append("(function(){")
                .Append("try").Append("{")
                .Append("\"use strict\";")
                .Append("window.parent." + jsVar + " = '")
                .Append(HttpUtility.JavaScriptStringEncode(jsonActionList.ToJSON()))
                .Append("';document.querySelectorAll('script#" + actionTaskId + "')[0].remove();")
                .Append("}catch(e)")
                .Append("{")
                .Append("")
                .Append("}")
                .Append("})();");

            // Only one of the web or Unity action methods can add this script, because their
            // viewer-type checks do not overlap. This keeps the ID unique in the head.
            this.Scripts.Add(new HTMLScript()
            {
                InnerText = stringData.ToString(),
                ID = actionTaskId
            });

        }

        /// <summary>
        /// Turns each screen action into a WorkViewAction with all numeric fields as strings.
        /// QueueID is the queue of an AdhocAction and "0" for any other action, and Type is the
        /// enum's integer value.
        /// </summary>
        private ActionList processWebActions(HtmlScreenControlSettings settings, Dictionary<string, List<string>> hiddenActionsDictionary)
        {
            ActionList actionList = new ActionList();
            // Built a string of action options accessible by the current user for display:
            foreach (IAction tempAction in settings.ScreenActions)
            {
                WorkViewAction action = new WorkViewAction
                {
                    ID = tempAction.ID.ToString(),
                    QueueID = tempAction is AdhocAction action1 ? action1.QueueID.ToString() : "0",
                    Name = tempAction.Name.ToString(),
                    Description = tempAction.Description.ToString(),
                    SmallImageID = tempAction.SmallImageId.ToString(),
                    LargeImageID = tempAction.LargeImageId.ToString(),
                    CommandText = tempAction.CmdText.ToString(),
                    Type = ((int)tempAction.Type).ToString(),
                    RequiresSave = FlagUtility.IsFlagSet(tempAction.Flags, ActionFlags.SaveObject)
                };

                // Looks up the action's string ID in the map built by processHiddenWebActions and
                // copies the view IDs where that action is hidden.
                if (hiddenActionsDictionary.ContainsKey(action.ID.ToString()))
                {
                    action.HiddenViews.AddRange(hiddenActionsDictionary[action.ID.ToString()]);
                }
                actionList.Add(action);
            }

            return actionList;
        }

        /// <summary>
        /// Groups the hidden-action pairs by action ID. Item1 is the view and Item2 the action. For
        /// example, pairs (10,5), (11,5) and (12,7) give {"5": ["10","11"], "7": ["12"]}. A
        /// repeated pair adds the view ID twice.
        /// </summary>
        private static Dictionary<string, List<string>> processHiddenWebActions(HtmlScreenControlSettings settings)
        {
            Dictionary<string, List<string>> actionsDictionary = new Dictionary<string, List<string>>();
            foreach (var pair in settings.HiddenActions)
            {
                var actionId = pair.Item2.ToString();
                var viewId = pair.Item1.ToString();
                if (actionsDictionary.ContainsKey(actionId))
                {
                    actionsDictionary[actionId].Add(viewId);
                }
                else
                {
                    List<string> viewList = new List<string>();
                    viewList.Add(viewId);
                    actionsDictionary.Add(actionId, viewList);
                }
            }
            return actionsDictionary;
        }

        /// <summary>
        /// add actions for web to the html - do not push the creation of the action out for the service to load later on
        /// because loading the action strings is slow in IIS at the present time.
        /// </summary>
        private void appendWebActionsTasks()
        {
            // The cast result is used without a null check, so Settings must be an
            // HtmlScreenControlSettings whenever this runs.
            HtmlScreenControlSettings cSettings = Settings as HtmlScreenControlSettings;

            //not web type, return
            if (cSettings.ViewerType != ViewerType.Studio && cSettings.ViewerType != ViewerType.SpeedReactor && cSettings.ViewerType != ViewerType.PreviewPane)
            {
                return;
            }

            try
            {
                // The hidden-action map is built once, so each action is matched with a dictionary
                // lookup instead of a scan of every pair.
                Dictionary<string, List<string>> hiddenActionDictionary = processHiddenWebActions(cSettings);
                ActionList jsonActionList = processWebActions(cSettings, hiddenActionDictionary);

                // The list is published to the parent window as WVActionTaskWeb.
                this.loadActionsIntoJS(jsonActionList, "WVActionTaskWeb");


            }
            catch (Exception ex)
            {
                // Any failure building or serializing the actions is logged, and the page renders
                // without an action list.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }

        /// <summary>
        /// add actions for unity to the html - do not push the creationof the action out for the service to load later on
        /// because loading the action strings is slow in IIS at the present time.
        /// </summary>
        private void appendUnityActionsTasks()
        {
            HtmlScreenControlSettings cSettings = Settings as HtmlScreenControlSettings;

            //not unity type, return
            if (cSettings.ViewerType != ViewerType.Unity)
            {
                return;
            }

            try
            {
                ActionList jsonActionList = new ActionList();
                // build a string of action options accessible by the current user for display:
                foreach (IAction tempAction in cSettings.ScreenActions)
                {
                    // Fills the same fields as processWebActions, so the Unity and web lists have
                    // the same JSON shape.
                    WorkViewAction action = new WorkViewAction()
                    {
                        ID = tempAction.ID.ToString(),
                        Name = tempAction.Name.ToString(),
                        QueueID = tempAction is AdhocAction action1 ? action1.QueueID.ToString() : "0",
                        SmallImageID = tempAction.SmallImageId.ToString(),
                        LargeImageID = tempAction.LargeImageId.ToString(),
                        Description = tempAction.Description.ToString(),
                        CommandText = tempAction.CmdText.ToString(),
                        Type = ((int)tempAction.Type).ToString(),
                        RequiresSave = FlagUtility.IsFlagSet(tempAction.Flags, ActionFlags.SaveObject)
                    };

                    // Record the views in which this action is hidden in the action's HiddenViews property.
                    foreach (var pair in cSettings.HiddenActions)
                    {
                        // Here the raw IDs are compared directly for each action. This scans the
                        // whole HiddenActions list once per action instead of using a prebuilt
                        // map.
                        if (tempAction.ID == pair.Item2)
                        {
                            action.HiddenViews.Add(pair.Item1.ToString());
                        }
                    }
                    jsonActionList.Add(action);
                }

                // The list is published to the parent window as WVActionTaskUnity.
                this.loadActionsIntoJS(jsonActionList, "WVActionTaskUnity");
            }
            catch (Exception ex)
            {
                // As on the web path, failures are logged and do not stop the render.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }


        /// <summary>
        /// Renders the html header section
        /// </summary>
        public override void PreRender()
        {
            // Fails early when Settings was never assigned, before any append method reads
            // _settings.
            Guard.VerifyArgumentNotNull(Settings, "Settings");
            SettingsValidator.ValidateSettings(_settings);
            // Adds the X-UA-Compatible, author and UTF-8 content-type meta tags ahead of any links
            // or scripts.
            Metatags.Add(new HTMLMeta() { HttpEquiv = HTMLEnumerations.MetaHttpEquiv.X_UA_Compatible, Content = "IE=Edge" });
            Metatags.Add(new HTMLMeta() { Name = HTMLEnumerations.MetaNames.Author, Content = "Meldanix Software Inc." });
            Metatags.Add(new HTMLMeta() { Content = "text/html", Charset = Encoding.UTF8, HttpEquiv = HTMLEnumerations.MetaHttpEquiv.Content_Type });
            // The order of these calls is the order of the tags in the page head, so later scripts
            // can rely on globals set by earlier ones. The third-party libraries load before the
            // Meldanix scripts, and the service provider initializer and action lists come after
            // the customer script.
            appendStyleSheets();
            // Styles are appended first, before this call.
            appendThirdPartyScripts();
            appendMeldanixJavaScripts();
            appendClientSideLibraryScript();
            appendServiceProviderInitializerScript();
            appendWebActionsTasks();
            appendUnityActionsTasks();

            // The base class runs after every collection has been filled, so everything added
            // above is in place when it proceeds.
            base.PreRender();
        }

        #endregion METHODS
    }
}
