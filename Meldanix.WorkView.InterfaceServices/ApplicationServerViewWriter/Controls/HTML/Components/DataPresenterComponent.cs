/*
 * Renders a data presenter as a "component-data-presenter" element. The constructor looks up the
 * global field-label style for the session's data source once and keeps the combined label class
 * string. PreRender adds the container classes, then the presenter's own class and styles.
 * RenderToolbar builds a header div holding a label and the given buttons and appends it as a
 * child. The presenter's styles reach this.Styles in PreRender, so RenderToolbar only finds their
 * background-color when it runs after PreRender.
 */
using System.Collections.Generic;
using System.Web;

using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class DataPresenterComponent : HTMLElement
    {
        #region Constructor
        public DataPresenterComponent(IWorkViewScreenSettings settings, IDataPresenter dataPresenterComponent)
            : base("component-data-presenter")
        {
            Guard.VerifyArgumentNotNull(settings, "settings");
            Guard.VerifyArgumentNotNull(dataPresenterComponent, "dataPresenterComponent");
            _settings = settings;
            _dataPresenterComponent = dataPresenterComponent;

            // now lets check for any global label styles
            IGlobalStyle globalStyle = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IGlobalStyleProvider>().GetGlobalStyle(_settings.Session.DataSourceName, GlobalStyleType.FieldLabel);

            // The style is stored only when it exists and is non-empty. Example: a global style of
            // "bold" gives "dranerel_wv_field_label bold"; a null style or an empty Style gives
            // just "dranerel_wv_field_label".
            if (globalStyle != null && !string.IsNullOrEmpty(globalStyle.Style))
            {
                _globalAutoLabelStyle = "dranerel_wv_field_label " + globalStyle.Style;
            }
            else
            {
                _globalAutoLabelStyle = "dranerel_wv_field_label";
            }
        }
        #endregion

        #region Accessors
        private IWorkViewScreenSettings _settings;
        private IDataPresenter _dataPresenterComponent;
        private string _globalAutoLabelStyle;
        #endregion

        #region PreRender
        public override void PreRender()
        {
            base.PreRender();
            this.Class.Add("dranerel_wv_embedded_control_container");
            this.Class.Add("dranerel_wv_data_presenter");
            this.Class.Add(_dataPresenterComponent.CSSClass);
            this.Styles.AddRange(_dataPresenterComponent.Styles);
        }
        #endregion

        #region Code Generation
        /// <summary>
        /// The header is appended after whatever children already exist when this is called, and
        /// the caller supplies every button.
        /// </summary>
        protected virtual void RenderToolbar(List<HTMLButton> buttons)
        {
            HTMLElement toolbar = new HTMLElement("div");
            toolbar.Class.Add("dranerel_wv_embedded_control_header");
            toolbar.Class.Add("ui-widget-header");
            toolbar.Class.Add("ui-corner-top");

            HTMLElement buttonsContainer = new HTMLElement("div");
            buttonsContainer.Class.Add("dranerel_wv_embedded_control_header_toolbar");

            // The background color is moved rather than copied: the header gets it and this
            // element loses it, so the color shows only behind the header.
            if (this.Styles.ContainsKey("background-color"))
            {
                toolbar.Styles.Add("background-color", this.Styles["background-color"]);
                this.Styles.Remove("background-color");
            }

            ComponentHtmlElementFactory factory = new ComponentHtmlElementFactory(_settings);

            // The label uses the stored class string with "ellipsis" added, the localized name and
            // help text, and an empty dictionary.
            LabelComponent label = factory.GetLabel(_settings.Session.DataSourceName, _dataPresenterComponent.DisplayNameLocalized, _dataPresenterComponent.HelpTextLocalized, _globalAutoLabelStyle + " ellipsis", new Dictionary<string, string>());
            toolbar.AddChild(label);

            //Only use a standard HTMLElement (<div>) for the buttons
            foreach(HTMLButton button in buttons)
            {
                buttonsContainer.AddChild(button);
            }

            toolbar.AddChild(buttonsContainer);
            AddChild(toolbar);
        }
        #endregion
    }
}
