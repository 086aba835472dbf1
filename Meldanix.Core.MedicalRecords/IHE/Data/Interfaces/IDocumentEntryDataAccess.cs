/*
 * Declares public data access for IHE document entries. It loads them by database ID, entry UUID
 * or unique ID, updates availability, status or a flag, deletes them, and checks a unique ID for
 * conflicts.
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
	public interface IDocumentEntryDataAccess
	{
		Meldanix.Core.MedicalRecords.IHE.Interfaces.IDocumentEntry FromID(long ID);
		void UpdateDocumentAvailability(long ID, DocumentAvailabilityType status);
		void UpdateAvailabiltyStatus(long ID, AvailabilityStatusType status);
		void Delete(long ID);
		/// <summary>
		/// The parameter order differs here: the flag value comes first and the ID second, while
		/// the other update methods take the ID first.
		/// </summary>
		void UpdateFlag(long flag, long ID);
		Meldanix.Core.MedicalRecords.IHE.Interfaces.IDocumentEntry FromEntryUUID(string entryUUID);
		Meldanix.Core.MedicalRecords.IHE.Interfaces.IDocumentEntry FromUniqueID(string documentUniqueID);
		/// <summary>
		/// The parameter is a full IDocumentEntry, not a string.
		/// </summary>
		bool IsConflictingUniqueId(Meldanix.Core.MedicalRecords.IHE.Interfaces.IDocumentEntry documentUniqueID);
	}
}
