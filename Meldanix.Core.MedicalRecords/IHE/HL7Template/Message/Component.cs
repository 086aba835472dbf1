/*
 * Represents one HL7 component: its own value plus a list of subcomponents, which it can pad with
 * empty entries, sort, and write out with '&' separators.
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
	internal sealed class Component : MutableComponentBase
	{
		public ICollection<Subcomponent> Subcomponents { get; private set; }

		#region Constructors

		private void initialize()
		{
			Subcomponents = new Collection<Subcomponent>();
		}

		public Component(long fieldId, long componentId, long subcomponentId = 1L)
			: base(fieldId, componentId, subcomponentId)
		{
			initialize();
		}

		public Component(IComponentData component)
			: base(component)
		{
			initialize();
		}

		#endregion

		#region Overrides of MutableComponentBase

		public override void FillInGaps()
		{
			if(Subcomponents.Count == 0)
			{
				return;
			}

			ICollection<Subcomponent> fill = new Collection<Subcomponent>();
			// Gaps are filled from 2 up to the highest subcomponent number, so with subcomponents
			// 2 and 4 present, an empty subcomponent 3 is added. ToDictionary throws if two
			// subcomponents share a number.
			long maxSubcomponentId = Subcomponents.Max((s) => s.SubcomponentId);

			var comparisonSubcomponents = Subcomponents.ToDictionary((s)=>s.SubcomponentId);
			for(long i = 2L; i <= maxSubcomponentId; i++)
			{
				if(!comparisonSubcomponents.ContainsKey(i))
				{
					var unknownField = new ComponentData()
					{
						FieldId = FieldId,
						ComponentId = ComponentId,
						SubcomponentId = i
					};
					fill.Add(new Subcomponent(unknownField));
				}
			}

			// Padding entries are appended after the existing ones, so Sort must run afterwards
			// for Build to write them in order.
			foreach(Subcomponent f in fill)
			{
				Subcomponents.Add(f);
			}
		}
		public override void Build(StringBuilder builder)
		{
			// With the value "A" and subcomponents "B" and "C", this writes "A&B&C"; with no
			// subcomponents it writes only "A".
			builder.Append(Value);
			foreach(Subcomponent item in Subcomponents)
			{
				builder.Append('&');
				item.Build(builder);
			}
		}

		public override void Sort()
		{
			Subcomponents = Subcomponents.OrderBy(h => h.SubcomponentId).ToList();
		}

		#endregion
	}
}
