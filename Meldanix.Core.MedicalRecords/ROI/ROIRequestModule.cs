/*
 * Exposes release-of-information request operations for one session: building attachment lists for
 * charts, saving requests and comments, computing due dates, placing and removing holds,
 * generating XML and packets, and pulling in externally captured documents. Most public methods
 * follow the same sequence. They check ROI privileges through the base class, load the request
 * with ROIRequest.GetRequest, reject a request that is still new with RequestNotFoundException,
 * and call VerifyAccess. Several state changes also require that the current session holds the
 * request lock. The module's Session is passed into every data call, and results come back as
 * small nested result classes or out parameters.
 */
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.Unity;
using Meldanix.Core.MedicalRecords.ROI.Search;
using Meldanix.Core.ReportCapture;
using Meldanix.Logging;
using Meldanix.Data.Legacy;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Localization;
using Meldanix.DocumentComposition.Shared.Data;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
	public class ROIRequestModule : ROIPermissionsModuleBase
	{
		/// <summary>
		/// Limit applied to the trimmed chart number in FindChartsByChartNumber.
		/// </summary>
		const long _chartNumberMaxLength = 20;
		/// <summary>
		/// Inclusive limit for SaveComment: 10000 characters are accepted and 10001 are rejected.
		/// </summary>
		const long _commentMaxLength = 10000;

		internal ROIRequestModule(Session session)
			: base(session)
		{ }

		/// <summary>
		/// Bundles everything GetAttachments produces; DocumentsFilteredOut carries the flag
		/// reported by GetAllAttachments.
		/// </summary>
		public class GetAttachmentsResult {
			public DocumentTypeList PendingExternalDocTypes { get; set; } = new DocumentTypeList();
			public RequestItemList RequestItems { get; set; } = new RequestItemList();
			public IEnumerable<Chart> Charts { get; set; } = new List<Chart>();
			public IEnumerable<MedicalRecord> MedicalRecords { get; set; } = new List<MedicalRecord>();
			public IEnumerable<MasterPatientIndex> MasterPatientIndices { get; set; } = new List<MasterPatientIndex>();
			public bool DocumentsFilteredOut { get; set; }
		}

		public GetAttachmentsResult GetAttachments(IEnumerable<long> chartIDs, List<RequestItem> existingRequestItems, long requestTypeID, long userOrderFlags) {
			CheckPermissions(ROIPrivilegeType.Create);
			IEnumerable<Chart> charts;
			IEnumerable<MedicalRecord> records;
			IEnumerable<MasterPatientIndex> mpis;
			bool documentsFilteredOut = false;
			RequestType requestType = RequestType.FromID(Session.DataSourceName, requestTypeID);
			// GetRequest is called with ID 0 only so that GetAllAttachments has an instance to run
			// on. Charts, records, MPIs and the filtered-out flag all come back through the out
			// parameters.
			RequestItemList requestItems = ROIRequest.GetRequest(Session, 0, true).GetAllAttachments(chartIDs, existingRequestItems, requestTypeID, out charts, out documentsFilteredOut, out records, out mpis);
			// The empty array is passed as the final sort argument, so ordering depends only on
			// the request type and the user's order flags.
			requestItems.Sort(Session, requestType, userOrderFlags, new long[0]);

			DocumentTypeList pendingExternalDocTypes = new DocumentTypeList();
			// With null or empty chart IDs, the pending external type list stays empty.
			if (chartIDs.HasItems()) { // chartIDs can be null when a new request is initialized
				pendingExternalDocTypes.AddRange(requestItems.GetFilteredExternalDocumentTypes(Session));
			}

			return new GetAttachmentsResult {
				PendingExternalDocTypes = pendingExternalDocTypes,
				RequestItems = requestItems,
				Charts = charts,
				MedicalRecords = records,
				MasterPatientIndices = mpis,
				DocumentsFilteredOut = documentsFilteredOut
			};
		}

		public class SaveRequestResult {
			public long RequestID { get; set; }
			public long DaysUntilDue { get; set; }
		}

		/// <summary>
		/// Validates the posted items before anything is written. Days until due is computed from
		/// the request as built from the element, before Save runs.
		/// </summary>
		public SaveRequestResult SaveRequest(Element element, bool updateAttachments) {
			ROIRequest request = GetRequest(element);

			// Throws ROIRequestItemsInvalidSecurityException on the first bad item, so a bad save
			// stops before Save is reached.
			ensureRequestItemsAreClean(request.Documents);

			long requestId = request.ID;
			long daysUntilDue = request.CalculateDaysUntilDue();

			// The ID returned by Save is the one placed in the result.
			requestId = request.Save(request.Documents, updateAttachments);

			return new SaveRequestResult {
				RequestID = requestId,
				DaysUntilDue = daysUntilDue
			};
		}

		public string GenerateXML(Element element, long templateID) {
			ConfigModule configModule = new ConfigModule(Session);
			Template template = configModule.GetTemplate(templateID);

			// The create-privilege check runs only when the template is found and names a
			// destination document type. A template with DestDocumentTypeID 0 skips it.
			if (template != null) {
				if (template.DestDocumentTypeID > 0 &&
					!User.GetDocumentTypePrivileges(Session, DocumentPrivilege.Create, template.DestDocumentTypeID)) {
					throw new MedicalRecordsException(Strings.GetString("STR_RC_ROI_DOC_CREATE_FAILED",
						DocumentType.FromID(Session.DataSourceName, template.DestDocumentTypeID).NameLocalized));
				}
			}

			ROIRequest request = GetRequest(element);

			if (request.IsNew)
				throw new RequestNotFoundException(request.ID);

			request.VerifyAccess();
			// Chart information is loaded into the items before their access is verified.
			request.Documents.RetrieveChartInformation(Session);
			request.Documents.VerifyAccess(Session);

			return request.ToXml(null);
		}

		public void SaveComment(long id, string comments) {
			Guard.VerifyArgumentGreaterThanZero(id, nameof(id));

			// A comment of 10001 characters is rejected before any access check or database call.
			if (comments.Length > _commentMaxLength)
				throw new ArgumentException($"Value must be less than or equal to {_commentMaxLength} characters");

			// verify access
			ROIRequest.VerifyAccess(Session, id);

			ROIRequest.SaveComments(Session, id, comments);
		}

		public class FindChartByChartNumberResult
		{
			public bool Success { get; set; }
			public Chart Chart { get; set; }
			public MasterPatientIndex MPI { get; set; }
			public MedicalRecord MRN { get; set; }
		}

		/// <summary>
		/// Returns one result per chart the user is authorized for. Charts filtered out for access
		/// reasons are omitted and only logged.
		/// </summary>
		public IEnumerable<FindChartByChartNumberResult> FindChartsByChartNumber(string chartNumber) {
			Guard.StringIsNotNullOrWhitespace(chartNumber, nameof(chartNumber));
			// Trimming happens before the length check, so "  ABC  " counts as 3 characters.
			chartNumber = chartNumber.Trim();

			if (chartNumber.Length > _chartNumberMaxLength)
				throw new ArgumentException($"{nameof(chartNumber)} must not be greater than {_chartNumberMaxLength} characters");

			// Wildcards are rejected so that the lookup stays an exact chart-number match.
			if (chartNumber.HasWildcard())
				throw new ArgumentException($"{nameof(chartNumber)} must not contain wildcards");

			CheckPermissions(ROIPrivilegeType.Create, ROIPrivilegeType.Print);

			bool accessDeniedForAtLeastOneChart;
			ChartList charts = ChartList.GetROIAuthorizedChartsByChartNumber(Session, chartNumber, out accessDeniedForAtLeastOneChart);

			// The flag is set when the search found charts the user may not see. Those charts are
			// absent from the list; only the log records the attempt.
			if (accessDeniedForAtLeastOneChart) {
				// Since a subset of charts were found and filtered based on user's access we should log that something
				// may be going on here that we will need to investigate.
				ErrorViewerWriter.WriteMessage("User ({0}) attempted to access a chart they did not have access to ({1}).", Session.User.DisplayName,
					chartNumber);
			}

			var results = new List<FindChartByChartNumberResult>();

			// Each chart's MPI is loaded with a separate FromID call, while the medical record
			// comes straight from the chart.
			foreach (Chart c in charts) {
				var result = new FindChartByChartNumberResult();

				result.Chart = c;
				result.MRN = c.MedicalRecord;
				result.MPI = MasterPatientIndex.FromID(Session, c.MPIID);

				results.Add(result);
			}


			return results;
		}

		/// <summary>
		/// Preconditions are checked in order: the request must be saved, must be in PendingPacket
		/// status, and must be locked by this session. Only after all three pass are batch statuses
		/// reset and errors cleared.
		/// </summary>
		public void RetryPacket(long requestID) {
			Guard.VerifyArgumentGreaterThanZero(requestID, nameof(requestID));

			//There is no other module to do these operations - internal, no permissions
			ROIRequest request = ROIRequest.GetRequest(Session, requestID, true);

			if (request.IsNew)
				throw new InvalidOperationException("Request must be saved before packet creation can be retried");

			if (request.Status != ROIRequestStatus.PendingPacket)
				throw new InvalidOperationException("Request must be Pending Packet for packet creation to be retried");

			if (!ROIRequest.IsLockAcquired(Session, requestID))
				throw new InvalidOperationException("Request must be locked by the current session for packet creation to be retried");

			//reset statuses to Pending
			//delete error messages
			ROIPacketBatch.ResetStatus(Session, requestID);
			ROIRequestPacket.ClearErrors(Session, requestID);

			// The batch is fetched only to record its ID in the audit entry.
			ROIPacketBatch batch = ROIPacketBatch.GetBatchForRequest(Session, requestID);

			ROIRequestAudit audit = new ROIRequestAudit(Session, requestID) {
				ActionType = ROILogActions.RetryPacketCreation,
				ExtraInfo1 = batch.ID
			};
			audit.Save();
		}

		/// <summary>
		/// A requestID of 0 is allowed for a request that has not been saved yet. In that case the
		/// existence, access and lock checks are skipped. Facility access is checked before the
		/// request is loaded.
		/// </summary>
		public DateTime CalculateDueDate(long requestID, DateTime requestDate, long facilityID) {
			Guard.VerifyArgumentGreaterThanEqualZero(requestID, nameof(requestID));
			Guard.VerifyArgumentGreaterThanZero(facilityID, nameof(facilityID));

			CheckPermissions(ROIPrivilegeType.Create, ROIPrivilegeType.Print);

			if (!ROIFacility.HasAccessToFacility(Session, facilityID)) {
				throw new ROIFacilitySecurityException(this.Session.User.DisplayName, facilityID);
			}

			ROIRequest request = ROIRequest.GetRequest(Session, requestID, true);

			if (requestID > 0) {
				if (request.IsNew)
					throw new RequestNotFoundException(requestID);

				request.VerifyAccess();

				if (!ROIRequest.IsLockAcquired(Session, requestID))
					throw new InvalidOperationException("Request must be locked by the current session to calculate due date");
			}

			//To calculate a due date, we need to know the request date and facility for the given request
			//We got those separately here due to the large number of required fields for the regular save method.
			request.SubmittedDate = requestDate;
			request.FacilityID = facilityID;

			request.CalculateDueDate();
			return request.DueDate;
		}

		/// <summary>
		/// Validates the request and its access, then delegates to ROIRequest.PlaceHold. No result
		/// is returned.
		/// </summary>
		public void PlaceHold(long requestID) {
			Guard.VerifyArgumentGreaterThanEqualZero(requestID, nameof(requestID));
			CheckPermissions(ROIPrivilegeType.Create, ROIPrivilegeType.Print);

			ROIRequest request = ROIRequest.GetRequest(Session, requestID, true);
			if (request.IsNew)
				throw new RequestNotFoundException(requestID);

			request.VerifyAccess();

			request.PlaceHold();
		}

		public class RemoveHoldResult
		{
			public ROIRequestStatus NewStatus { get; set; }
			public DateTime NewDueDate { get; set; }
			public long NewDaysUntilDue { get; set; }
		}

		/// <summary>
		/// Requires an existing request, access, and this session's lock. It then reports the
		/// status, due date and days until due as they stand after RemoveHold, since removing the
		/// hold can change them.
		/// </summary>
		public RemoveHoldResult RemoveHold(long requestID) {
			Guard.VerifyArgumentGreaterThanZero(requestID, nameof(requestID));
			CheckPermissions(ROIPrivilegeType.Create, ROIPrivilegeType.Print);

			ROIRequest request = ROIRequest.GetRequest(Session, requestID, true);
			if (request.IsNew)
				throw new RequestNotFoundException(requestID);

			request.VerifyAccess();

			if (!ROIRequest.IsLockAcquired(Session, requestID))
				throw new InvalidOperationException("Request must be locked by the current session to remove hold");

			request.RemoveHold();

			return new RemoveHoldResult {
				NewStatus = request.Status,
				NewDueDate = request.DueDate,
				NewDaysUntilDue = request.CalculateDaysUntilDue()
			};
		}

		/// <summary>
		/// Passes straight through to ROIRequest.GetRequests without a privilege check in this
		/// method.
		/// </summary>
		public ROIRequestList GetRequests(RequestListFilter filter) {
			return ROIRequest.GetRequests(Session, filter);
		}

		/// <summary>
		/// isTruncated is set by the search provider when it cuts the result list short.
		/// </summary>
		public ROIRequestList Search(ROISearchFieldList searchFields, out bool isTruncated) {
			return ROIRequestSearchProvider.Search(Session, searchFields, out isTruncated);
		}

		public ROIRequestPacketList GetPacketProgressForRequest(long requestID, out ROIRequestStatus requestStatus, out ROIPacketStatus batchStatus, out RequestItemList updatedPageCountList) {
			Guard.VerifyArgumentGreaterThanZero(requestID, nameof(requestID));

			ROIRequest.VerifyAccess(Session, requestID);

			var packetList = ROIRequestPacket.GetPacketProgressForRequest(Session, requestID, out requestStatus, out batchStatus);

			updatedPageCountList = new RequestItemList();
			// Page counts are reloaded only when the batch is InProgress or Completed. Otherwise
			// the caller gets an empty list.
			if (batchStatus == ROIPacketStatus.InProgress || batchStatus == ROIPacketStatus.Completed) {
				updatedPageCountList = RequestItem.GetRequestItemPageCounts(Session, requestID);
			}

			packetList.OverrideDocumentSecurityForPacketDocuments();

			return packetList;
		}

		/// <summary>
		/// Regenerates a single packet for an existing, accessible request and returns that
		/// request's PacketID afterward.
		/// </summary>
		public long GenerateFullPacket(long requestID) {
			CheckPermissions(ROIPrivilegeType.Create);

			ROIRequest request = ROIRequest.GetRequest(Session, requestID, true);

			if (request.IsNew)
				throw new RequestNotFoundException(requestID);

			// Verify Request Request Access
			request.VerifyAccess();

			request.RegenerateSinglePacket();

			return request.PacketID;
		}

		/// <summary>
		/// Imports documents from capture batches that finished in the batch manager, then saves
		/// the request with attachments updated. It returns the request along with its charts,
		/// records, MPIs, pending external types, packets and, when enabled, batches.
		/// </summary>
		public ROIRequest AttachPendingDocuments(long requestID, out ChartList charts, out MedicalRecordList mrList, out MasterPatientIndexList mpiList, out DocumentTypeList pendingExternalDocTypes, out ROIRequestXBatchList batches, out ROIRequestPacketList packets) {
			CheckPermissions(ROIPrivilegeType.Create);

			ROIRequest request = ROIRequest.GetRequest(Session, requestID, true);

			if (request.IsNew)
				throw new RequestNotFoundException(requestID);

			// Verify Request Request Access
			request.VerifyAccess();
			request.Documents.VerifyAccess(Session);

			ROIRequestXBatchList requestBatches = ROIRequestXBatch.GetRequestBatches(Session, requestID, ROIBatchStatus.CompletedProcessingInBatchMgr);

			request.TryLock();

			foreach (ROIRequestXBatch requestBatch in requestBatches) {
				var batchResult = ReportCaptureAPI.GetResult(Session, requestBatch.BatchID);
				// Added documents are attributed to the user recorded on the batch, not to the
				// session user.
				request.AddExternalDocuments(batchResult.DocumentsAdded.Select(d => d.DocumentID), requestBatch.UserID);

				// Moving the batch to CompletedProcessingInROI takes it out of the status queried
				// above, so a later call will not import its documents again.
				ROIRequestXBatch.UpdateBatchStatus(Session, batchResult.BatchID, ROIBatchStatus.CompletedProcessingInROI);
			}

			//Add External docs to request items, all batch requests are finished
			request.Save(request.Documents, true);

			GetRequestSelectedItems(Session, request, out charts, out mrList, out mpiList, out pendingExternalDocTypes);

			packets = ROIRequestPacket.GetPacketsForRequest(Session, request);
			packets.OverrideDocumentSecurityForPacketDocuments();

			batches = new ROIRequestXBatchList();
			// When gathering of external documents is disabled in settings, batches comes back
			// empty.
			if (ROISystemSettings.GetROISystemSettings(Session.DataSourceName).EnableGatherExternalDoc) {
				batches = ROIRequestXBatch.GetAllBatches(Session, requestID.AsEnumerable());
			}

			return request;
		}

		/// <summary>
		/// Chart IDs are deduplicated and any ID of 0 or below is dropped. Medical records and MPIs
		/// come from the request's own lists when it has any, otherwise from the charts.
		/// </summary>
		public static void GetRequestSelectedItems(Session session, ROIRequest request, out ChartList charts, out MedicalRecordList mrList, out MasterPatientIndexList mpiList, out DocumentTypeList pendingExternalDocTypes) {

			IEnumerable<long> chartIds = request.ChartIDs.Select(d => d.ID).Distinct().Where(id => id > 0);

			charts = Chart.GetChartsNoMRControlSys(session, chartIds);

			mrList = new MedicalRecordList();
			//if request has no MRNs, use them from the associated Charts
			if (request.MedicalRecordIDs.Count > 0) {
				mrList.AddRange(MedicalRecord.FromMRNIDList(session, request.MedicalRecordIDs.Convert(m => m.ID)));
			} else {
				// Records derived from charts are ordered by MPI ID.
				mrList.AddRange(charts.Select(c => c.MRNumber).Distinct().Convert(mrId => MedicalRecord.FromID(session, mrId)).OrderBy(p => p.MasterPatientIndexID));
			}

			mpiList = new MasterPatientIndexList();
			if (request.MasterPatientIndexIDs.Count > 0) {
				mpiList.AddRange(MasterPatientIndex.FromMPIIDList(session, request.MasterPatientIndexIDs.Convert(m => m.ID)));
			} else {
				// MPIs derived from charts are deduplicated and ordered by ID; for example, chart
				// MPIIDs 7, 3, 7 yield MPIs 3 and 7.
				mpiList.AddRange(charts.Select(c => c.MPIID).Distinct().Convert(mpiId => MasterPatientIndex.FromID(session, mpiId)).OrderBy(p => p.ID));
			}

			pendingExternalDocTypes = request.GetPendingExternalDocumentTypes();
		}

		/// <summary>
		/// Uses the session passed in rather than the module's Session, both for loading the
		/// request and for creating or updating the statement.
		/// </summary>
		public ROIRequestXDCItem CreateUpdateBillingStatement(Session session, long requestID, long billingStatementID) {
			ROIRequest request = ROIRequest.GetRequest(session, requestID, true);

			if (request.IsNew)
				throw new RequestNotFoundException(requestID);

			// Verify Request Request Access
			request.VerifyAccess();

			return ROIRequest.CreateUpdateBillingStatement(session, requestID, billingStatementID);
		}

		/// <summary>
		/// Each item must be non-null, and its document must exist with a matching document type.
		/// If the document has a chart association, the item's ChartID must match it. The first
		/// failure stops the loop and throws. An empty list passes.
		/// </summary>
		void ensureRequestItemsAreClean(RequestItemList requestItems) {
			bool clean = true;

			foreach (RequestItem ri in requestItems) {
				if (ri == null) {
					clean = false;
					break;
				}

				long docId = ri.ItemID;

				ChartXItemData chartAssociation = ChartXItemData.GetChartXItemDataForDocument(Session, docId);
				if (chartAssociation != null) {
					if (ri.ChartID != chartAssociation.ChartID) {
						clean = false;
						break;
					}
				}

				MedicalRecordsDocument doc = MedicalRecordsDocument.GetDocument(Session, docId);

				if (doc == null) {
					clean = false;
					break;
				}

				if (ri.DocumentTypeID != doc.DocumentTypeID) {
					clean = false;
					break;
				}
			}

			if (!clean) {
				throw new ROIRequestItemsInvalidSecurityException();
			}
		}
	}
}
