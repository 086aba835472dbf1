/*
 * Wraps a stored component record as a datagrid column, exposing its data source, value data
 * source, data address and the behavior, permission and UI bits that set how the column edits.
 * Each member reads the record on access. Its data source and value data source IDs feed the
 * security enumeration in ComponentBase when they are nonzero.
 */
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
	internal class DatagridColumnComponent : ComponentBase, IDatagridColumnComponent
	{
		public DatagridColumnComponent(IV3Component component, IWorkViewUtility workViewUtility) : base(component, workViewUtility)
		{
		}

		/// <summary>
		/// Cast straight from the stored long with no range check.
		/// </summary>
		ComponentDataSourceType IDataSourceContainer.DataSourceType => (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.DataSourceType);
		long IDataSourceContainer.DataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.DataSourceID);
		/// <summary>
		/// The editor-style behavior bits are tested separately, so the code does not stop more
		/// than one of them from being true.
		/// </summary>
		bool IDatagridColumnComponent.IsDropDown => _component.GetComponentBehaviorsFlagIsSet(ComponentFieldBehaviors.DropDown);
		bool IDatagridColumnComponent.IsLookup => _component.GetComponentBehaviorsFlagIsSet(ComponentFieldBehaviors.Lookup);
		bool IDatagridColumnComponent.IsAutoComplete => _component.GetComponentBehaviorsFlagIsSet(ComponentFieldBehaviors.AutoComplete);
		bool IDatagridColumnComponent.IsRadioButtons => _component.GetComponentBehaviorsFlagIsSet(ComponentFieldBehaviors.RadioButtons);
		bool IDatagridColumnComponent.AllowCreate => _component.GetComponentPermissionFlagIsSet(ComponentPermissionFlags.AllowCreate);
		/// <summary>
		/// UI flag bits, like the behavior bits, are read one at a time and do not depend on each
		/// other.
		/// </summary>
		bool IDatagridColumnComponent.IsMultiFieldAutoComplete => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsMultiFieldAutoComplete);
		bool IDatagridColumnComponent.IsReadOnly => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsReadOnly);
		bool IDatagridColumnComponent.IsRequired => _component.GetComponentUIFlagIsSet(ComponentUIFlags.IsRequired);
		ComponentDataSourceType IValueDataSourceContainer.ValueDataSourceType => (ComponentDataSourceType)_component.GetPropertyValueAsLong(ComponentProperty.ValueDataSourceType);
		/// <summary>
		/// A nonzero ID makes ComponentBase report this value data source alongside the column's
		/// primary one.
		/// </summary>
		long IValueDataSourceContainer.ValueDataSourceID => _component.GetPropertyValueAsLong(ComponentProperty.ValueDataSourceID);
		string IDataAddress.DataAddress => _component.GetPropertyValueAsString(ComponentProperty.DataAddress);
	}
}
