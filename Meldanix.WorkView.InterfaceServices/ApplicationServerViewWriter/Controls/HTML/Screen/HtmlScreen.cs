/*
 * Renders a WorkView screen as a div. PreRender requires Settings, writes data attributes and
 * classes the client reads, then adds a span with the tab bar and a body div that holds rendered
 * views. A screen with a template gets one custom view and a single tab, then returns. Otherwise
 * it gets an action toolbar, except on printable forms, and one tab per view. Only the default
 * view, or the first view when there is no default, is rendered in full. Client-side API script is
 * appended once per screen, in a form chosen by the screen's editor version.
 */
using System.Linq;
using System.Web;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.InterfaceServices.RuleBuilder;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.RuleBuilder;
using Meldanix.WorkView.Solutions;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
    internal class HtmlScreen : HTMLElement
    {
        #region Properties

        private IWorkViewScreenSettings _settings;

        /// <summary>
        /// The getter is protected, so outside code can only assign the settings. Settings must be
        /// set before PreRender.
        /// </summary>
        public IWorkViewScreenSettings Settings
        {
            protected get { return _settings; }
            set
            {
                if (_settings != value)
                    _settings = value;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new HtmlScreen
        /// </summary>
        public HtmlScreen()
            : base("div")
        {
        }

        /// <summary>
        /// Add a fully rendered view.
        /// </summary>
        private void AddRenderedView(HTMLElement screenBody, IView view, IRuleBuilderResolver ruleBuilderResolver)
        {
            // Renders one specific view with the resolver built from that view's own template.
            HtmlView rv = new HtmlView(Settings, ruleBuilderResolver, view);
            screenBody.Children.Add(rv);
        }

        /// <summary>
        /// Fills the body of a templated screen. The HtmlView is built without a view argument, the
        /// screen element is marked with the custom_screen class, and the tab bar gets a single tab
        /// for the whole screen.
        /// </summary>
        private void PreRenderCustomScreenBody(HTMLElement screenBody, HtmlScreenTabs screenTabs, IRuleBuilderResolver ruleBuilderResolver)
        {
            HtmlView rv = new HtmlView(Settings, ruleBuilderResolver);
            screenBody.Children.Add(rv);
            Class.Add("custom_screen");
            // Generate HTMLScreenTab -- generates the tab bar that represents a single view
            // In custom screens, there is no tab bar
            screenTabs.AddSingularScreenTab(Settings.Screen);
        }

        /// <summary>
        /// Appends the screen's client-side script to this element's children in a form that
        /// depends on the editor version. Any version not listed throws
        /// UnsupportedViewVersionException, which carries the screen id and the numeric version.
        /// </summary>
        protected void AppendClientSideAPIScreenScript(IComponentManager ComponentManager, IScreen screen, IRuleBuilderResolver ruleBuilderResolver)
        {
        
	        switch (screen.EditorVersion)
	        {
                //Classic screens apply their scripts as linked-resources.
                case EditorVersion.ClassicEditor:
                    break;
                // V2 cient-side API screens compile their scripts with a VBScript equivalency in the browser.
                case EditorVersion.XPEditor:
					// The script text is fetched per data source and component and is wrapped
					// inline in an HTMLScript child only when it is non-empty.
					string screenScript = ComponentManager.GetAPIScriptForComponent(
						Settings.Session.DataSourceName, screen.ComponentID, ruleBuilderResolver);
					if(StringUtils.IsNotNullOrEmpty(screenScript))
						Children.Add(new HTMLScript { InnerText = screenScript });
					break;
				// V3 client-side API screens attach their scripts as external references
				case EditorVersion.V3Editor:
					// A null script list means no scripts, and the case ends without adding
					// anything.
					var scripts = ServiceProvider.GetRequiredService<IClientScriptProvider>()
						.GetClientScriptsForScreen(_settings.Session.DataSourceName, Settings.Screen.ID);
					if(scripts is null)
						break;
					// Only scripts with Local scope are attached here. Each one is rendered
					// through HtmlRenderingUtilities.
					foreach (var script in scripts.Where(x => x.ScopeType == ScriptScope.Local))
					{
						Children.Add(HtmlRenderingUtilities.RenderClientSideAPIScript(script));
					}
					break;
	            default:
		            throw new Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.UnsupportedViewVersionException(Settings.Screen.ID, (long)Settings.Screen.EditorVersion);
	        }
        }

        public override void PreRender()
        {
            // Fails before any output is built if Settings was never assigned.
            Meldanix.Types.Guard.VerifyArgumentNotNull(Settings, "Settings");


            // The base pre-render step runs before this method adds its data attributes and
            // classes.
            base.PreRender();

            // Add custom attributes so controller can parse object id and type number for later.
            _data.Add("role", "screentabs");
            _data.Add("screenid", Settings.Screen.ID.ToString());
            _data.Add("componentid", Settings.Screen.ComponentID.ToString());
            _data.Add("editorversion", ((int)Settings.Screen.EditorVersion).ToString());
            // bool.ToString yields "True" or "False", so it is lowercased to emit "true" or
            // "false".
            _data.Add("allowgenerateprint", Settings.Screen.AllowGeneratePrint.ToString().ToLowerInvariant());

            _class.Add("dranerel_wv_screen");

            // Any web or mobile viewer type, or an external session, gets the web class. Every
            // other viewer type gets the two unity classes instead.
            if (Settings.ViewerType == ViewerType.Web || Settings.ViewerType == ViewerType.MobileWebM || Settings.ViewerType == ViewerType.MobileWebNative || Settings.ViewerType == ViewerType.tabletized || Settings.External)
            {
                _class.Add("web");
            }
            else
            {
                _class.Add("dranerel_wv_screen_unity");
                _class.Add("unity");
            }

            // Under HTML rules, tabindex -1 makes the element focusable from script but leaves it
            // out of keyboard Tab order.
            _attributes.Add("tabindex", -1);

            HTMLElement screenDocumentHolder = new HTMLElement("span");
            screenDocumentHolder.Class.Add("dranerel-client");

            // The tab bar is created before any views are known; tabs are added to it later, in
            // the template branch or the view loop.
            HtmlScreenTabs htmlScreenTabs = new HtmlScreenTabs { Settings = Settings };
            screenDocumentHolder.Children.Add(htmlScreenTabs);
            _children.Add(screenDocumentHolder);

            IFilterProvider filterProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IFilterProvider>();
            IComponentManager componentManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IComponentManager>();
            IConstraintSetProvider constraintSetProvider = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IConstraintSetProvider>();

            // Add the container for all voxels here (since each view only renders its contents)
            HTMLElement screenBody = new HTMLElement("div");
            screenBody.Class.Add("dranerel_wv_viewtabscontrol");
            screenBody.Data.Add("role", "screentabsbody");
            screenBody.Attributes.Add("tabindex", -1);
            _children.Add(screenBody);

            // A templated screen uses the screen's template id for its single resolver, and the
            // return skips the toolbar and the per-view tabs.
            if (Settings.Screen.HasTemplate)
            {
                long screenTemplateId = componentManager.GetComponentTemplate(Settings.Session, Settings.Screen).ID;
                IRuleBuilderResolver ruleBuilderResolver = new RuleBuilderResolver(Settings.Session, componentManager, filterProvider,
                    Settings.wvClass, screenTemplateId, constraintSetProvider);

                PreRenderCustomScreenBody(screenBody, htmlScreenTabs, ruleBuilderResolver);
                AppendClientSideAPIScreenScript(componentManager,
                    Settings.Screen, 
                    ruleBuilderResolver);
                
                return;
            }

            // Add Action toolbar if not a custom screen
            if (Settings.ViewerType != ViewerType.PrintableForm)
            {
                HtmlScreenActionToolbar htmlScreenActionToolbar = new HtmlScreenActionToolbar { Settings = Settings };
                _children.Add(htmlScreenActionToolbar);
            }

            // Example: with views A, B, C and no DefaultViewID, A gets the selected tab and is
            // rendered, while B and C get unselected tabs only. With DefaultViewID set to B's id,
            // only B is selected and rendered. If the value matches no view, nothing is rendered
            // in the body.
            foreach (IView v in _settings.Views)
            {
                // The comparison uses reference equality against the first element of Views,
                // re-read on each pass.
                bool firstView = (v == _settings.Views.First());
                // Each view gets its own resolver built from that view's template id.
                long viewTemplateId = componentManager.GetComponentTemplate(Settings.Session, v).ID;
                IRuleBuilderResolver ruleBuilderResolver = new RuleBuilderResolver(Settings.Session, componentManager, filterProvider,
                    Settings.wvClass, viewTemplateId, constraintSetProvider);

                if (firstView && !_settings.DefaultViewID.HasValue)
                {
                    htmlScreenTabs.AddTab(_settings.Screen, v, true);
                    AddRenderedView(screenBody, v, ruleBuilderResolver);
                }
                else if (v.ID == _settings.DefaultViewID || v.RedirectedFromId == _settings.DefaultViewID)
                {
                    // Generate HTMLScreenTab -- generates the tab bar that represents a single view
                    htmlScreenTabs.AddTab(_settings.Screen, v, true);
                    // Add the container for all voxels here (since each view only renders it's contents)
                    AddRenderedView(screenBody, v, ruleBuilderResolver);
                }
                else
                {
                    // Every view gets a tab, but only a selected view has its body rendered.
                    htmlScreenTabs.AddTab(_settings.Screen, v, false);
                }
                // Screen scripts are appended only once, on the pass for the first view.
                if (firstView)
                    AppendClientSideAPIScreenScript(componentManager, Settings.Screen, ruleBuilderResolver);
            }
        }
    }
}
