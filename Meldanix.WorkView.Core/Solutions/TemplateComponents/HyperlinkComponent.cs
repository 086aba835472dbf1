/*
 * Exposes a wrapped template component as a hyperlink: display name with a localized fallback,
 * help text, tab index, URL source and rel value. The URL comes from the data of the resource
 * named by the ResourceID property and is cached once found. URL encoding and the opener setting
 * are both driven by permission flags of the component.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System.Text;
using System.Web;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class HyperlinkComponent : ComponentBase, IHyperlink, IUrlComponent
    {
        private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IResourceProvider _resourceProvider;

        /// <summary>
        /// Source URL taken from the linked resource's data. It starts unset and is cached only
        /// once a non-empty value is found.
        /// </summary>
        private string _sourceURL;

        public HyperlinkComponent(IV3Component component,
            ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IResourceProvider resourceProvider,
            ILegacyWorkView legacyWorkView, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
        {
            _localizedConfigItemProvider = localizedConfigItemProvider;
            _legacyWorkView = legacyWorkView;
            _resourceProvider = resourceProvider;
        }

        #region IHyperlink Implementation

        public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);
        /// <summary>
        /// Returns the translated value when an item exists for this component's data source and
        /// ID, even an empty one; otherwise it returns DisplayName.
        /// </summary>
        string IHyperlink.DisplayNameLocalized
        {
            get
            {
                ILocalizedConfigItem localizedItem = _localizedConfigItemProvider
                    .GetLocalizedExtraInfo(_component.DataSourceName, ConfigurationItemType.Localize_Component,
                        _component.ID);
                return localizedItem != null ? localizedItem.TranslatedValue : DisplayName;
            }
        }

        string IHyperlink.HelpText => _component.GetHelpTextPropertyResolved();
        string IHyperlink.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
        long IHyperlink.TabIndex => _component.GetPropertyValueAsLong(ComponentProperty.TabIndex);
        /// <summary>
        /// Encoding is on by default and is turned off only when the DisableUrlEncoding permission
        /// flag is set.
        /// </summary>
        bool IUrlComponent.EnableUrlEncoding => !_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.DisableUrlEncoding);
        string IUrlComponent.Source
        {
            get
            {
                // While no URL is cached, each read fetches the resource again, skipping
                // ResourceID values of 0 or below. With nothing found, the unset field is returned
                // and the fetch repeats on the next read.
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

        string IHyperlink.GetRelValue()
        {
            StringBuilder sb = new StringBuilder();

            // Yields "noopener" unless the allowOpener permission flag is set, in which case the
            // rel value is an empty string.
            if (!_component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.allowOpener))
                sb.Append("noopener");

            return sb.ToString();
        }

        #endregion

    }
}
