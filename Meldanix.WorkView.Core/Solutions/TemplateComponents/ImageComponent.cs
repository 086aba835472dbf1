/*
 * Exposes a wrapped template component as an image: display name with a localized fallback, help
 * text, and the ID of the resource holding the image. Each member reads the component's stored
 * properties on every access, with nothing cached.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class ImageComponent : ComponentBase, IImage, IResourceContainer
    {
        private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

        public ImageComponent(IV3Component component,
            ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IWorkViewUtility workViewUtility)
            : base(component, workViewUtility)
        {
            _localizedConfigItemProvider = localizedConfigItemProvider;
        }

        #region IImage Implementation

        public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);
        /// <summary>
        /// Looks up a translation by the component's data source name and ID. Only a missing item
        /// falls back to DisplayName.
        /// </summary>
        string IImage.DisplayNameLocalized
        {
            get
            {
                ILocalizedConfigItem localizedItem = _localizedConfigItemProvider
                    .GetLocalizedExtraInfo(_component.DataSourceName, ConfigurationItemType.Localize_Component,
                        _component.ID);
                return localizedItem != null ? localizedItem.TranslatedValue : DisplayName;
            }
        }

        string IImage.HelpText => _component.GetHelpTextPropertyResolved();
        string IImage.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
        /// <summary>
        /// The resource ID is read straight from the ResourceID property, with no lookup or
        /// validation here.
        /// </summary>
        long IResourceContainer.ResourceID => _component.GetPropertyValueAsLong(ComponentProperty.ResourceID);

        #endregion

    }
}
