/*
 * Adds no state or logic of its own: both constructors pass straight through to ComponentBase, and
 * the two abstract operations are left entirely to subclasses.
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
namespace Meldanix.Core.MedicalRecords.IHE.HL7Template.Base
{
	/// <summary>
	/// Component base whose subclasses must support reordering their parts and filling missing
	/// positions.
	/// </summary>
	public abstract class MutableComponentBase : ComponentBase
	{
		/// <summary>
		/// Builds from existing component data, handing it to ComponentBase unchanged.
		/// </summary>
		public MutableComponentBase( Interfaces.IComponentData component )
			: base( component )
		{
		}

		/// <summary>
		/// Builds from the three ids alone, passed to ComponentBase in field, component,
		/// subcomponent order.
		/// </summary>
		public MutableComponentBase( long fieldId, long componentId, long subcomponentId )
			: base( fieldId, componentId, subcomponentId )
		{
		}

		public abstract void Sort();

		public abstract void FillInGaps();
	}
}
