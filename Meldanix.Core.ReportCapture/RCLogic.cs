/*
 * Coordinates report capture batches between the data layer and external systems: handing out the
 * next batch with its requests, recording errors, applying status updates received from the
 * capture service, and computing progress. GetNextBatchForExternalSystem returns the batch plus
 * the batch and request IDs it touched, in the same list form SaveErrors takes. GetProgress groups
 * a batch's requests by external system through GetProgressRequestList, GetExternalSystemList and
 * GetProgressList, then fills each group's counts and derives its state and status with
 * GetExternalSystemState and GetExternalSystemStatus while summing batch totals. The keyword
 * helpers check a document type for a facility keyword and a document for a keyword value.
 */
using Meldanix.Core.ReportCapture.Handlers;
using Meldanix.Common.Core.Keywords;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core.Diagnostics;
using Meldanix.Common.Core.ReportCapture;
using Meldanix.Core.Data;
using TraceWrapper = Meldanix.Common.Core.Diagnostics.TraceWrapper;

namespace Meldanix.Core.ReportCapture
{
	public static class RCLogic
	{
		#region "AcceptLogic"

		/// <summary>
		/// Both out lists are created before any check, so callers get empty lists rather than null
		/// even when externalSystem is null and the method returns null. When the batch has no
		/// positive ID, the result holds only that Batch value, which may be null, and
		/// batchesUpdated stays empty.
		/// </summary>
		public static Meldanix.Core.ReportCapture.Handlers.ReportCaptureExternalBatch GetNextBatchForExternalSystem(Session session, ExternalSystem externalSystem, out List<long> batchesUpdated, out List<long> requestsUpdated)
		{
			batchesUpdated = new List<long>();
			requestsUpdated = new List<long>();

			if (externalSystem == null)
				return null;

			Meldanix.Core.ReportCapture.Handlers.ReportCaptureExternalBatch ExternalBatch = new Meldanix.Core.ReportCapture.Handlers.ReportCaptureExternalBatch();

			ExternalBatch.Batch = Meldanix.Core.ReportCapture.Handlers.ReportCaptureBatch.GetNextBatch(session, externalSystem);

			if (ExternalBatch.Batch != null && ExternalBatch.Batch.BatchID > 0)
			{
				batchesUpdated.Add(ExternalBatch.Batch.BatchID);

				ReportCaptureBatchReportList ReportSetList = ReportCaptureBatchReport.GetBatchReportList(session, ExternalBatch.Batch.BatchID);
				List<long> externalIDList = new List<long>();
				// Collects each distinct ItemTypeNum once, so several batch reports for the same
				// item type lead to a single document type lookup.
				foreach (ReportCaptureBatchReport ReportSet in ReportSetList)
				{
					if (!externalIDList.Contains(ReportSet.ItemTypeNum))
						externalIDList.Add(ReportSet.ItemTypeNum);
				}

				ExternalBatch.Documents = Meldanix.Core.ReportCapture.Handlers.ReportCaptureExternalSystemDocumentType.GetExternalDocumentType(session, externalIDList, externalSystem);
				ExternalBatch.Requests = ReportCaptureRequest.GetRequests(session, ExternalBatch.Batch.BatchID, externalSystem);

				// With no request list, the batch is returned with Documents set but no request
				// values added; batchesUpdated still holds its ID.
				if (ExternalBatch.Requests == null)
					return ExternalBatch;

				foreach (ReportCaptureRequest Request in ExternalBatch.Requests)
				{
					// Each request is marked as sending and its ID recorded before its parameters
					// are read.
					Request.SetSending();
					requestsUpdated.Add(Request.RequestID);

					ReportCaptureRequestParametersList ParamsForRequestID = ReportCaptureRequestParameter.GetParametersForRequestID(session, Request.RequestID);
					foreach (ReportCaptureRequestParameter RequestParam in ParamsForRequestID)
					{
						// Only MRN, ACCT and Printer parameters are copied; all other names are
						// skipped. Values go into a per-request dictionary created on first use,
						// and a second parameter with the same name for one request makes
						// Dictionary.Add throw.
						switch (RequestParam.Name)
						{
							case "MRN":
							case "ACCT":
							case "Printer":
								{
									if (!ExternalBatch.RequestValues.ContainsKey(Request.RequestID))
										ExternalBatch.RequestValues.Add(Request.RequestID, new Dictionary<string, string>());
									ExternalBatch.RequestValues[Request.RequestID].Add(RequestParam.Name, RequestParam.Value);
								}
								break;
						}
					}
				}
			}

			return ExternalBatch;
		}

