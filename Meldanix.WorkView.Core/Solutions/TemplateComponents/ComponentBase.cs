/*
 * Shared base for the template component wrappers: it holds the stored component record and a
 * utility object, maps the common identity and layout fields straight through, and reads extra
 * values from the record's property bag. Derived classes add interfaces such as
 * IDataSourceContainer, IAddressable or IValueDataSourceContainer, and
 * GetReferencedConfigDataForSecurity discovers them by type tests to list every data source the
 * component references.
 */
using Meldanix.Common;
using Meldanix.WorkView.Extensions;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.WorkView.Core.Solutions.TemplateComponents
{
	internal class ComponentBase : IComponent
	{
		protected readonly IV3Component _component;
		private readonly IWorkViewUtility _workViewUtility;

		public ComponentBase(IV3Component component, IWorkViewUtility workViewUtility)
		{
			Guard.VerifyArgumentNotNull(component, nameof(component));
			Guard.VerifyArgumentNotNull(workViewUtility, nameof(workViewUtility));

			this._component = component;
			this._workViewUtility = workViewUtility;
		}

		long ICoreObjectIndexedById.ID => this._component.ID;
		long IComponent.ComponentID => this._component.ID;
		string IComponent.Name => this._component.Name;
		ComponentType IComponent.ComponentType => this._component.ComponentType;
		long? IComponent.ParentID => this._component.ParentID;
		long IComponent.Sequence => this._component.Sequence;
		string IComponent.SlotName => this._component.SlotName;
		/// <summary>
		/// Guid.Parse throws if the stored string is null or not a valid GUID.
		/// </summary>
		Guid IComponent.ComponentUUID => Guid.Parse(this._component.GetPropertyValueAsString(ComponentProperty.Guid));

		public string CSSClass => _component.GetPropertyValueAsString(ComponentProperty.CSSClass);
		/// <summary>
		/// Builds a new dictionary on each read; it is null when the record has no styles, and
		/// ToDictionary throws if two styles share a name.
		/// </summary>
		public IReadOnlyDictionary<string, string> Styles => _component.Styles?.ToDictionary(o => o.Name, o => o.Value);


		// override as needed to add more sub data sources
		public virtual IEnumerable<(ComponentDataSourceType Type, long Id)> GetReferencedConfigDataForSecurity()
		{
			// This is a lazy iterator, so these type tests and the StringToIDs call run only when
			// the result is enumerated. A DataSourceID of 0 means no data source and skips the
			// address IDs as well.
			if (this is IDataSourceContainer dsContainer && dsContainer.DataSourceID != 0)
			{
				yield return (dsContainer.DataSourceType, dsContainer.DataSourceID);

				// Do we have an address?
				if (this is IAddressable addressable)
				{
					var addressItems = this._workViewUtility.StringToIDs(addressable.DataAddress, false);
					foreach (var item in addressItems)
					{
						// Address IDs take the primary data source's type; e.g. type T, ID 12 and
						// an address resolving to 3 and 4 yields (T,12), (T,3), (T,4). Repeated
						// IDs are not removed.
						yield return (dsContainer.DataSourceType, item);
					}
				}
			}

			//do we have a value data source?
			if (this is IValueDataSourceContainer dsValueContainer && dsValueContainer.ValueDataSourceID != 0)
			{
				// Checked apart from the primary data source, so a component with only a value
				// data source still yields one entry.
				yield return (dsValueContainer.ValueDataSourceType, dsValueContainer.ValueDataSourceID);
			}
		}
	}
}
