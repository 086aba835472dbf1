/*
 * Carries out the fulfillment side of release-of-information requests: completing, releasing,
 * reverting and assigning requests, gathering patients, charts and document types, pricing a
 * request, and managing VPD document items. The base constructor checks the FulfillROI privilege,
 * so an instance can only be created for a session that holds it. Methods that work on one request
 * load it through the base GetRequest overloads, which throw for a missing request and verify
 * access, then act on that request object and return it or a value derived from it. The remaining
 * methods pass the session straight to static data-layer calls and return their results.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.Healthcare;
using Meldanix.Core.ReportCapture;
using Meldanix.Data.Legacy;
using static Meldanix.EnumerableUtils;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.MedicalRecords.ROI
{
    internal class FulfillModule : ROIPermissionsModuleBase
    {
        /// <summary>
        /// Passing FulfillROI to the base constructor makes construction throw
        /// SessionDoesNotHaveRightsException when the session lacks that privilege.
        /// </summary>
        internal FulfillModule( Session session )
            : base( session, ROIPrivilegeType.FulfillROI )
        {
        }

        /// <summary>
        /// Reruns the completion actions for a request that is already Completed; any other status
        /// throws MedicalRecordsException naming the localized status.
        /// </summary>
        public ROIRequest RunCompletionActions( long requestID )
        {
            var request = this.GetRequest( requestID );

            if( request.Status != ROIRequestStatus.Completed )
                throw new MedicalRecordsException( string.Format( "Cannot run the completion actions on the request in the '{0}' status", request.Status.LocalizeString() ) );

            // Clearing the workflow and HL7 sent flags is the only difference from a first
            // completion, which calls CompleteWithActions without touching them.
            request.IsSentToWorkflow = false;
            request.IsSentToHL7 = false;
            request.CompleteWithActions();
            return request;
        }


        /// <summary>
        /// Only Assigned, Late and AdHoc requests can be completed. For example, a request already
        /// in Completed throws here and must go through RunCompletionActions instead.
        /// </summary>
        public ROIRequest CompleteWithActions( long requestID )
        {
            var request = this.GetRequest( requestID );

            if( request.Status != ROIRequestStatus.Assigned && request.Status != ROIRequestStatus.Late && request.Status != ROIRequestStatus.AdHoc )
                throw new MedicalRecordsException( string.Format( "Cannot complete request in the '{0}' status", request.Status.LocalizeString() ) );

            // The full packet is archived only when all three conditions hold: a packet exists
            // (PacketID > 0), the facility has ArchiveFullPacket set, and the request does not
            // create multiple packets. Because of short-circuiting, the facility is looked up only
            // when a packet exists. Archiving happens before the completion actions run.
            if( request.PacketID > 0 && ROIFacility.FromID( Session, request.FacilityID ).ArchiveFullPacket && !request.CreateMultiplePackets )
                request.MarkFullPacketArchived();

            request.CompleteWithActions();
            return request;
        }

        /// <summary>
        /// Records whether the request was printed and exported, then applies the same
        /// packet-archiving rule as CompleteWithActions.
        /// </summary>
        public ROIRequest MarkReleased( long requestID, bool requestPrinted, bool requestExported )
        {
            var request = this.GetRequest( requestID );
            request.MarkReleased( requestPrinted, requestExported );

            // The status is read after MarkReleased, so archiving depends on the status that call
            // leaves; a request that is not Completed at that point is never archived here.
            if( request.PacketID > 0 && request.Status == ROIRequestStatus.Completed
                && ROIFacility.FromID( Session, request.FacilityID ).ArchiveFullPacket && !request.CreateMultiplePackets )
            {
                request.MarkFullPacketArchived();
            }
            return request;
        }

        /// <summary>
        /// Gets the med recs for patients.
        /// </summary>
        /// <param name="selectedMpiIds">The selected MPI ids.</param>
        public MedicalRecordList GetMedicalRecordsForPatients( IEnumerable<long> selectedMpiIds )
        {
            // Loads the medical records for the given MPI IDs in one list call.
            return MedicalRecord.FromMPIIDList( Session, selectedMpiIds );
        }

        /// <summary>
        /// Gets the charts and whether or not any of the charts are sensitive.
        /// </summary>
        /// <param name="mrNumbers">The mr numbers.</param>
        internal (ChartList charts, bool documentsFiltered) GetChartsForMedicalRecords( IEnumerable<long> mrNumbers )
        {
            // The tuple elements are evaluated left to right, so the chart lookup assigns the out
            // flag before it is read as the second element.
            bool valueDocumentsFiltered;
            return (
                ChartList.GetROIAuthorizedChartsByMRN( this.Session, mrNumbers, out valueDocumentsFiltered ),
                valueDocumentsFiltered );
        }

        /// <summary>
        /// Gets the available doc types.
        /// </summary>
        /// <param name="selectedChartIds">The selected chart ids.</param>
        /// <param name="selectedMpiIds">The selected MPI ids.</param>
        internal IList<DocumentType> GetAvailableDocTypes( IEnumerable<long> selectedChartIds, IEnumerable<long> selectedMpiIds )
        {
            // Document types come from up to four sources, in this order: chart items,
            // patient-level documents of the selected charts, non-chart patient documents of the
            // selected MPIs, and, when enabled, external document types.
            IList<DocumentType> documentTypes = new List<DocumentType>();
            var docTypeIDList = ChartXItemData.GetDistinctDocumentTypeIDsForCharts( this.Session, selectedChartIds );
            foreach( var documentTypeID in docTypeIDList )
            {
                documentTypes.Add( DocumentType.FromID( this.Session.DataSourceName, documentTypeID ) );
            }

            // Get patient level doc types
            ChartList charts = Chart.GetChartsNoMRControlSys( this.Session, selectedChartIds );
            MedicalRecordList tempMedRecList = new MedicalRecordList();

            foreach( Chart thisChart in charts )
            {
                if( !tempMedRecList.Contains( thisChart.MedicalRecord ) )
                {
                    tempMedRecList.Add( thisChart.MedicalRecord );
                }

                // Patient-level types are added with no Contains check, so a type already taken
                // from the chart items can be listed again. Only the non-chart loop below checks
                // before adding.
                foreach( var medRecDoc in MedicalRecordsDocument.GetPatientLevelDocuments( thisChart ) )
                {
                    documentTypes.Add( DocumentType.FromID( Session.DataSourceName, medRecDoc.DocumentTypeID ) );
                }
            }

            // Get patient document types
            foreach( var medRecDoc in MedicalRecordsDocument.GetNonChartPatientDocuments( this.Session, selectedMpiIds ) )
            {
                // Whether this check finds an existing entry depends on how DocumentType defines
                // equality, because each FromID call returns its own object.
                if( !documentTypes.Contains( DocumentType.FromID( Session.DataSourceName, medRecDoc.DocumentTypeID ) ) )
                {
                    documentTypes.Add( DocumentType.FromID( Session.DataSourceName, medRecDoc.DocumentTypeID ) );
                }
            }

            var roiSettings = ROISystemSettings.GetROISystemSettings( Session.DataSourceName );
            // When external document gathering is enabled, every medical-records document type ID
            // is passed to ReportCaptureAPI.FilterDocTypes. Each ID it returns is added, also
            // without a duplicate check.
            if( roiSettings.EnableGatherExternalDoc )
            {
                var docTypes = MedicalRecordsDocumentType.GetDocumentTypes( this.Session ).Convert( d => { return d.ID; } );
                foreach( var docType in ReportCaptureAPI.FilterDocTypes( this.Session, docTypes.ToList() ) )
                {
                    documentTypes.Add( DocumentType.FromID( this.Session.DataSourceName, docType ) );
                }
            }
            return documentTypes;
        }

        /// <returns> Returns a match list of mpi, any community records found, and whether or not any documents were filtered. </returns>
        internal (MasterPatientIndexList matchingMpi, MedicalRecordList communityMatchingMedRecs, bool documentsFilteredOut) PatientSearch(
            Search.ROISearchFieldList searchFields )
        {
            // The search reports whether documents were filtered. The community medical records
            // are then looked up for exactly the MPI matches the search returned.
            bool valueDocumentsFiltered = false;
            var matchingMpi = Search.MedicalRecordSearchProvider.Search( this.Session, searchFields, out valueDocumentsFiltered );
            var communityMatchingMedRecords = Search.MedicalRecordSearchProvider.GetMedRecsForMasterPatientIndexes( Session, matchingMpi );
            return (matchingMpi, communityMatchingMedRecords, valueDocumentsFiltered);
        }

        /// <summary>
        /// Reverts to initiated.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        public Meldanix.Common.MedicalRecords.ROI.ROIPacketStatus RevertToInitiated( long requestID )
        {
            // Returns the request's packet status after the revert, not the request itself.
            var request = this.GetRequest( requestID );
            request.RevertToInitiated();
            return request.GetPacketStatus();
        }

        /// <summary>
        /// Sorts the attachments.
        /// </summary>
        /// <param name="requestType">Type of the request.</param>
        public ROIRequest SortAttachments( RequestType requestType, Element element )
        {
            // The request is built from the element, which merges the element's data and checks
            // access. Its documents are then sorted using the caller's request type, the request's
            // own SortType, and an empty ID list.
            var roiRequest = this.GetRequest( element );
            roiRequest.Documents.Sort( this.Session, requestType, roiRequest.SortType, Enumerable.Empty<long>() );
            return roiRequest;
        }

        /// <summary>
        /// Purges the billing statement.
        /// </summary>
        /// <param name="documentID">The document ID.</param>
        public void PurgeBillingStatement( long documentID )
        {
            RequestItem.PurgeBillingStatement( this.Session, documentID );
        }

        /// <summary>
        /// Assigns the request to self.
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        public void AssignToSelf( long requestID )
        {
            // requestID is already a long, so Convert.ToInt64 returns it unchanged.
            var request = this.GetRequest( Convert.ToInt64( requestID ) );
            request.AssignToSelf();
        }

        /// <summary>
        /// Gets the rejection reasons.
        /// </summary>
        /// <param name="facilityID">The facility ID.</param>
        public ROIRejectReasonList GetRejectionReasons( long facilityID )
        {
            // Throws for an unknown or inaccessible facility. Facility IDs of 0 or less skip the
            // check.
            this.VerifyUserHasAccessToFacility( facilityID );
            var rejectReasons = new ROIRejectReasonList();

            // In ROI Lite mode the facility's own reasons are not loaded, so the list holds only
            // the two built-in entries added below.
            if( ROISystemSettings.GetROISystemSettings( Session.DataSourceName ).IsROILite == false )
            {
                rejectReasons = ROIRejectReason.GetRejectReasonsByFacility( this.Session, facilityID );
            }

            // The two built-in reasons always come first, regardless of the facility's list. For
            // example, facility reasons [A, B] become [-4 creation error, -3 other, A, B].
            var newROIRejectReason = new ROIRejectReason();
            newROIRejectReason.ID = -4;
            newROIRejectReason.Name = Strings.GetString( "STR_RC_ROI_REQUEST_CANCEL_REASON_CREATION_ERROR" );
            rejectReasons.Insert( 0, newROIRejectReason );
            newROIRejectReason = new ROIRejectReason();
            newROIRejectReason.ID = -3;
            newROIRejectReason.Name = Strings.GetString( "STR_RC_ROI_REQUEST_CANCEL_REASON_OTHER" );
            rejectReasons.Insert( 1, newROIRejectReason );
            return rejectReasons;
        }


        /// <summary>
        /// Does not commit altered request.
        /// </summary>
        public ROIRequest AddManualDocumentsToRequest( Element element, IEnumerable<long> documentIDs )
        {
            // The validator runs before the element is merged into the request. An existing
            // request must be locked by this session, while a new request skips the lock check.
            var request = this.GetRequest( element, r =>
            {
                if( !r.IsNew && !ROIRequest.IsLockAcquired( this.Session, r.ID ) )
                {
                    throw new ROIRequestLockSecurityException( Session.User.DisplayName, r.ID );
                }
            } );

            request.AddManualDocuments( documentIDs );
            // Document access is checked again after the manual documents are added, because the
            // access check inside GetRequest ran before they were on the request.
            request.Documents.VerifyAccess( this.Session );
            return request;
        }

        /// <summary>
        /// Gets the pricing items.
        /// </summary>
        /// <param name="cost">The cost.</param>
        public PricingItemList GetPricingItems( Element element, out decimal cost )
        {
            // Before the element is merged, the validator rejects any status other than Assigned
            // or Late, and any request type marked BillingNotRequired.
            var request = this.GetRequest( element, r =>
            {
                if( r.Status != ROIRequestStatus.Assigned && r.Status != ROIRequestStatus.Late )
                {
                    throw new MedicalRecordsException( "Request must be " + ROIRequestStatus.Assigned.LocalizeString() + " or " + ROIRequestStatus.Late.LocalizeString() + " to retrieve pricing items" );
                }

                if( r.RequestType.BillingNotRequired )
                {
                    throw new MedicalRecordsException( "Request type must require billing to retrieve pricing items" );
                }
            } );

            // CalculateTotalCost sets request.Cost, which is returned through the out parameter.
            // The pricing items are produced separately by the pricing policy from the combined
            // page count, for example 40 pages plus 10 external pages passes 50.
            request.CalculateTotalCost();
            cost = request.Cost;
            var totalPageCount = request.PageCount + request.ExternalPageCount;
            return ROIPricingPolicy.GetPricingItems( Session.DataSourceName, request.PricingPolicyID, totalPageCount, request.ExternalItems );
        }


        /// <summary>
        /// Determines whether [is batch required] [the specified request ID].
        /// </summary>
        /// <param name="requestID">The request ID.</param>
        /// <param name="chartIDElementList">The chart ID element list.</param>
        /// <param name="docTypeIDElementList">The doc type ID element list.</param>
        /// <returns><c>true</c> if [is batch required] [the specified request ID]; otherwise, <c>false</c>.</returns>
        public bool IsBatchRequired( long requestID, ElementList chartIDElementList, ElementList docTypeIDElementList )
        {
            List<long> chartIDs = new List<long>();
            List<long> docTypeIDs = new List<long>();
            var request = this.GetRequest( requestID );
            // If either element list is null, both ID lists come from the request's saved chart
            // and document type IDs. For example, a chart list with a null document type list
            // still uses the saved IDs for both.
            if( docTypeIDElementList == null || chartIDElementList == null )
            {
                docTypeIDs = request.DocTypeIDs.Select( d => d.ID ).ToList();
                chartIDs = request.ChartIDs.Select( c => c.ID ).ToList();
            }
            else
            {
                // Each element must carry an "ID" value convertible to long.
                chartIDs = chartIDElementList.Convert( a => Convert.ToInt64( a["ID"] ) ).ToList();
                docTypeIDs = docTypeIDElementList.Convert( a => Convert.ToInt64( a["ID"] ) ).ToList();
            }

            // A batch is required exactly when at least one document type is missing for the
            // chosen charts.
            return ROIRequest.GetMissingDocumentTypes( this.Session, request.ID, chartIDs, docTypeIDs )
                .HasItems();
        }

        internal UserInfoList GetVPDUsersList()
        {
            return ROIVPDItem.GetUsers( Session );
        }

        public void AddVPDDocument( long docId )
        {
            ROIVPDItem.Insert( Session, docId );
        }

        /// <summary>
        /// The data layer sets documentsFiltered when it leaves items out of the returned list.
        /// </summary>
        public ROIVPDItemList GetAuthorizedVPDItems( long userID, Common.MedicalRecords.ROI.VPDDocumentListDateRangeFilter dateRangeFilter, out bool documentsFiltered )
        {
            return ROIVPDItem.GetAuthorizedVPDItems( Session, userID, dateRangeFilter, out documentsFiltered );
        }

        public void RemoveDocuments( List<long> documentIDs )
        {
            ROIVPDItem.RemoveDocuments( Session, documentIDs );
        }
    }
}
