using System;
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
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.MedicalRecords.ROI.Search;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.ROI
{
	/// <summary>
	/// Contains all business rules and functionality required to create or fulfill (initial save) a request
	/// </summary>
	internal class CreateOrFulfillModule : ROIPermissionsModuleBase
	{
    #region CreateOrFulfillModule( Session session )
    /// <summary>
    /// Constructs a new CreateOrFulfillModule
    /// </summary>
    /// <param name="session">The user's session</param>
    internal CreateOrFulfillModule( Session session ) : base( session, new[] { ROIPrivilegeType.Create, ROIPrivilegeType.Fulfill } ) { }
    #endregion

    #region CheckForPatientMismatch()
    /// <summary>
    /// Checks if any of the supplied chart ids/doc ids contain documents belonging to a patient other than
    /// the patient(s) the request is currently being made for. Also does the check if no charts/docs have been provided
    /// to see if we need to present a warning message when there are no request items that
    /// match the criteria provided
    /// </summary>
    /// <param name="requestElement">The in-progress request</param>
    /// <param name="chartIds">The chart ids</param>
    /// <param name="documentIds">The doc ids</param>
    /// <param name="message">A localized informational message</param>
    /// <param name="containsMismatch">Whether or not the mismatch exists</param>
    public void CheckForPatientMismatch( Element requestElement, IEnumerable<long> chartIds, IEnumerable<long> documentIds, out string message, out bool containsMismatch )
    {
      // Requires the Create or Fulfill privilege, as set in this module's constructor.
      var request = GetRequest( requestElement );

      bool existing;
      containsMismatch = request.CheckPatientMismatch( chartIds, documentIds, out existing );

      // The message stays empty when there is no mismatch.
      message = string.Empty;
      if( containsMismatch )
      {
        // The two messages separate a mismatch in documents already on the request from one among
        // newly supplied charts and documents.
        if( existing )
        {
          message = Strings.GetString( "STR_RC_ROI_DOCUMENTS_HAVE_DIFFERENT_PATIENT_ID" );
        }
        else
        {
          message = Strings.GetString( "STR_RC_ROI_NEW_DOCUMENTS_HAVE_DIFFERENT_PATIENT_ID" );
        }
      }
    }
    #endregion

    #region PatientSearch( ROISearchFieldList searchFields )
    /// <summary>
    /// Attempts to find a unique set of patients that match the provided search fields
    /// </summary>
    /// <param name="searchFields">The search fields to search by</param>
    /// <returns>A list of MPIs with no duplication, an associated list of medical records, and a flag indicating if more results were found than the configured maximum limit</returns>
    internal
      ( MasterPatientIndexList mpis, MedicalRecordList mrs, bool maxResultsExceeded )
      PatientSearch( ROISearchFieldList searchFields )
    {
      bool maxResultsExceeded;
      // maxResultsExceeded shows that the search hit the configured limit, so the MPI list may be
      // incomplete.
      var mpis = MedicalRecordSearchProvider.Search( Session, searchFields, out maxResultsExceeded );
      // Medical records are fetched for the returned MPIs only, so they follow the same
      // truncation.
      var mrs = MedicalRecordSearchProvider.GetMedRecsForMasterPatientIndexes( Session, mpis );

      return ( mpis, mrs, maxResultsExceeded );
    }
    #endregion

    #region GetRequesters()
    /// <summary>
    /// Gets the list of ROIRequesters
    /// </summary>
    /// <returns>The list of requesters</returns>
    public ROIRequesterList GetRequesters() =>
      ROIRequester.GetRequesters( Session );
    #endregion
  }
}
