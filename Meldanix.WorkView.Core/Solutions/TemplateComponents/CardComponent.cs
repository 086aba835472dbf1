/*
 * Wraps a stored component record as a card and exposes its display name, a localized display name
 * that falls back to the plain one, and the resolved help texts, all read fresh on each access.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
	internal class CardComponent : ComponentBase, ICard
	{
		private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

		public CardComponent(IV3Component component, ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
		{
			_localizedConfigItemProvider = localizedConfigItemProvider;
		}

		public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);

		string ICard.DisplayNameLocalized
		{
			get
			{
				// Queried on every read with the data source name, form-template-component type
				// and component ID; nothing is cached.
				var localizedText = _localizedConfigItemProvider.GetLocalizedExtraInfo(this._component.DataSourceName,
					ConfigurationItemType.FormTemplateComponent, this._component.ID);

				// Falls back to the raw DisplayName property when the provider has no translation.
				return localizedText != null ? localizedText.TranslatedValue : this.DisplayName;
			}
		}

		string ICard.HelpText => _component.GetHelpTextPropertyResolved();
		string ICard.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
	}
}
