using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// List of <see cref="ConsultingPhysicianAccess"/>
	/// </summary>
	public class ConsultingPhysicianAccessList : DataObjectList<ConsultingPhysicianAccess>
	{
		/// <summary>
		/// Gets a subset of consulting physician access for a specific physician
		/// </summary>
		/// <param name="physicianID">The ID of the consulting physician to get access for</param>
		/// <returns>A <see cref="ConsultingPhysicianAccessList"/> containing access to the
		/// chart for the consulting physician</returns>
		public ConsultingPhysicianAccessList GetSubsetForPhysician(long physicianID)
		{
			// The returned list is new, but it holds the same access objects, so edits made
			// through it change the items in this list too.
			ConsultingPhysicianAccessList accessForPhysician = new ConsultingPhysicianAccessList();

			for (int index = 0; index < this.Count; index++)
			{
				ConsultingPhysicianAccess access = this[index];
				// Entries are matched by physician ID only, and their original order is kept. No
				// physician gives an empty list.
				if (access.ConsultingPhysicianID == physicianID)
				{
					accessForPhysician.Add(access);
				}
			}

			return accessForPhysician;
		}
	}
}