		/// <summary>
		/// Marks each listed batch and each listed request as errored, passing isFatal through
		/// unchanged; empty lists do nothing.
		/// </summary>
		public static void SaveErrors(Session session, List<long> batchIDs, List<long> requestIDs, bool isFatal)
		{
			foreach (long batchID in batchIDs)
				ReportCaptureBatch.SetError(session, batchID, isFatal);

			foreach (long requestID in requestIDs)
				ReportCaptureRequest.SetError(session, requestID, isFatal);
		}

		public static ReportCaptureExternalSystemDocumentTypeList GetExternalSystemDocTypes(Session session, ExternalSystem externalSystem)
		{
			return Meldanix.Core.ReportCapture.Handlers.ReportCaptureExternalSystemDocumentType.GetExternalDocumentTypeForExternalSystem(session, externalSystem);
		}

		/// <summary>
		/// Restricts the search to batches with the ready-to-load document status, within the given
		/// external instance IDs.
		/// </summary>
		public static long GetNextBatchIDToLoad(Session session, List<long> externalInstanceIDs)
		{
			TraceWrapper.Write(Microsoft.Extensions.Logging.LogLevel.Information, "Searching the OnBase database for Report Capture batches Ready to be Loaded.");
			return ReportCaptureBatch.GetNextBatchID(session, ReportCaptureDocumentStatus.DocumentReadyToLoad, externalInstanceIDs);
		}

		#endregion

		/// <summary>
		/// Builds batch-wide totals and, through progressList, one entry per external system that
		/// has requests in the batch; document rows are queried once per request. Requests whose
		/// external system cannot be resolved are left out of every count and per-system entry,
		/// though they stay in the returned RequestList. Example: a request with 3 documents, 2
		/// routed and 1 verified aborted, adds 3 found, 2 loaded and 1 failed; a document in any
		/// other status counts only as found.
		/// </summary>
		public static ReportCaptureProgressData GetProgress(Session session, long batchID, out List<ReportCaptureProgressData> progressList)
		{
			long maxDocumentCount = 0;

			long goodRequests = 0;
			long badRequests = 0;

			long loadedDocCount = 0;

			long failedDocCount = 0;

			long foundDocCount = 0;

			ReportCaptureBatch Batch = ReportCaptureBatch.GetBatch(session, batchID);

			if (Batch == null)
			{
				throw new Exception(String.Format("Could not find batch for batchID {0}", batchID));
			}
			ReportCaptureRequestList Requests = ReportCaptureRequest.GetRequests(session, batchID);

			//get list of ProgressRequest objects and ExternalSystem objects so we can group Requests by externalSystem
			List<Meldanix.Common.Core.ReportCapture.ProgressRequest> progressRequestList = GetProgressRequestList(Requests);
			// Distinct keeps first-seen order, so per-system entries follow the order in which
			// each system's first request appears.
			List<ExternalSystem> externalSystemList = GetExternalSystemList(session, Requests.Select(request => request.ExternalSystem.ID).Distinct().ToList());

			//Initiailze the ReportCaptureProgressData list with the externalSystem objects so we're going to the DB only once for the data
			progressList = GetProgressList(progressRequestList, externalSystemList);

			foreach (Meldanix.Common.Core.ReportCapture.ReportCaptureProgressData External in progressList)
			{
				External.State = GetExternalSystemState(External.RequestList);
				External.Status = GetExternalSystemStatus(External.RequestList);

				foreach (Common.Core.ReportCapture.ProgressRequest Request in External.RequestList)
				{
					maxDocumentCount += Request.ExternalDocumentCount;
					External.MaxDocumentCount += Request.ExternalDocumentCount;

					// Any status other than Good, including Warning, is counted as an error
					// request.
					if (Request.Status == Common.Core.ReportCapture.ReportCaptureStatus.Good)
					{
						goodRequests++;
						External.GoodRequests++;
					}
					else
					{
						badRequests++;
						External.ErrorRequests++;
					}

					ReportCaptureDocumentList DocumentsForRequestID = ReportCaptureDocument.GetDocumentsForRequestID(session, Request.RequestID);


					foreach (var Doc in DocumentsForRequestID)
					{
						External.FoundDocumentCount++;
						foundDocCount++;

						switch (Doc.DocumentStatus)
						{
							case Common.Core.ReportCapture.ReportCaptureDocumentStatus.DocumentRouted:
							case Common.Core.ReportCapture.ReportCaptureDocumentStatus.DocumentRoutedAfterRetryFailure:
							case Common.Core.ReportCapture.ReportCaptureDocumentStatus.DocumentVerifiedRoutedAfterFailure:
								{
									External.LoadedDocumentCount++;

									loadedDocCount++;

									break;
								}

							case Common.Core.ReportCapture.ReportCaptureDocumentStatus.DocumentVerifiedAbortedAfterFailure:
								{
									External.FailedDocumentCount++;
									failedDocCount++;

									break;
								}
						}
					}
				}
			}

			// The batch-level Status and State come from the stored batch record, not from the
			// per-system values derived above.
			ReportCaptureProgressData ProgressData = new ReportCaptureProgressData();
			ProgressData.ID = Batch.BatchID;
			ProgressData.MaxDocumentCount = maxDocumentCount;
			ProgressData.GoodRequests = goodRequests;
			ProgressData.ErrorRequests = badRequests;
			ProgressData.LoadedDocumentCount = loadedDocCount;
			ProgressData.FailedDocumentCount = failedDocCount;
			ProgressData.FoundDocumentCount = foundDocCount;
			ProgressData.Status = Batch.BatchStatus;
			ProgressData.State = Batch.BatchState;
			ProgressData.RequestList = progressRequestList;

			return ProgressData;
		}

