/*
 * Reads, updates and deletes one submission set by its ID.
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
using Meldanix.Common.Core.MedicalRecords.IHE;

namespace Meldanix.Core.MedicalRecords.IHE.Data.Interfaces
{
	/// <summary>
	/// Submission sets by ID, with updates to availability status.
	/// </summary>
	public interface ISubmissionSetDataAccess
	{
		/// <summary>
		/// Returns the concrete IHESubmissionSet type, not an interface.
		/// </summary>
		IHESubmissionSet FromID(long ID);
		/// <summary>
		/// Changes only the availability status; the rest of the set is left as stored.
		/// </summary>
		void UpdateAvailabilityStatus(long ID, AvailabilityStatusType availabilityStatus);
		void Delete(long ID);
	}
}
