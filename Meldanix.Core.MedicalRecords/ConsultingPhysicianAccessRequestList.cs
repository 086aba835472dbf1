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
	/// A List of ConsultingPhysicianAccessRequest
	/// </summary>
	public class ConsultingPhysicianAccessRequestList : DataObjectList<ConsultingPhysicianAccessRequest>
	{
		/// <summary>
		/// Adds a request if no request with the same ID is in the list.
		/// </summary>
		/// <param name="item"></param>
		public override void Add(ConsultingPhysicianAccessRequest item)
		{
			// Duplicates are detected by request ID. A second item with the same ID is dropped
			// silently, and the first one added is kept.
			if (this.Find(item.ID) == null)
			{
				base.Add(item);
			}
		}	// end of Add()


		/// <summary>
		/// Return a subset of this that contains only the requests for the given consulting physician
		/// </summary>
		/// <param name="physicianUserID"></param>
		/// <returns></returns>
		public ConsultingPhysicianAccessRequestList GetSubsetForConsultingPhys(int physicianUserID)
		{
			ConsultingPhysicianAccessRequestList subset = new ConsultingPhysicianAccessRequestList();

			for (int i=0; i < this.Count; i++)
			{
				ConsultingPhysicianAccessRequest request = this[i];

				// The int argument is widened to long for the comparison. The subset holds the
				// same request objects as this list, not copies.
				if (request.ConsultingPhysicianID == physicianUserID)
				{
					subset.Add(request);
				}
			}

			return subset;
		}	//end of GetSubsetForConsultingPhys()
	}	//end of ConsultingPhysicianAccessRequestList()
}	//end of namespace
