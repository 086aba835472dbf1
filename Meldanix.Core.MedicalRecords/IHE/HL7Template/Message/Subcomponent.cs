/*
 * Represents the leaf of the message tree: a single value with its field, component and
 * subcomponent IDs and no children of its own. It overrides only Build, so any other behaviour
 * comes from ComponentBase. Its constructors pass either existing component data or bare positions
 * straight to that base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
using System.Text;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Base;
using Meldanix.Core.MedicalRecords.IHE.HL7Template.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Message
{
	internal sealed class Subcomponent : ComponentBase
	{
		#region Constructors

		public Subcomponent(IComponentData component)
			: base(component)
		{
		}

		public Subcomponent(long fieldId, long componentId, long subcomponentId)
			: base(fieldId, componentId, subcomponentId)
		{
		}

		#endregion

		#region Overrides of ComponentBase

		/// <summary>
		/// The value is written exactly as stored, because escaping happens before the value
		/// reaches the segment.
		/// </summary>
		public override void Build(StringBuilder builder)
		{
			builder.Append(Value);
		}

		#endregion
	}
}