		/// <summary>
		/// The cascade check runs before the table switch, so it applies to every table type.
		/// Returns true after updating a Batch, Request or Document; any other table value changes
		/// nothing and returns false.
		/// </summary>
		public static bool UpdateReportCaptureStatus(Session session, ReportCaptureTableType table, long id, ReportCaptureState state, ReportCaptureStatus status, ReportCaptureDocumentStatus docStatus, ReportCaptureAvailability availability, bool checkRequiredParameters, bool cascade, ExternalSystem externalSystem)
		{
			bool updated = false;

			if (cascade)
			{
				if (externalSystem == null || externalSystem.SystemType == ExternalSystemType.None)
				{
					throw new Exception("An externalSystemID is required to update a batch with Cascade");
				}
			}

			switch (table)
			{
				case ReportCaptureTableType.Batch:
					{
						// With checkRequiredParameters set, the call fails only when state, status
						// and availability are all None.
						if (checkRequiredParameters && state == ReportCaptureState.None && status == ReportCaptureStatus.None && availability == ReportCaptureAvailability.None)
							throw new Exception("No Request State or Status was received from Report Capture Service");

						// Cascading updates the batch's requests for the given external system
						// instead of the batch row. A direct batch update forces the state to
						// Error whenever the status is Error, so status Error with any incoming
						// state stores state Error.
						if (cascade)
							ReportCaptureRequest.UpdateRequests(session, id, externalSystem, state, status, availability);
						else
							ReportCaptureData.UpdateBatch(session, id, (status == ReportCaptureStatus.Error ? ReportCaptureState.Error : state), status, availability);

						updated = true;

						break;
					}
				case ReportCaptureTableType.Request:
					{
						if (checkRequiredParameters && state == ReportCaptureState.None && status == ReportCaptureStatus.None && availability == ReportCaptureAvailability.None)
							throw new Exception("No Request State or Status was received from Report Capture Service");

						ReportCaptureRequest Request = ReportCaptureRequest.GetRequest(session, id);

						if (Request == null)
						{
							throw new Exception(String.Format("No Report Capture Request found for id: {0}", id));
						}

						Request.RequestStatus = status;
						// An Error state is not stored as given: DeriveRequestState computes the
						// state, and the passed availability is not applied on this path.
						if (state == ReportCaptureState.Error)
						{
							Request.DeriveRequestState();
						}
						else
						{
							Request.RequestState = state;
							Request.Availability = availability;
							Request.Save();
						}

						updated = true;

						break;
					}
				case ReportCaptureTableType.Document:
					{
						if (checkRequiredParameters && docStatus == ReportCaptureDocumentStatus.None && availability == ReportCaptureAvailability.None)
							throw new Exception("No Document Status was received from Report Capture Service");

						// When no availability is supplied, it is derived from the document
						// status.
						if (availability == ReportCaptureAvailability.None)
							availability = RCUtil.GetAvailability(docStatus);

						ReportCaptureData.UpdateDocumentStatus(id, docStatus, session, availability);

						updated = true;

						break;
					}
			}

			return updated;
		}

