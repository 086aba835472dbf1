/*
 * Wraps a stored form-template component record as a button, reading each value from the record's
 * properties on every access rather than caching it. The localized display name is looked up in
 * the localized config provider and falls back to the plain display name. The click script ID is
 * found by scanning the record's scripts. Data source values feed the security enumeration in
 * ComponentBase.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;
using System.Linq;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
	internal class ButtonComponent : ComponentBase, IButton
	{
		private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

		public ButtonComponent(IV3Component component, ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
		{
			_localizedConfigItemProvider = localizedConfigItemProvider;
		}

		public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);

		string IButton.DisplayNameLocalized
		{
			get
			{
				// The lookup is keyed by data source name, the form-template-component item type
				// and the component ID, and is repeated on every read.
				var localizedText = _localizedConfigItemProvider.GetLocalizedExtraInfo(this._component.DataSourceName,
					ConfigurationItemType.FormTemplateComponent, this._component.ID);

				// A null result means no translation exists, so the untranslated DisplayName
				// property value is used instead.
				return localizedText != null ? localizedText.TranslatedValue : this.DisplayName;
			}
		}


		string IButton.HelpText => _component.GetHelpTextPropertyResolved();
		string IButton.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
		long IButton.TabIndex => _component.GetPropertyValueAsLong(ComponentProperty.TabIndex);
		/// <summary>
		/// The stored long is cast to the enum without a range check, so an unknown number passes
		/// through as an unnamed enum value.
		/// </summary>
		ComponentDataSourceType IDataSourceContainer.DataSourceType => (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.DataSourceType);
		long IDataSourceContainer.DataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.DataSourceID);

		long IButton.OnClickScriptID
		{
			get
			{
				long result = 0;
				// Only the first OnClick script counts if several exist.
				var script = _component.Scripts.FirstOrDefault(x => x.EventType == ComponentScriptEventType.OnClick);
				// With no OnClick script the result stays 0.
				if (script != default)
				{
					result = script.ID;
				}
				return result;
			}
		}
	}
}
