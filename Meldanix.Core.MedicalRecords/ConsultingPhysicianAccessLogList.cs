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
	/// List of <see cref="ConsultingPhysicianAccessLog"/>
	/// </summary>
	public class ConsultingPhysicianAccessLogList : DataObjectList<ConsultingPhysicianAccessLog>
	{
		/// <summary>
		/// Gets a subset of consulting physician access for a specific physician
		/// </summary>
		/// <param name="physicianID">The ID of the consulting physician to get access for</param>
		/// <returns>A <see cref="ConsultingPhysicianAccessLogList"/> containing access to the
		/// chart for the consulting physician</returns>
		public ConsultingPhysicianAccessLogList GetSubsetForPhysician(long physicianID)
		{
			// The new list shares its items with this list, and their order is kept.
			ConsultingPhysicianAccessLogList accessForPhysician = new ConsultingPhysicianAccessLogList();

			for (int index = 0; index < this.Count; index++)
			{
				ConsultingPhysicianAccessLog access = this[index];
				// Matching is by physician ID alone, and no match gives an empty list.
				if (access.ConsultingPhysicianID == physicianID)
				{
					accessForPhysician.Add(access);
				}
			}

			return accessForPhysician;
		}
	}
}
