/*
 * Represents one HL7 field as a value plus a collection of child components, and writes them out
 * as delimited text. FillInGaps adds empty components for missing component positions and then
 * recurses into every component. Sort sorts each component first and then orders the components by
 * ComponentId. Build appends the field value and then each component in collection order. Gap
 * filling appends the new components at the end of the collection, so Sort has to run before Build
 * for them to land in their numeric positions.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Message
{
	internal sealed class Field : MutableComponentBase
	{
		public ICollection<Component> Components { get; private set; }

		#region Constructors

		/// <summary>
		/// Both constructors call this, so Components is never null once a Field exists.
		/// </summary>
		private void initialize()
		{
			Components = new Collection<Component>();
		}

		public Field(long fieldId, long componentId = 1L, long subcomponentId = 1L)
			: base(fieldId, componentId, subcomponentId)
		{
			initialize();
		}

		public Field(IComponentData component)
			: base(component)
		{
			initialize();
		}

		#endregion

		#region Overrides of MutableComponentBase

		/// <summary>
		/// Adds empty components from 2 up to the highest ID, then fills each component's
		/// subcomponents. Duplicate component IDs make ToDictionary throw.
		/// </summary>
		public override void FillInGaps()
		{
			// A field without components gets no placeholders, and Max below would throw on an
			// empty collection.
			if(Components.Count == 0)
			{
				return;
			}

			ICollection<Component> fill = new Collection<Component>();
			// Example: components 2 and 4 give a maximum of 4, so the loop adds one empty
			// component with ID 3.
			long maxComponentId = Components.Max(c => c.ComponentId);
			var comparisonComponents = Components.ToDictionary((c) => c.ComponentId);
			for(long i = 2L; i <= maxComponentId; i++)
			{
				if(!comparisonComponents.ContainsKey(i))
				{
					var unknownComponent = new ComponentData()
					{
						FieldId = FieldId,
						ComponentId = i
					};
					fill.Add(new Component(unknownComponent));
				}
			}

			foreach(var f in fill)
			{
				Components.Add(f);
			}

			// This loop also reaches the placeholders added just above, so they get their own
			// subcomponent gaps filled.
			foreach(Component item in Components)
			{
				item.FillInGaps();
			}
		}

		/// <summary>
		/// Writes the field value, then "^" before each component.
		/// </summary>
		public override void Build(StringBuilder builder)
		{
			builder.Append(Value);
			foreach(Component item in Components)
			{
				builder.Append('^');
				item.Build(builder);
			}
		}

		/// <summary>
		/// Sorts children first, then reorders the components by ComponentId.
		/// </summary>
		public override void Sort()
		{
			foreach(Component item in Components)
			{
				item.Sort();
			}
			Components = Components.OrderBy(h => h.ComponentId).ToList();
		}

		#endregion
	}
}
