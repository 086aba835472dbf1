/*
 * Wraps a stored component record as a data presenter, turning its property bag into typed
 * settings. Most boolean members each test one bit in one of three flag sets, UI, permission or
 * behavior, through the component extensions, while IDs, types and addresses are read as raw
 * property values. Because the class implements both IDataSourceContainer and
 * IValueDataSourceContainer, the base security enumeration yields its primary data source and its
 * value data source whenever their IDs are nonzero. The localized display name uses the provider
 * and falls back to the plain name.
 */
using Meldanix.WorkView.CoreAbstractions.Meldanix.Core;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
	internal class DataPresenterComponent : ComponentBase, IDataPresenter
	{
		private readonly ICoreAbsLocalizedConfigItemProvider _localizedConfigItemProvider;

		public DataPresenterComponent(IV3Component component, ICoreAbsLocalizedConfigItemProvider localizedConfigItemProvider,
			IWorkViewUtility workViewUtility) : base(component, workViewUtility)
		{
			_localizedConfigItemProvider = localizedConfigItemProvider;
		}

		public string DisplayName => _component.GetPropertyValueAsString(ComponentProperty.DisplayName);

		string IDataPresenter.DisplayNameLocalized
		{
			get
			{
				// Uses the same keys as the other components: data source name,
				// form-template-component type and component ID.
				var localizedText = _localizedConfigItemProvider.GetLocalizedExtraInfo(this._component.DataSourceName,
					ConfigurationItemType.FormTemplateComponent, this._component.ID);

				// A null lookup result means no translation, so the raw DisplayName property is
				// returned.
				return localizedText != null ? localizedText.TranslatedValue : this.DisplayName;
			}
		}

		string IDataPresenter.HelpText => _component.GetHelpTextPropertyResolved();
		string IDataPresenter.HelpTextLocalized => _component.GetHelpTextLocalizedPropertyResolved();
		long IDataPresenter.TabIndex => _component.GetPropertyValueAsLong(ComponentProperty.TabIndex);
		bool IDataPresenter.IsLabelVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsLabelVisible);


		/// <summary>
		/// The stored number is cast without validation; values outside the enum survive as unnamed
		/// members.
		/// </summary>
		ComponentDataSourceType IDataSourceContainer.DataSourceType => (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.DataSourceType);
		/// <summary>
		/// A value of 0 tells ComponentBase that there is no primary data source to report.
		/// </summary>
		long IDataSourceContainer.DataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.DataSourceID);

		ComponentDataSourceType IValueDataSourceContainer.ValueDataSourceType => (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.ValueDataSourceType);
		/// <summary>
		/// A nonzero value here adds a separate entry to the security enumeration, tagged with
		/// ValueDataSourceType.
		/// </summary>
		long IValueDataSourceContainer.ValueDataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.ValueDataSourceID);

		/// <summary>
		/// The UI flags are independent bits, so any combination can be true at once.
		/// </summary>
		bool IDataPresenter.IsRowNumbersVisible => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsRowNumbersVisible);
		bool IDataPresenter.IsConstrainedToParent => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsConstrainedToParent);
		bool IDataPresenter.IsDataLoadedByDefault => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsDataLoadedByDefault);
		bool IDataPresenter.IsEditOnByDefault => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsEditOnByDefault);
		bool IDataPresenter.IsAutoSaveParent => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsAutoSaveParent);

		/// <summary>
		/// Each permission below tests a single bit of the component's permission flags; none
		/// depends on another.
		/// </summary>
		bool IDataPresenter.AllowCreate => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowCreate);
		bool IDataPresenter.AllowAddExisting => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowAddExisting);
		bool IDataPresenter.AllowDelete => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowDelete);
		bool IDataPresenter.AllowEdit => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowEdit);
		bool IDataPresenter.AllowDisplayInNewWindow => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowDisplayInNewWindow);
		bool IDataPresenter.AllowPrint => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowPrint);
		bool IDataPresenter.AllowRefresh => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowRefresh);
		bool IDataPresenter.AllowExportDataToExcel => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowExportDataToExcel);
		bool IDataPresenter.AllowSelectAll => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowSelectAll);
		bool IDataPresenter.AllowFullScreen => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowFullScreen);
		bool IDataPresenter.AllowFiltering => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowFiltering);
		bool IDataPresenter.AllowUserOverrides => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowUserOverrides);
		bool IDataPresenter.AllowRetrieveAll => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowRetrieveAll);
		bool IDataPresenter.AllowDetach => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowDetach);

		/// <summary>
		/// Reports whether the DisableChildObjectSelection behavior bit is set; no other bit is
		/// consulted.
		/// </summary>
		bool IDataPresenter.IsSameClassAssociation => _component.GetComponentBehaviorsFlagIsSet(ComponentDataPresenterBehaviors.DisableChildObjectSelection);
		string IDataPresenter.LinkedDataAddress => _component.GetPropertyValueAsString(ComponentProperty.LinkedDottedAddress);
		string IDataPresenter.SourceDataAddress => _component.GetPropertyValueAsString(ComponentProperty.SourceDottedAddress);
		/// <summary>
		/// Resizing is stored as a permission bit, although it is exposed through IResizable.
		/// </summary>
		bool IResizable.AllowResizing => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowResize);
		/// <summary>
		/// Returns the whole stored Behaviors value, so callers can test bits that have no property
		/// of their own.
		/// </summary>
		long IDataPresenter.BehaviorFlags => _component.GetPropertyValueAsLong(ComponentProperty.Behaviors);
	}
}
