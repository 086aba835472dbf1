/*
 * Helpers for the batch processing service that turn scan formats, batches, document sets and
 * keyset data into named-property Element objects, and read Element lists sent by callers back
 * into domain objects. Incoming values are read with a presence check and a default; outgoing
 * elements are built by adding properties under fixed keys that the batch and document-set
 * elements share. All instance helpers work through the shared Session for the data source, the
 * current workstation and security overrides. Counting batches resolves a queue, then filters its
 * batches through IsSameWorkstation when the queue is workstation-only. One exposed service method
 * returns the documents of a batch's document set.
 */
namespace Meldanix.Canvas.Services
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Linq.Expressions;
	using System.Web;
	using Meldanix.Canvas.Services;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using Meldanix.Logging.Legacy;
	using Meldanix.Public;
	using Meldanix.Services;
	using Meldanix.Types;
	using Meldanix.Common.Core;
	using Meldanix.Common.Canvas;
	using Meldanix.Integrations.LOBBroker;
	using Meldanix.Core.Batch.Routing;
    using Meldanix.Common.Core.Keywords;
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;
    using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
    using Meldanix.Logging;
    using System.Xml.Serialization;
    using Meldanix.Core;
    using Meldanix.Common;
    using Meldanix.Core.Data;
    using Meldanix.Core.Batch;
    using static Meldanix.Core.Document;
    using Meldanix.Core.Configuration;
    using Meldanix.Core.License;
    using Meldanix.Core.Security;
    using Meldanix.Core.MedicalRecords;
    using Meldanix.Applications.Web.Security;
    using Meldanix.Types.Security;
    using System.Web.SessionState;
    using Meldanix.Core.Applications;
    using Meldanix.Applications.Web;

	internal partial class BatchProcessService : ServiceClassBase
	{
		/// <summary>
		/// The ID property has no ContainsProperty guard, so it must be present and numeric. Every
		/// other property falls back to 0, an empty string or false when absent. Booleans are
		/// lowercased with the invariant culture before bool.Parse, so "True" and "TRUE" parse but
		/// "1" or "yes" throw FormatException. A non-numeric value for any Int64 property makes
		/// Convert.ToInt64 throw. NativeTransferMode is read from the "NativeMode" property, not
		/// from a property of its own name.
		/// </summary>
		private static ScanFormat createScanFormat(Element element)
		{
			return new ScanFormat
			{
				ID = Convert.ToInt64(element.GetProperty("ID")),
				Name = element.ContainsProperty("Name") ? element.GetProperty("Name").ToString() : string.Empty,
				AutoRotate =
					element.ContainsProperty("AutoRotate") ? Convert.ToInt64(element.GetProperty("AutoRotate")) : 0,
				BitsPerPixel =

					element.ContainsProperty("BitsPerPixel") ? Convert.ToInt64(element.GetProperty("BitsPerPixel")) : 0,
				ColorGreyBlackWhite =
						element.ContainsProperty("ColorGreyBlackWhite")
							? Convert.ToInt64(element.GetProperty("ColorGreyBlackWhite"))
							: 0,
				Contents = element.ContainsProperty("Contents") ? element.GetProperty("Contents").ToString() : string.Empty,
				DiskSource = element.ContainsProperty("DiskSource") ? element.GetProperty("DiskSource").ToString() : string.Empty,
				DotsPerInch =
					element.ContainsProperty("DotsPerInch") ? Convert.ToInt64(element.GetProperty("DotsPerInch")) : 0,
				Duplex = element.ContainsProperty("Duplex")
					? bool.Parse(element.GetProperty("Duplex").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				FileFormat =
					element.ContainsProperty("FileFormat") ? Convert.ToInt64(element.GetProperty("FileFormat")) : 0,
				ManualFeed = element.ContainsProperty("ManualFeed")
					? bool.Parse(element.GetProperty("ManualFeed").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				MultipleDocuments = element.ContainsProperty("MultipleDocuments")
					? bool.Parse(
						element.GetProperty("MultipleDocuments").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				OneDocument = element.ContainsProperty("OneDocument")
					? bool.Parse(element.GetProperty("OneDocument").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				PagesPerDocument =
					element.ContainsProperty("PagesPerDocument") ? Convert.ToInt64(element.GetProperty("PagesPerDocument")) : 0,
				RegisterID = element.ContainsProperty("RegisterID") ? Convert.ToInt64(element.GetProperty("RegisterID")) : 0,
				ScanHeight = element.ContainsProperty("ScanHeight") ? Convert.ToInt64(element.GetProperty("ScanHeight")) : 0,
				ScanSource =
					element.ContainsProperty("ScanSource") ? element.GetProperty("ScanSource").ToString() : string.Empty,
				AcquisitionType = element.ContainsProperty("AcquisitionType")
					? Convert.ToInt64(element.GetProperty("AcquisitionType"))
					: 0,
				ScanWidth = element.ContainsProperty("ScanWidth") ? Convert.ToInt64(element.GetProperty("ScanWidth")) : 0,
				XFEMethod = element.ContainsProperty("XFEMethod") ? Convert.ToInt64(element.GetProperty("XFEMethod")) : 0,
				Thumbnails = element.ContainsProperty("Thumbnails")
					? bool.Parse(element.GetProperty("Thumbnails").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				RGBToBGR = element.ContainsProperty("RGBToBGR")
					? bool.Parse(element.GetProperty("RGBToBGR").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				RequireLosslessCompression = element.ContainsProperty("RequireLosslessCompression")
					? bool.Parse(
						element.GetProperty("RequireLosslessCompression").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				HardwareCompressionDisabled = element.ContainsProperty("HardwareCompressionDisabled")
					? bool.Parse(
						element.GetProperty("HardwareCompressionDisabled").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				AdjustDuplex = element.ContainsProperty("AdjustDuplex")
					? bool.Parse(element.GetProperty("AdjustDuplex").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				Advanced = element.ContainsProperty("Advanced")
					? bool.Parse(element.GetProperty("Advanced").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				BreakEveryFile = element.ContainsProperty("BreakEveryFile")
					? bool.Parse(element.GetProperty("BreakEveryFile").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				ForceTwainUI = element.ContainsProperty("ForceTwainUI")
					? bool.Parse(element.GetProperty("ForceTwainUI").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				INIMigrated = element.ContainsProperty("INIMigrated")
					? bool.Parse(element.GetProperty("INIMigrated").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				NativeTransferMode = element.ContainsProperty("NativeMode")
					? bool.Parse(element.GetProperty("NativeMode").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				ForcedGlobalScanFormat = element.ContainsProperty("ForcedGlobalScanFormat")
					? bool.Parse(element.GetProperty("ForcedGlobalScanFormat").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				IsScanFromDiskFormat = element.ContainsProperty("IsScanFromDiskFormat")
					? bool.Parse(element.GetProperty("IsScanFromDiskFormat").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				UseLowTwainMode = element.ContainsProperty("UseLowTwainMode")
					? bool.Parse(element.GetProperty("UseLowTwainMode").ToString().ToLower(CultureInfo.InvariantCulture))
					: false,
				OBBLOBID = element.ContainsProperty("OBBLOBID") ? Convert.ToInt64(element.GetProperty("OBBLOBID")) : 0,
				IsFavorite = element.ContainsProperty("IsFavorite")
					? bool.Parse(element.GetProperty("IsFavorite").ToString().ToLower(CultureInfo.InvariantCulture))
					: false
			};
		}

		/// <summary>
		/// Builds a column descriptor in which every type flag is false and isvisible is true. The
		/// width argument is stored as given, but sizeInfo is always an auto-sized column of 50
		/// whatever width is passed.
		/// </summary>
		private Element CreateDisplayColumnElement(
			string name,
			string label,
			DataType datatype,
			long width)
		{
			var element = new Element("DisplayColumnCollection");
			element.Properties.Add("name", name);
			element.Properties.Add("label", label);
			element.Properties.Add("width", width);
			element.Properties.Add("sizeInfo", DisplayColumn.SizeInfo.AutoSizedColumn(50));
			element.Properties.Add("isbool", false);
			element.Properties.Add("isCurrency", false);
			element.Properties.Add("isdate", false);
			element.Properties.Add("isdatetime", false);
			element.Properties.Add("isResource", false);
			element.Properties.Add("isSecondary", false);
			element.Properties.Add("resourceKey", string.Empty);
			element.Properties.Add("IsScrollTipField", false);
			element.Properties.Add("HasToolTip", false);
			element.Properties.Add("isinteger", false);
			element.Properties.Add("ismarkup", false);
			element.Properties.Add("isvisible", true);
			// Only Varchar columns are marked long. Any other data type gets isLong false and
			// keeps all the other type flags false as well.
			if (datatype == DataType.Varchar)
			{
				element.Properties.Add("isLong", true);
			}
			else
			{
				element.Properties.Add("isLong", false);
			}

			return element;
		}

		/// <summary>
		/// Resolves the requested queue numbers against the session's scan queues. Entries with no
		/// "queuenum" and numbers that match no queue are skipped silently, so the result can be
		/// shorter than the input. For example, input numbers 3, 99 and a blank entry return just
		/// queue 3 when 99 does not exist.
		/// </summary>
		private ScanQueueList GetScanQueueIDList(ElementList scanQueueNums)
		{
			ScanQueueList scanQueues = ScanQueue.GetScanQueues(Session);
			var retVal = new ScanQueueList();

			foreach (Element queue in scanQueueNums)
			{
				if (queue["queuenum"] != null)
				{
					// A non-numeric queuenum value makes Convert.ToInt64 throw instead of being
					// skipped.
					ScanQueue q = scanQueues.Find(Convert.ToInt64(queue["queuenum"]));
					if (q != null)
					{
						retVal.Add(q);
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns 0 both for an unknown queue ID and for a queue with no countable batches, so
		/// callers cannot tell the two apart.
		/// </summary>
		private long GetBatchCountForScanQueueByID(long scanQueueID)
		{
			ScanQueue scanQueue = ScanQueue.FromID(Session.DataSourceName, scanQueueID);

			if (scanQueue != null)
			{
				return GetBatchCountForScanQueue(scanQueue);
			}

			return 0;
		}

		private Element CreateBatchScanElement(ScanQueueList sqList, BatchScan batchScan)
		{
			sqList.Where(sq => sq.WorkstationIndexOnly).ToList();

			// The scan process lookup is made with a single-item list, so building elements for
			// many batches makes one lookup call per batch.
			Dictionary<long, long> dict =
				ScanProcessManager.GetBatchIDsWithScanProcessIDs(Session, new List<long> { batchScan.ID });

			Element batch = new Element("aq");
			batch.Properties.Add("batchnum", batchScan.ID);
			batch.Properties.Add("batchname", batchScan.Name);
			batch.Properties.Add("queuename", batchScan.ScanQueue.Name);
			batch.Properties.Add("queuenum", batchScan.ScanQueue.ID);
			// Dates go out as epoch numbers through Utility.DateTimeToEpoch rather than as
			// DateTime values.
			batch.Properties.Add("scandate", Utility.DateTimeToEpoch(batchScan.StartDate));
			batch.Properties.Add("totaldocuments", batchScan.TotalDocuments);
			// The status is sent as its numeric enum value cast to long.
			batch.Properties.Add("status", (long)batchScan.Status);
			batch.Properties.Add("queueopondoubleclk", batchScan.ScanQueue != null ? batchScan.ScanQueue.DoubleClickIndex : false);

			// A status with no action mapping yields an empty stepname and an action of 0 on the
			// element.
			var actionForBatch =
				ScanProcess.GetBatchDocumentActionMapping(batchScan.Status);

			batch.Properties.Add("stepname",
				actionForBatch != null ? actionForBatch.BatchDocumentStatusName : string.Empty);
			batch.Properties.Add("action", actionForBatch != null ? (int)actionForBatch.BatchDocumentAction : 0);
			// A batch ID missing from the scan process lookup gets 0 rather than an absent
			// property.
			batch.Properties.Add("scanprocessid", dict.ContainsKey(batchScan.ID) ? dict[batchScan.ID] : 0);

			// A batch matches when its status is either ReadyForQA or ReadyForValidation. The
			// "reorderrestricted" property is only added when that match holds and the queue
			// restricts QA rescans; otherwise the element has no such property at all.
			if (
				(batchScan.Status == BatchStatus.ReadyForQA || batchScan.Status == BatchStatus.ReadyForValidation) &&
				batchScan.ScanQueue != null &&
				batchScan.ScanQueue.RestrictedQARescan)
			{
				// Reordering stays allowed only if every document has Default status and no page
				// is flagged for rescan or for pages added before or after. With an empty document
				// list it stays true. For example, two documents where the second has one
				// NeedsRescan page give false.
				bool canReorder = true;
				foreach (Document doc in batchScan.Documents)
				{
					if (doc.Status != DocumentStatus.Default)
					{
						canReorder = false;
						break;
					}

					// Only the pages of the default rendition of the latest revision are checked;
					// older revisions and other renditions are not.
					foreach (DocumentPage page in doc.DefaultRenditionOfLatestRevision.Pages)
					{
						if (page.NeedsRescan || page.AddPagesBefore || page.AddPagesAfter)
						{
							canReorder = false;
							break;
						}
					}

					// The break inside the page loop leaves only that loop, so this check is what
					// stops the scan over the remaining documents.
					if (!canReorder)
					{
						break;
					}
				}

				batch.Properties.Add("reorderrestricted", canReorder);
			}

			return batch;
		}

		/// <summary>
		/// Produces the same keys as CreateBatchScanElement, plus stepnum, substatus and docsetid.
		/// Every value taken through a null Batch or ScanQueue falls back to 0, an empty string or
		/// false.
		/// </summary>
		private Element CreateDocSetElement(BatchDocumentSet docSet)
		{
			Dictionary<long, long> dict =
				ScanProcessManager.GetBatchIDsWithScanProcessIDs(Session, new List<long> { docSet.BatchID });

			Element set = new Element("set");
			set.Properties.Add("batchnum", docSet.Batch != null ? docSet.Batch.ID : 0);
			set.Properties.Add("batchname", docSet.Batch != null ? docSet.Batch.Name : string.Empty);
			set.Properties.Add("queuename",
				docSet.Batch != null && docSet.Batch.ScanQueue != null ? docSet.Batch.ScanQueue.Name : string.Empty);
			set.Properties.Add("queuenum",
				docSet.Batch != null && docSet.Batch.ScanQueue != null ? docSet.Batch.ScanQueue.ID : 0);
			set.Properties.Add("scandate",
				docSet.Batch != null ? Utility.DateTimeToEpoch(docSet.Batch.StartDate) : Utility.DateTimeToEpoch(BelviZaEmptyTime.Value));
			set.Properties.Add("totaldocuments", docSet.DocumentCount);
			// action and stepname come from the loaded StatusStep and default when it is null.
			// stepnum is the raw StatusStepID, so it can be set even when StatusStep is null.
			set.Properties.Add("action", docSet.StatusStep != null ? (int)docSet.StatusStep.Action : 0);
			set.Properties.Add("stepname", docSet.StatusStep != null ? docSet.StatusStep.Name : string.Empty);
			set.Properties.Add("stepnum", docSet.StatusStepID);
			set.Properties.Add("substatus", (long)docSet.DocumentSetSubStatus);
			set.Properties.Add("docsetid", docSet.DocumentSetID);
			set.Properties.Add("queueopondoubleclk",
				docSet.Batch != null && docSet.Batch.ScanQueue != null ? docSet.Batch.ScanQueue.DoubleClickIndex : false);
			// A batch ID missing from the scan process lookup falls back to 0, as in
			// CreateBatchScanElement.
			set.Properties.Add("scanprocessid", dict.ContainsKey(docSet.BatchID) ? dict[docSet.BatchID] : 0);
			return set;
		}

		/// <summary>
		/// Counts the batches that GetScanBatchesByScanQueue returns for the queue. Workstation
		/// filtering is applied only when the queue is WorkstationIndexOnly. For example, 5 batches
		/// where 2 belong to another workstation whose status step checks the workstation count as
		/// 3; on a queue that is not workstation-only they count as 5.
		/// </summary>
		private long GetBatchCountForScanQueue(ScanQueue scanQueue)
		{
			long totalBatches = 0;
			if (scanQueue == null)
			{
				return totalBatches;
			}

			IOrderedEnumerable<BatchScan> batches = BatchScan.GetScanBatchesByScanQueue(Session, scanQueue.ID);

			bool checksWorkstation = scanQueue.WorkstationIndexOnly;

			foreach (BatchScan batch in batches)
			{
				// IsSameWorkstation fetches the scan process properties again on each call, so a
				// workstation-only queue makes one fetch per batch.
				if (checksWorkstation && !IsSameWorkstation(Session.DataSourceName, batch))
				{
					continue;
				}

				totalBatches += 1;
			}

			return totalBatches;
		}

		/// <summary>
		/// Returns true when the batch's workstation matches the session's workstation, or when the
		/// batch carries workstation ID 0. A batch owned by another workstation is rejected only if
		/// some scan process entry for the batch's current status has CheckWorkstation set. For
		/// example, batch workstation 7 and session workstation 3, in a status whose entry does not
		/// check the workstation, still return true.
		/// </summary>
		private bool IsSameWorkstation(string datasourceName, BatchScan batch)
		{
			QueuePropertiesList queueProperties = ScanProcessManager.GetScanProcess(datasourceName);

			long statusID = (long)batch.Status;

			if (!batch.WorkstationID.Equals(Session.Workstation.ID))
			{
				if (!batch.WorkstationID.Equals(0) &&
					queueProperties.Where(process => process.StatusID == statusID && process.CheckWorkstation).Any())
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Writes keyword edits on a document into its data capture fields. It does nothing unless
		/// one of the two capture products is licensed and the document has a form (form ID not 0).
		/// Original and updated keyword records are paired by record ID, and each original keyword
		/// is paired with one updated keyword of the same type. A keyword equal to the original
		/// under Keyword.Equals is preferred; otherwise the first keyword of that type is used.
		/// </summary>
		public static void TryUpdateAI_IAIKeywords(
			Session session,
			long batchId,
			long documentId,
			KeywordRecordList OriginalKwdRecList,
			KeywordRecordList NewkwdRecList)
		{
			if (!IsAI_II_Licensed(session))
			{
				return;
			}

			var accessor =
				new DataCaptureDataAccess(session);

			long formId =
				accessor.GetAIFormIDFromDocumentID(documentId);
			if (formId == 0)
			{
				return;
			}

			var formfieldList = AIFormField.GetFormFieldsByFormID(session, formId);

			AIDataFieldList dataFieldList =
				AIDataField.GetDataFieldsByDocumentID(session, documentId);

			foreach (KeywordRecord kwdRecOriginal in OriginalKwdRecList)
			{
				foreach (KeywordRecord kwdRecUpdated in NewkwdRecList)
				{
					if (kwdRecUpdated.ID == kwdRecOriginal.ID)
					{
						foreach (Keyword keyWordOriginal in kwdRecOriginal.Keywords)
						{
							Keyword keyWordNew = null;
							foreach (Keyword keyWord in kwdRecUpdated.Keywords)
							{
								// Example: original value "A" against updated keywords "B" then
								// "A" of the same type gives "A", which counts as not modified. If
								// only "B" is present, "B" is chosen and reported as modified with
								// value "B".
								if (keyWord.KeywordType.Equals(keyWordOriginal.KeywordType))
								{
									if (keyWord.Equals(keyWordOriginal))
									{
										keyWordNew = keyWord;
										break;
									}
									else if (keyWordNew == null)
									{
										keyWordNew = keyWord;
									}
								}
							}

							if (keyWordNew != null)
							{
								// The keyword type is looked up afresh from the data source's type
								// list by ID and passed to FindIndexingField together with the
								// record and type IDs.
								KeywordType type = KeywordType.GetKeywordTypes(session.DataSourceName).Find(keyWordOriginal.KeywordType.ID);

								var IsModified =
									(keyWordNew != null) && !keyWordNew.Value.Equals(keyWordOriginal.Value);

								// ModifiedValue is empty whenever the values match. The update
								// call gets both the flag and the new value text.
								var ModifiedValue =
									((keyWordNew != null) && !keyWordNew.Value.Equals(keyWordOriginal.Value))
										? keyWordNew.Value.ToString()
										: string.Empty;

								// A document with no captured data fields skips the update even
								// when keyword values changed.
								if (dataFieldList != null && dataFieldList.Count > 0)
								{
									AIFormField formField = null;
									AIDataField dataField = null;

									// The field is located by the original value, which the data
									// field still holds before this update writes the change.
									DataCaptureDataAccess.FindIndexingField(dataFieldList, formfieldList, kwdRecOriginal.ID,
										keyWordOriginal.KeywordType.ID, keyWordOriginal.Value.ToString(), type, out formField, out dataField);

									if (dataField != null)
									{
										// The batch and document IDs are set on the found field
										// before the update so it is written against this batch
										// and document.
										dataField.BatchID = batchId;
										dataField.DocumentID = documentId;
										accessor.UpdateAIDataFields(dataField, IsModified, ModifiedValue);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Requests only image documents with page counts and statuses, without revision info and
		/// without system documents. Security is overridden on all documents, so the result does
		/// not depend on the session user's document rights.
		/// </summary>
		private BatchScanningIndexing.GetDocumentsResult GetAllImageDocumentByBatch(BatchScan batch)
		{
			GetDocumentOptionalProperties getProperties = new GetDocumentOptionalProperties();
			getProperties.GetImagesOnly = true;
			getProperties.GetPageCount = true;
			getProperties.GetDocumentStatus = true;
			getProperties.SupressRevisionInfo = true;
			getProperties.OverrideSecurityOnAllDocuments = true;
			getProperties.GetSystemDocuments = false;

			BatchScanningIndexing.ProcessServiceHelper helper =
				new BatchScanningIndexing.ProcessServiceHelper(Session, false);

			return helper.GetDocumentsByBatch(getProperties, batch, 0);
		}

		/// <summary>
		/// Returns the documents of one document set within a batch. Batch security checks are
		/// bypassed only for the batch lookup inside the using block. Access is then decided by
		/// whether the batch's queue is among the queues shown to this user and workstation. A
		/// missing batch or a queue that is not shown produces no output parameters at all.
		/// </summary>
		[ServiceMethod("GetDocumentsbyBatchDocumentSetID")]
		[ServiceParameter("batchnum", true)]
		[ServiceParameter("documentsetnum", true)]
		[ServiceParameter("getPageCnt", false)]
		[ServiceParameter("supressRevInfo", false)]
		[ServiceParameter("getStatus", false)]
		[ServiceParameter("getSysDocs", false)]
		[ServiceParameter("getMRMDocChart", false)]
		[ServiceParameter("getUnidntDocsOnly", false)]
		[ServiceParameter("getIndexingDocs", false)]
		[ServiceParameter("pagecount", false)]
		[ServiceParameter("processTypeID", true)]
		[ServiceParameter("documents", false, ServiceParameterDirection.Output)]
		[ServiceParameter("doccount", false, ServiceParameterDirection.Output)]
		private void GetDocumentsbyBatchDocumentSetID()
		{
			ScanQueueList scanQueueList = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(Session);
			// pagecount and documentsetnum default to -1 when absent, and processTypeID defaults
			// to 0.
			long pagecount = GetRequestProperty("pagecount", -1);
			long docId = GetRequestProperty("batchnum", 0);
			long docSetId = GetRequestProperty("documentsetnum", -1);
			long processType = GetRequestProperty("processTypeID", 0);

			BatchScan batch = null;
			using (Session.Security.OverrideBatchQuerySecurityChecks())
			{
				batch = BatchScan.FromID(Session, GetRequestProperty("batchnum", 0));
			}

			BatchDocumentSet docSet = BatchDocumentSet.FromID(Session, docSetId);

			if (batch != null && scanQueueList.ContainsID(batch.ScanQueue.ID))
			{
				var prop = new GetDocumentOptionalProperties();
				prop.GetPageCount = GetRequestProperty("getPageCnt", false);
				prop.GetDocumentStatus = GetRequestProperty("getStatus", false);
				prop.SupressRevisionInfo = GetRequestProperty("supressRevInfo", false);
				// System documents are included by default here, unlike the other optional flags,
				// which default to false.
				prop.GetSystemDocuments = GetRequestProperty("getSysDocs", true);
				prop.GetMedicalRecordDocChart = GetRequestProperty("getMRMDocChart", false);
				prop.GetUnidentifiedDocumentsOnly = GetRequestProperty("getUnidntDocsOnly", false);
				prop.GetIndexingDocumentsOnly = GetRequestProperty("getIndexingDocs", false);

				BatchScanningIndexing.ProcessServiceHelper helper =
					new BatchScanningIndexing.ProcessServiceHelper(Session, false);

				var returnVal =
					helper.GetDocumentsByBatchDocumentSetID(
						docSetId, prop, pagecount, batch, (ManualProcess)processType);

				SoaResponse.AddParameter("documents", returnVal.DocumentList);
				// doccount is the number of documents in the returned list, cast to long.
				SoaResponse.AddParameter("doccount", (long)returnVal.DocumentList.Count());
			}
		}

		/// <summary>
		/// Licensed when either the multipage capture product with AI or the one without AI is
		/// licensed for the session's data source.
		/// </summary>
		private static bool IsAI_II_Licensed(Session session)
		{
			var licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);

			return licenseManager.IsProductLicensed(ProductType.ClinicalDataCaptureMultipageProcessingNoAI) ||
				   licenseManager.IsProductLicensed(ProductType.ClinicalDataCaptureMultipageProcessing);
		}

		/// <summary>
		/// Builds one KeysetElementCol per keyset data row. Each holds a Keywords list, with one
		/// element per value carrying the type ID, the localized label and the localized value,
		/// plus the row's instance ID.
		/// </summary>
		private ElementList ElementListFromKeysetDataResults(KeysetDataResults keysetResults)
		{
			ElementList elementList = new ElementList("Keysets");
			foreach (KeysetData keysetData in keysetResults)
			{
				Element element1 = new Element("KeysetElementCol");
				ElementList elementList1 = new ElementList("Keywords");
				foreach (KeysetValue keysetValue in keysetData.KeysetValues)
				{
					Keyword keyword = keysetValue.CreateKeyword();
					Element element2 = new Element("keyword");
					element2["ID"] = keyword.KeywordType.ID;
					element2["label"] = keyword.KeywordType.NameLocalized;
					element2["Value"] = keyword.GetLocalizedString();
					// ValueAfterExcl is an empty string for date-kind keyword types and "0" for
					// every other type.
					element2["ValueAfterExcl"] = keysetValue.KeywordType.IsDateKind() ? string.Empty : "0";
					elementList1.AddFast(element2);
				}
				element1.Properties.Add("KeywordElementCol", elementList1);
				element1.Properties.Add("KeysetDataInstanceId", keysetData.ID);
				elementList.AddFast(element1);
			}
			return elementList;
		}

		/// <summary>
		/// Flattens the caller's keyword elements into a KeywordList. An element with a GroupID
		/// property is a container whose "keywords" list is expanded in order; any other element is
		/// converted directly. For example, [group{k1,k2}, k3] gives [k1, k2, k3]. A group whose
		/// "keywords" value is missing or not an ElementList gives null from the as cast, and the
		/// foreach then throws NullReferenceException.
		/// </summary>
		internal static KeywordList GetKeywordListFromElementList(
			Session session,
			ElementList keywords)
		{
			var retVal = new KeywordList();
			foreach (Element element in keywords)
			{
				if (element.Properties.Contains("GroupID"))
				{
					ElementList keywordsList = element["keywords"] as ElementList;
					foreach (Element list in keywordsList)
					{
						retVal.Add(getKeywordFromElement(session, list));
					}

					continue;
				}

				getKeywordFromElement(session, element);
				retVal.Add(getKeywordFromElement(session, element));
			}

			return retVal;
		}

		/// <summary>
		/// Returns the extension without its dot and with its case kept, defaulting to "tif".
		/// "scan.PDF" gives ".PDF" from Path.GetExtension, which splits into "" and "PDF", so the
		/// result is "PDF". "scan" has no extension and gives "tif".
		/// </summary>
		private string GetExtension(string fileName)
		{
			string extension = Path.GetExtension(fileName);
			string ext = @"tif";

			if (!string.IsNullOrEmpty(extension) && extension.Contains('.'))
			{
				string[] split = extension.Split('.');
				if (split.Length > 0)
				{
					ext = split[split.Length - 1];
				}
			}

			return ext;
		}

		/// <summary>
		/// Fills the returned keyword object by matching each element's Name against fixed display
		/// names. A null list returns an empty object and unmatched names are ignored. When a name
		/// repeats, the last element's value wins.
		/// </summary>
		private GECentricityKeywords GetGECentricityKeywordsFromElementList(ElementList keywords)
		{
			var geckwds = new GECentricityKeywords();
            if (keywords != null)
            {
                foreach (Element keyword in keywords)
                {
                    string name = keyword.GetProperty("Name").ToString();
                    object value = keyword.GetProperty("Value");
                    switch (name)
                    {
                        case "Patient Last Name":
                            geckwds.PatientLastName = value.ToString();
                            break;
                        case "Patient First Name":
                            geckwds.PatientFirstName = value.ToString();
                            break;
                        case "Patient Middle Name":
                            geckwds.PatientMiddleName = value.ToString();
                            break;
                        case "Patient ID":
                            geckwds.PatientId = value.ToString();
                            break;
                        case "Chart ID":
                            geckwds.PatientChart = value.ToString();
                            break;
                        case "Patient Date of Birth":
                            // Date keywords arrive as epoch numbers. A value that Convert.ToInt64
                            // cannot read throws instead of leaving the date unset.
                            geckwds.PatientDOB = Utility.EpochToDateTime(Convert.ToInt64(value));
                            break;
                        case "Patient SSN":
                            geckwds.PatientSSN = value.ToString();
                            break;
                        case "All Selected Providers":
                            geckwds.Providers = value.ToString();
                            break;
                        case "Location of Care":
                            geckwds.LocationOfCare = value.ToString();
                            break;
                        case "Clinic Date":
                            geckwds.ClinicDate = Utility.EpochToDateTime(Convert.ToInt64(value));
                            break;
                        case "Document Type Comment":
                            geckwds.DocTypeComment = value.ToString();
                            break;
                        case "Comment":
                            geckwds.GeneralComment = value.ToString();
                            break;
                        case "Flags":
                            // Flags is stored as a number, so it must also be convertible by
                            // Convert.ToInt64.
                            geckwds.ArchiveFlags = Convert.ToInt64(value);
                            break;
                        case "Orders":
                            geckwds.Orders = value.ToString();
                            break;
                    }
                }
            }
			return geckwds;
		}
	}
}
