using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Provides Access to Medical Record History
	/// </summary>
	public class MedicalRecordHistory : Meldanix.Core.Healthcare.MedicalRecordHistory
	{
		/// <summary>
		/// Constructor for MedicalRecordHistory
		/// </summary>
		public MedicalRecordHistory()
		{ }

		/// <summary>
		/// Constructor for MedicalRecordHistory from MedicalRecordHistory Table
		/// </summary>
		public MedicalRecordHistory( FenteLor.medrechistory history ) : base( history )
		{
        }

		/// <summary>
		/// Removes the history entries of a previous medical record number
		/// for the given assigning authority.
		/// </summary>
		public static void UnLinkMRN( Session session, string prevmedrecID, string hl7root )
		{
			// Deletes every history row for this previous number under the given hl7root. Nothing
			// here checks that such rows exist.
			MedicalRecordHistoryDataAccess da = new MedicalRecordHistoryDataAccess( session.DataSourceName );
			da.deletePrevMedRecs( prevmedrecID, hl7root );
		}

		/// <summary>
		/// Returns MPI if merged that is associated with the identifier
		/// </summary>
		internal static IRelatedPatientRecords GetMasterPatientIndexFromMergedIdentifer( Session session, IMedRecExternalID identifer )
		{
			// Returns the patient index that the identifier was merged into, as worked out by the
			// data access layer.
			MedicalRecordHistoryDataAccess dataAccess = new MedicalRecordHistoryDataAccess( session.DataSourceName );
			return dataAccess.GetMasterPatientIndexFromMergedIdentifier( session, identifer );
        }
	}
}