		#region "KeywordExists"

		/// <summary>
		/// Tries the keyword type mapped for Facility chart metadata first, then the external
		/// system's Facility keyword for this document type. The out parameter holds the last type
		/// looked up, so on false it may be null or a type that is not on the document type.
		/// </summary>
		public static bool FacilityKeywordExistsOnDocumentType(Session session, DocumentType documentType, ExternalSystemDocumentType externalSystemDocType, out KeywordType keywordType)
		{
			keywordType = RCUtil.GetKeywordTypeFromChartMappings(session, Meldanix.Common.Core.Healthcare.ChartMetaDataType.Facility);

			if (keywordType != null && documentType.KeywordTypes.Contains(keywordType))
				return true;

			keywordType = RCUtil.GetKeywordTypeFromExternalSystem(session, documentType, externalSystemDocType, "Facility");

			if (keywordType != null && documentType.KeywordTypes.Contains(keywordType))
				return true;

			return false;
		}

		/// <summary>
		/// True only when the document has exactly one keyword of the type and its normalized text
		/// matches value, ignoring case through invariant upper-casing. No keywords, or two
		/// keywords even if one matches, give false.
		/// </summary>
		public static bool KeywordValueExistsOnDocument(Document document, KeywordType keywordType, string value)
		{
			List<Common.Core.Keywords.Keyword> documentKeywords = document.GetKeywordsOfType(keywordType).ToList();

			if (documentKeywords == null)
				return false;

			if (documentKeywords.Count != 1)
				return false;

			if (documentKeywords[0] == null)
				return false;

			if (documentKeywords[0].GetNormalizedString().ToUpperInvariant() == value.ToUpperInvariant())
				return true;

			return false;
		}

		#endregion

		#region Utility Methods

		/// <summary>
		/// A null ID list gives an empty list; IDs that do not resolve are skipped, and the rest
		/// keep their input order.
		/// </summary>
		public static List<ExternalSystem> GetExternalSystemList(Session session, List<long> externalSystemIDs)
		{
			List<ExternalSystem> externalSystemList = new List<ExternalSystem>();

			if (externalSystemIDs == null)
				return externalSystemList;

			foreach (long externalSystemID in externalSystemIDs)
			{
				ExternalSystem externalSystem = GetExternalSystem(session, externalSystemID);
				if (externalSystem != null)
					externalSystemList.Add(externalSystem);
			}
			return externalSystemList;
		}

		/// <summary>
		/// Returns null when the data source has no external system manager or the manager has no
		/// system collection, and otherwise whatever Find returns for the ID.
		/// </summary>
		public static ExternalSystem GetExternalSystem(Session session, long externalSystemID)
		{
			if (session == null)
				throw new ArgumentNullException("session");

			ExternalSystemManager externalSystemManager = ExternalSystemManager.GetExternalSystemManager(session.DataSourceName);
			ExternalSystem externalSystem = null;

			if (externalSystemManager == null || externalSystemManager.ExternalSystems == null)
				return externalSystem;

			externalSystem = externalSystemManager.ExternalSystems.Find(externalSystemID);

			return externalSystem;
		}

