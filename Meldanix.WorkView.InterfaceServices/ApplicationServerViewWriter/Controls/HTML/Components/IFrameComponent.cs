/*
 * Builds an embedded-frame panel: an outer component-iframe element holding a header bar and a
 * wrapper div that contains the actual iframe. The constructor resolves the data source's
 * auto-label global style once and stores the resulting class string. PreRender then sets data
 * entries, title and classes on the outer element, builds the header with a label and a toolbar of
 * fullscreen and refresh buttons, and adds the sandboxed iframe. Parts that should not show are
 * not omitted; they receive a hide class, so every element is always emitted and visibility is
 * left to CSS and client code.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Localization;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    internal class IFrameComponent : HTMLElement
    {
        private IWorkViewScreenSettings _settings;
        private IIFrame _iframeComponent;
        /// <summary>
        /// Class list for the header label: the fixed field-label class, followed by the global
        /// auto-label style when one is configured.
        /// </summary>
        private string _globalAutoLabelStyle;

        public IFrameComponent(IWorkViewScreenSettings settings, IIFrame iframeComponent)
            : base("component-iframe")
        {
            Guard.VerifyArgumentNotNull(settings, nameof(settings));
            Guard.VerifyArgumentNotNull(iframeComponent, nameof(iframeComponent));
            _settings = settings;
            _iframeComponent = iframeComponent;

            IGlobalStyle autoLabelStyle =
                ServiceProvider.GetRequiredService<IGlobalStyleProvider>().GetGlobalStyle(_settings.Session.DataSourceName, GlobalStyleType.AutoLabels);

            // With a global style of, say, "bold", this yields "dranerel_wv_field_label bold"; a
            // null style object or an empty Style leaves only the base class.
            _globalAutoLabelStyle = autoLabelStyle != null && !string.IsNullOrEmpty(autoLabelStyle.Style) ?
                "dranerel_wv_field_label " + autoLabelStyle.Style : "dranerel_wv_field_label";
        }

        public override void PreRender()
        {
            base.PreRender();

            Data.Add("componentid", _iframeComponent.ComponentID.ToString());
            Data.Add("componentuuid", _iframeComponent.ComponentUUID.ToString());
            Title = HttpUtility.HtmlAttributeEncode(_iframeComponent.HelpTextLocalized);
            Attributes.Add("seamless", _iframeComponent.IsSeamless.ToString().ToLowerInvariant());
            Class.Add("dranerel_wv_embedded_control_container");
            Class.Add("dranerel_wv_embedded_iframe");
            Class.Add(_iframeComponent.CSSClass);
            Styles.AddRange(_iframeComponent.Styles);

            HTMLElement title = new HTMLElement("div");
            title.Class.Add("dranerel_wv_embedded_control_header");
            title.Class.Add("ui-widget-header");
            title.Class.Add("ui-corner-top");
            AddChild(title);

            // A background colour configured for the component is moved from the outer element to
            // the header bar, so only the header shows it. This check must follow Styles.AddRange
            // above, which is where the key comes from.
            if (Styles.ContainsKey("background-color"))
            {
                title.Styles.Add("background-color", Styles["background-color"]);
                Styles.Remove("background-color");
            }

            HTMLLabel label = new HTMLLabel();
            // The display name is HTML-encoded before it is set as InnerHTML, so it is rendered as text.
            label.InnerHTML = HttpUtility.HtmlEncode(_iframeComponent.DisplayNameLocalized);
            label.Class.Add(_globalAutoLabelStyle);
            label.Class.Add("ellipsis");
            title.AddChild(label);

            HTMLElement toolbar = new HTMLElement("div");
            toolbar.Class.Add("dranerel_wv_embedded_control_header_toolbar");
            title.AddChild(toolbar);

            HTMLButton fullscreenButton = new HTMLButton();
            fullscreenButton.Title = HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_FULLSCREEN"));
            fullscreenButton.Class.Add("dranerel_wv_toolbarbutton");
            fullscreenButton.Class.Add("fullscreen");
            fullscreenButton.Data.Add("name", "fullscreen");
            toolbar.AddChild(fullscreenButton);

            HTMLButton refreshButton = new HTMLButton();
            refreshButton.Title = HttpUtility.HtmlAttributeEncode(Strings.GetString("STR_RC_REFRESH"));
            refreshButton.Class.Add("dranerel_wv_toolbarbutton");
            refreshButton.Class.Add("refresh");
            refreshButton.Data.Add("name", "refresh");
            toolbar.AddChild(refreshButton);

            HTMLElement containerElement = new HTMLElement("div");
            containerElement.Class.Add("dranerel_wv_embedded_control_container_wrapper");
            this.AddChild(containerElement);

            HTMLElement iframe = new HTMLElement("iframe");
            iframe.Attributes.Add("seamless", true.ToString().ToLowerInvariant());
            // The sandbox restrictions are taken from the component's settings.
            iframe.Attributes.Add("sandbox", _iframeComponent.GetSandboxAttributeValue(), true);
            // The iframe is emitted with the hide class, and nothing in this class removes it.
            iframe.Class.Add("hide");
            containerElement.AddChild(iframe);

            // Visibility flags are applied last, after every element exists, by appending hide to
            // the label or the buttons.
            if (!_iframeComponent.IsLabelVisible)
            {
                label.Class.Add("hide");
            }

            if (!_iframeComponent.AllowFullScreen)
            {
                fullscreenButton.Class.Add("hide");
            }

            if (!_iframeComponent.AllowRefresh)
            {
                refreshButton.Class.Add("hide");
            }
        }
    }
}
