/*
 * Exposes a wrapped template component as an inline frame. It covers display name with a localized
 * fallback, help text, tab index, label visibility, seamless, refresh and full-screen options, and
 * a source URL resolved and cached from the ResourceID resource exactly as the hyperlink component
 * does. The sandbox attribute value is built from five permission flags, so which sandbox tokens
 * the frame gets is decided entirely by the component's stored permission bits.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;
using System;
using System.Text;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class IFrameComponent : ComponentBase, IIFrame, IUrlComponent
    {
        private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IResourceProvider _resourceProvider;

        /// <summary>
        /// Cached source URL. It is stored only when the resource has non-empty data, so an
        /// unresolved source is looked up again on the next read.
        /// </summary>
        private string _sourceURL;
        public IFrameComponent(IV3Component component,
            ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IResourceProvider resourceProvider,
            ILegacyWorkView legacyWorkView, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
        {
            _localizedConfigItemProvider = localizedConfigItemProvider;
            _legacyWorkView = legacyWorkView;
            _resourceProvider = resourceProvider;
        }

        public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);
        /// <summary>
        /// A missing localized item falls back to DisplayName, but an item with an empty
        /// translation is returned as is.
        /// </summary>
        string IIFrame.DisplayNameLocalized
        {
            get
            {
                ILocalizedConfigItem localizedItem = _localizedConfigItemProvider
                    .GetLocalizedExtraInfo(_component.DataSourceName, ConfigurationItemType.Localize_Component,
                        _component.ID);
                return localizedItem != null ? localizedItem.TranslatedValue : DisplayName;
            }
        }

        string IIFrame.HelpText => _component.GetHelpTextPropertyResolved();
        string IIFrame.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
        long IIFrame.TabIndex => _component.GetPropertyValueAsLong(ComponentProperty.TabIndex);
        bool IIFrame.IsLabelVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsLabelVisible);

        string IUrlComponent.Source
        {
            get
            {
                // Each read while uncached calls FromIDNonCache, and nothing is cached when
                // ResourceID is 0 or below or the resource has no data.
                if (_sourceURL.IsNullOrEmpty())
                {
                    long resourceID = _component.GetPropertyValueAsLong(ComponentProperty.ResourceID);
                    if (resourceID > 0)
                    {
                        IResource resource = _resourceProvider.FromIDNonCache(_component.DataSourceName, resourceID);
                        if (resource != null && resource.ResourceData.IsNotNullOrEmpty())
                            _sourceURL = resource.ResourceData;
                    }
                }
                return _sourceURL;
            }
        }

        bool IIFrame.IsSeamless => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsIFrameSeamless);
        bool IIFrame.AllowRefresh => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowRefresh);
        bool IIFrame.AllowFullScreen => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowFullScreen);
        /// <summary>
        /// Encoding stays on unless the DisableUrlEncoding permission flag is set.
        /// </summary>
        bool IUrlComponent.EnableUrlEncoding => !_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.DisableUrlEncoding);
        string IIFrame.GetSandboxAttributeValue()
        {
            StringBuilder sb = new StringBuilder();
            // Tokens are added in a fixed order, each followed by a space except the last one,
            // allow-presentation.
            if (_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowIFrameSandboxForms))
                sb.Append("allow-forms").Append(' ');
            if (_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowIFrameSandboxSameOrigin))
                sb.Append("allow-same-origin").Append(' ');
            if (_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowIFrameSandboxScripts))
                sb.Append("allow-scripts").Append(' ');
            if (_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowIFrameSandboxTopNavigation))
                sb.Append("allow-top-navigation").Append(' ');
            if (_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowIFrameSandboxPresentation))
                sb.Append("allow-presentation");

            // TrimEnd removes the trailing space left when allow-presentation is not set. Example:
            // forms and scripts set gives "allow-forms allow-scripts "; this becomes "allow-forms
            // allow-scripts". With no flags set, the result is an empty string.
            return sb.ToString().TrimEnd(new[] { ' ' });
        }
    }
}
