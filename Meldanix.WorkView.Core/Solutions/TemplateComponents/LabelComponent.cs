/*
 * Exposes a wrapped template component as a label, with its display name, a localized display name
 * and help text. Each value is read from the component or the localization provider on every
 * access, with nothing cached.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
    internal class LabelComponent : ComponentBase, ILabel
    {
        private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

        public LabelComponent(IV3Component component,
            ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IWorkViewUtility workViewUtility)
            : base(component, workViewUtility)
        {
            _localizedConfigItemProvider = localizedConfigItemProvider;
        }

        #region ILabel Implementation

        public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);
        /// <summary>
        /// Returns the translated value whenever an item exists for this component's data source
        /// and ID, even an empty one; otherwise it returns DisplayName.
        /// </summary>
        string ILabel.DisplayNameLocalized
        {
            get
            {
                ILocalizedConfigItem localizedItem = _localizedConfigItemProvider
                    .GetLocalizedExtraInfo(_component.DataSourceName, ConfigurationItemType.Localize_Component,
                        _component.ID);
                return localizedItem != null ? localizedItem.TranslatedValue : DisplayName;
            }
        }

        string ILabel.HelpText => _component.GetHelpTextPropertyResolved();
        string ILabel.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();

        #endregion

    }
}