		/// <summary>
		/// Makes one entry per external system, starting at NotProcessed with zero counts and
		/// holding the requests whose ExternalSystemID matches; requests for systems not in the
		/// list go into no entry.
		/// </summary>
		internal static List<ReportCaptureProgressData> GetProgressList(List<Common.Core.ReportCapture.ProgressRequest> requestList, List<ExternalSystem> externalSystemTypeList)
		{
			List<ReportCaptureProgressData> ProgressList = new List<ReportCaptureProgressData>();
			foreach (ExternalSystem externalType in externalSystemTypeList)
			{
				//Put everything together for Report Capture
				ReportCaptureProgressData External = new ReportCaptureProgressData();
				External.State = ReportCaptureState.NotProcessed;
				External.ID = externalType.ID;
				External.Name = externalType.Name;
				External.MaxDocumentCount = 0;
				External.LoadedDocumentCount = 0;
				External.RequestList = requestList.Where(request => request.ExternalSystemID == externalType.ID).ToList();

				ProgressList.Add(External);
			}
			return ProgressList;
		}

		internal static List<Common.Core.ReportCapture.ProgressRequest> GetProgressRequestList(ReportCaptureRequestList requestList)
		{
			return Meldanix.EnumerableUtils.Convert(requestList, item => new Common.Core.ReportCapture.ProgressRequest()
			{
				BatchID = item.BatchID,
				ExternalDocumentCount = item.ExternalDocumentCount,
				ExternalSystemID = item.ExternalSystem.ID,
				RequestID = item.RequestID,
				State = item.RequestState,
				Status = item.RequestStatus
			}).ToList();
		}

		/// <summary>
		/// Each ID is turned into its decimal string and parsed as ExternalSystemType, so a numeric
		/// string yields the member with that underlying value. The TryParse result is ignored,
		/// leaving the enum's default when parsing fails.
		/// </summary>
		internal static List<ExternalSystemType> GetExternalSystemTypeList(List<long> ExternalSystemIDList)
		{
			return Meldanix.EnumerableUtils.Convert(ExternalSystemIDList, item =>
			{
				ExternalSystemType externalSystemType;
				Enum.TryParse(item.ToString(), out externalSystemType);

				return externalSystemType;
			}).ToList();
		}

		/// <summary>
		/// Only requests whose status has the value 0 are considered. Among them, the highest state
		/// by enum order that is not Complete wins, starting from NotProcessed; if all considered
		/// requests are Complete, or none are considered, the result is Complete.
		/// </summary>
		internal static ReportCaptureState GetExternalSystemState(List<Common.Core.ReportCapture.ProgressRequest> requestList)
		{
			//Choose the state that is most reflective of overall state
			ReportCaptureState externalSystemState = ReportCaptureState.NotProcessed;
			bool batchComplete = true;
			foreach (Common.Core.ReportCapture.ProgressRequest Request in requestList)
			{
				if (Request.Status == 0)
				{
					if (Request.State > externalSystemState && Request.State != ReportCaptureState.Complete)
						externalSystemState = Request.State;

					if (Request.State != ReportCaptureState.Complete)
						batchComplete = false;
				}
			}

			if (batchComplete)
				externalSystemState = ReportCaptureState.Complete;

			return externalSystemState;
		}

		/// <summary>
		/// Keeps the most severe status seen, with Good below Warning below Error, and stops at the
		/// first Error. Example: Good, Warning, Good gives Warning, since a later Good cannot
		/// replace Warning. Other status values are ignored, and an empty list gives None.
		/// </summary>
		internal static ReportCaptureStatus GetExternalSystemStatus(List<Common.Core.ReportCapture.ProgressRequest> requestList)
		{
			ReportCaptureStatus externalSystemStatus = ReportCaptureStatus.None;
			foreach (Common.Core.ReportCapture.ProgressRequest Request in requestList)
			{
				if (Request.Status == ReportCaptureStatus.Good && externalSystemStatus == ReportCaptureStatus.None)
				{
					externalSystemStatus = ReportCaptureStatus.Good;
				}
				else if (Request.Status == ReportCaptureStatus.Warning)
				{
					if (externalSystemStatus == ReportCaptureStatus.None || externalSystemStatus == ReportCaptureStatus.Good)
					{
						externalSystemStatus = ReportCaptureStatus.Warning;
					}
				}
				else if (Request.Status == ReportCaptureStatus.Error)
				{
					if (externalSystemStatus == ReportCaptureStatus.None || externalSystemStatus == ReportCaptureStatus.Good || externalSystemStatus == ReportCaptureStatus.Warning)
					{
						externalSystemStatus = ReportCaptureStatus.Error;
						break;
					}
				}
			}
			return externalSystemStatus;
		}
		#endregion
	}
}
