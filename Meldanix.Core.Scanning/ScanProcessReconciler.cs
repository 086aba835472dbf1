using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Scanning;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.Scanning {
	/// <summary>
	/// A CLASS to handle the Scan Process consistency
	/// </summary>
	public static class ScanProcessReconciler {

		/// <summary>
		/// Reconciles the image processing with the batch processing
		/// </summary>
		/// <param name="session"></param>
		/// <param name="scanQueueProcess"> the scan queue process </param>
		/// <param name="createDefaultImport"> if we should create the default import action in the process </param>
		public static void Reconcile(Session session, ScanQueueProcess scanQueueProcess, bool createDefaultImport) {
			//initialize the dictionary
			_stepStatusMappings = new Dictionary<BatchStatus, long>();

			// This populates ProcessDetails. When there are none there is nothing to rebuild, so
			// the method returns before any save.
			scanQueueProcess.SetProcessDetails();
			if(scanQueueProcess.ProcessDetails == null) {
				return;
			}
			//for custom processes, remove the default import
			if(createDefaultImport) {
				// Steps at ordinal -100 are removed when createDefaultImport is true.
				// fixScanProcess then runs on the remaining list.
				scanQueueProcess.ProcessDetails.Process.RemoveAll(delegate (StatusStep match) { return match.OrdinalPosition == -100; });
			}
			//fix the scan process if there are any broken steps
			fixScanProcess(scanQueueProcess.ProcessDetails.Process);

			ScanQueue scanQueue = ScanQueue.FromID(session.DataSourceName, scanQueueProcess.ScanQueueID);
			//Set the process name if it does not already exist.
			if(String.IsNullOrEmpty(scanQueueProcess.ProcessName)) {
				// The default name is the queue name followed by the next revision number. For
				// example, queue "Mail" at revision 2 becomes "Mail 3".
				scanQueueProcess.ProcessName = String.Format("{0} {1}", scanQueue.Name, scanQueueProcess.RevisionID + 1);
			}

			// The process is saved before the steps are built, and the new steps take this process
			// ID as their ScanProcessXScanQueueID.
			ScanProcessManager.UpdateCustomScanProcess(session, scanQueueProcess);
			// ToList forces the lazy step builder to run exactly once, because the steps are saved
			// as they are enumerated. Enumerating twice would save every step twice.
			IReadOnlyList<BatchDocumentStep> steps = buildSteps(session, scanQueueProcess, scanQueue).ToList();
			//if we have steps and batches, then we need to recreate the workflows on the batches.
			if(steps.Count > 0) {
				// ToList materializes the lazy evaluator chain once, so the ScanProcessID
				// assignment and the save both act on the same instances.
				IReadOnlyCollection<Evaluator> evaluators = buildEvaluators(session, steps).ToList();
				//set the script process id for the evaluators - the constructor does not have this, and it is always zero
				foreach(Evaluator eval in evaluators) {
					eval.ScanProcessID = scanQueueProcess.ID;
				}
				evaluators.Save(session);
				BatchScanDataAccess batchScanDataAccess = new BatchScanDataAccess(session);
				IStatusStepDataAccess dataAccess = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

				// Construct the unique ID lookup for the process details
				Dictionary<Guid, StatusStep> stepDetailsByUniqueId = new Dictionary<Guid, StatusStep>();
				// When two process details share a unique ID, the first one wins. Later duplicates
				// are ignored instead of throwing.
				foreach(StatusStep step in scanQueueProcess.ProcessDetails.Process) {
					if(!stepDetailsByUniqueId.ContainsKey(step.UniqueID)) {
						stepDetailsByUniqueId.Add(step.UniqueID, step);
					}
				}

				List<archivedqueuexsp> updatedBatchLinks = batchScanDataAccess.GetCustomProcessBatchLinks(scanQueueProcess.ID);
				List<long> updatedBatches = new List<long>();
				foreach(archivedqueuexsp link in updatedBatchLinks) {
					// One batch can have several links. After the first successful move, the batch
					// ID is recorded so the remaining links for that batch are ignored.
					if(!updatedBatches.Contains(link.batchnum)) {
						BatchScan batch;

						// Batches are loaded with query security checks overridden, so every batch
						// linked to this process is reprocessed regardless of the caller's rights.
						// The override scope ends before any change is made.
						using(session.Security.OverrideBatchQuerySecurityChecks()) {
							batch = BatchScan.FromID(session, link.batchnum);
						}
						
						if(batch != null) {
							// The batch is put into the error status before its documents are
							// moved. A batch that has no matching step or no documents keeps that
							// error status, because it is never added to the updated list.
							batch.SetStatus(BatchStatus.Error, true);
							Guid uniqueID = Guid.Empty;

							// A link whose status ID is not a parseable GUID, or is not one of the
							// process detail IDs, is left in the error status and is not moved.
							if(Guid.TryParse(link.statusuniquenum, out uniqueID) && stepDetailsByUniqueId.ContainsKey(uniqueID)) {
								// The step is first looked up by process and status. Only when
								// nothing is found does the lookup fall back to the step recorded
								// for that status while building steps in this run. The dictionary
								// lookup uses the process detail IDs gathered above.
								BatchDocumentStep batchStep = dataAccess.GetFirstBatchDocumentStep(scanQueueProcess.ID, stepDetailsByUniqueId[uniqueID].StatusID);
								if(batchStep == null) {
									// The mapping key is the status taken from the old process
									// details, so a status that produced no step of its own
									// resolves to the step created just before it.
									batchStep = dataAccess.GetBatchDocumentStep(_stepStatusMappings[(BatchStatus)stepDetailsByUniqueId[uniqueID].StatusID]);
								}

								// Batches with no documents are skipped here. They are also not
								// added to the updated list, so another link for the same batch is
								// processed again.
								if(batchStep != null && batch.Documents.Count<Document>() > 0) {
									// An existing document set for this step and batch is reused.
									// The document set ID is copied onto each document before the
									// move, and zero is used when no set exists yet.
									BatchDocumentSet batchDocSet = BatchDocumentSet.FromStatusStepIDAndBatchID(session, batchStep.ID, batch.ID);
									List<BatchDocument> docs = new List<BatchDocument>();
									foreach(Document doc in batch.Documents) {
										BatchDocument batchDoc = new BatchDocument(doc.ID, scanQueueProcess.ID);
										docs.Add(batchDoc);

										batchDoc.DocumentSetID = batchDocSet != null ? batchDocSet.DocumentSetID : 0;
										batchDoc.MoveToStep(session, batchStep, BatchDocumentSubStatus.DocSetProcessing, false);
									}
									// The set is created only after every document has been moved,
									// so the documents written above still carry a set ID of zero
									// in that case.
									if(batchDocSet == null) {
										batchDocSet = BatchDocumentSet.Create(session, batchStep.ID, batch.ID, batch.ScanQueue.ID, docs);
									}

									updatedBatches.Add(batch.ID);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Works through a process, and fixes any issues with the process steps
		/// </summary>
		/// <param name="scanProcess"> the process to check through </param>
		private static void fixScanProcess(ScanProcess scanProcess) {
			foreach(StatusStep step in scanProcess) {
				// A step without a unique ID gets a new one, so that step keeps a stable key from
				// this call onward.
				if(step.UniqueID == Guid.Empty) {
					step.UniqueID = Guid.NewGuid();
				}
				// A step with status ID -1 is given ordinal -1, which sorts it before steps with
				// larger ordinals when the included steps are ordered.
				if(step.StatusID == -1) {
					step.OrdinalPosition = -1;
				}
			}
		}

		private static IEnumerable<BatchDocumentStep> buildSteps(Session session, ScanQueueProcess process, ScanQueue scanQueue) {
			//set up the batch document set step data access
			IStatusStepDataAccess ssda = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

			//take only the steps that are included
			IEnumerable<StatusStep> steps =
				process.ProcessDetails.Process
				.Where(step => step.Included)
				.OrderBy(step => step.OrdinalPosition)
				.ThenBy(step => step.DefaultPosition);

			bool incQA = false;
			bool incQR = false;
			bool both = false;
			//determine if we have both QA options.
			foreach(StatusStep step in steps) {
				if(step.StatusID == (long)BatchStatus.QAReview) {
					incQA = true;
				} else if(step.StatusID == (long)BatchStatus.QASecondPassReview) {
					incQR = true;
				}
				if(incQR && incQA) {
					both = true;
					break;
				}
			}

			// These are the starting designer coordinates. Each step placed in the main column
			// moves Y down by 900, as done in setDefaultDesignerPostiion.
			long defaultX = 260;
			long defaultY = 260;

			List<BatchDocumentStep> batchSteps = new List<BatchDocumentStep>();
			BatchDocumentStep previousStep = null;

			foreach(StatusStep step in steps) {
				BatchStatus status = (BatchStatus)step.StatusID;
				// A status can yield zero, one or several steps. Sorting statuses yield one
				// per configured sorting job, and capture statuses can add an index step.
				IEnumerable<BatchDocumentStep> batchDocumentSteps = createBatchDocumentStepsForBatchStatus(session, status, process.ID);
				foreach(BatchDocumentStep batchDocumentStep in batchDocumentSteps) {
					// Each step is saved once before its security and settings are applied,
					// then saved again after positioning. The first save gives the step an ID,
					// which the security and designer position calls use.
					ReconcileStepSettingsWithStatus(status, batchDocumentStep);
					saveBatchDocumentStep(session, batchDocumentStep);
					batchDocumentStep.SetSecurityByScanQueue(session, scanQueue.ID);
					setBatchDocumentStepSettings(batchDocumentStep, scanQueue);
					// The returned Y is the position for the next step, so steps placed off
					// the main column do not advance it.
					defaultY = setDefaultDesignerPostiion(ssda, incQA, incQR, both, defaultX, defaultY, step, batchDocumentStep);
					saveBatchDocumentStep(session, batchDocumentStep);
					batchSteps.Add(batchDocumentStep);

					// add to the step status mapping so that we have a reference to where the statuses lie
					if(!_stepStatusMappings.ContainsKey(status)) {
						_stepStatusMappings.Add(status, batchDocumentStep.ID);
					}

					previousStep = batchDocumentStep;
				}

				//if no batchdocumentsteps were created, we should set the previous step to be status mappings
				if((0 == batchDocumentSteps.Count()) && previousStep != null && !_stepStatusMappings.ContainsKey(status)) {
					_stepStatusMappings.Add(status, previousStep.ID);
				}
			}
			return batchSteps;
		}

		/// <summary>
		/// Reconciles the batch step settings with the batch document status
		/// </summary>
		/// <param name="status"> the status of the batch document step </param>
		/// <param name="batchStep"> the batch document specific settings </param>
		private static void ReconcileStepSettingsWithStatus(BatchStatus status, BatchDocumentStep batchStep) {
			// Sets the queue type and action settings that a step needs because of its status
			// alone. Statuses not listed here get no status-based setting.
			switch(status) {
				case BatchStatus.AwaitingImport:
				case BatchStatus.AwaitImageProc:
				case BatchStatus.Staging:
				case BatchStatus.BatchProcessing:
				case BatchStatus.Prepass:
				case BatchStatus.AwaitingAclImageProc:
				case BatchStatus.InitPages:
				case BatchStatus.Preprocess:
				case BatchStatus.AwaitingAclIntelligentCapture:
				case BatchStatus.LaunchWorkflow:
				case BatchStatus.ApplyingDataExtractionScript:
					batchStep.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.IntelligentCaptureQueue);
					break;
				case BatchStatus.AutoImport:
					batchStep.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.IntelligentCaptureQueue);
					// Auto import gets both the capture queue type and the auto commit action.
					batchStep.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AutoCommit);
					break;
				case BatchStatus.IndexingResolutionWithRuntime:
					batchStep.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.ImportQueue);
					// Index resolution uses the import queue type and the resolve-with-runtime
					// action.
					batchStep.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ResolveWithRuntime);
					break;
				case BatchStatus.ImageQuality:
				case BatchStatus.ManuallyAssignClass:
				case BatchStatus.QAImageQuality:
					batchStep.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.ImportQueue);
					break;
				case BatchStatus.QAReview:
					batchStep.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.QualityAssuranceReview);
					break;
				case BatchStatus.QAReindex:
					batchStep.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.QualityAssuranceReindex);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Sets the default position of the status steps
		/// </summary>
		/// <param name="ssda"> the status step data access </param>
		/// <param name="qaReview"> if the status is a Qa review </param>
		/// <param name="qaRescan"> if the status is a qa rescan </param>
		/// <param name="both"> if we have both qa options </param>
		/// <param name="x"> the default X value </param>
		/// <param name="y"> the default Y value </param>
		/// <param name="step"> the batch status mapping </param>
		/// <param name="batchStep"> the batch document step </param>
		/// <returns> the default Y value </returns>
		private static long setDefaultDesignerPostiion(IStatusStepDataAccess ssda, bool qaReview, bool qaRescan, bool both, long x, long y, StatusStep step, BatchDocumentStep batchStep) {
			//if the mapping is multi-page processing, we don't want to put it on the designer
			StatusQueueActionMapping actionMapping = ScanProcess.GetBatchDocumentActionMapping((BatchStatus)step.StatusID);
			// Multi-page processing steps get no designer position, and Y is returned unchanged.
			if(actionMapping != null && actionMapping.BatchDocumentSubStatus == BatchDocumentSubStatus.MultiPageProcessing) {
				return y;
			}
			//if there is no value for both, or the values equal default, and either no QA process are present, or only the Qa review process is there.
			if(!both) {
				// With no QA statuses, every step stacks vertically. For example, with the start
				// at 260, the steps go at Y 260, 1160, 2060 and so on.
				if(!qaReview && !qaRescan) {
					ssda.InsertDefaultPosition(batchStep.ID, batchStep.ScanProcessXScanQueueID, x, y);
					y += 900;
				} else if(qaRescan) {
					//if qa rescan, insert rescan to the right, and put the rest just the way it was
					if(step.StatusID == (long)BatchStatus.QASecondPassReview) {
						// The second-pass review goes 3000 to the right of the main column, level
						// with the step placed just before it. Y was already advanced by 900,
						// hence the subtraction. Y is not advanced here, so the next step takes
						// the slot beneath.
						ssda.InsertDefaultPosition(batchStep.ID, batchStep.ScanProcessXScanQueueID, x + 3000, y - 900);
					} else {
						ssda.InsertDefaultPosition(batchStep.ID, batchStep.ScanProcessXScanQueueID, x, y);
						y += 900;
					}
				}
			} else {
				// When both QA statuses are present, each step uses the fixed coordinates from its
				// status mapping, or 0,0 without one. Y is left unchanged.
				long actionX = actionMapping == null ? 0 : actionMapping.XPosition;
				long actionY = actionMapping == null ? 0 : actionMapping.YPosition;

				ssda.InsertDefaultPosition(batchStep.ID, batchStep.ScanProcessXScanQueueID, actionX, actionY);
			}
			return y;
		}

		/// <summary>
		/// Evaluators are produced lazily, step by step, in step order. Each step's routing can
		/// point forward and can also wrap back to earlier steps.
		/// </summary>
		private static IEnumerable<Evaluator> buildEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps) {
			for(int i = 0; i < steps.Count; i++) {
				foreach(var eval in createBatchDocumentStepEvaluators(session, steps, i)) {
					yield return eval;
				}
			}
		}

		//Adds in Default Evaluators
		private static IEnumerable<Evaluator> createBatchDocumentStepEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			BatchStatus status = steps[currentIndex].Status;
			// Chooses the routing template for a step's status. Statuses that are not listed get
			// no outgoing evaluators.
			switch(status) {
				case BatchStatus.QAImageQuality:
					return createDefaultQAImageQualityEvaluators(session, steps, currentIndex);
				case BatchStatus.QAReview:
					return createDefaultQAReviewEvaluators(session, steps, currentIndex);
				case BatchStatus.Index:
				case BatchStatus.IndexingResolutionWithRuntime:
				case BatchStatus.ManuallyAssignClass:
					return createDefaultIndexEvaluators(session, steps, currentIndex);
				case BatchStatus.QAReindex:
					return createDefaultQAReindexEvaluators(session, steps, currentIndex);
				case BatchStatus.ManagerResolution:
					return createDefaultManagerResolutionEvaluators(session, steps, currentIndex);
				case BatchStatus.QASecondPassReview:
					return createDefaultQARescanEvaluators(session, steps, currentIndex);
				case BatchStatus.AwaitingAclIntelligentCapture:
				case BatchStatus.ApplyingDataExtractionScript:
					//Intelligent Capture Processing Statuses, they're different enough in the default to have their own evaluator creation process.
					return createDefaultIntelligentCaptureEvaluators(session, steps, currentIndex);
				//all the rest have a similar default order
				case BatchStatus.Import:
				case BatchStatus.AwaitImageProc:
				case BatchStatus.Staging:
				case BatchStatus.BatchProcessing:
				case BatchStatus.ImageQuality:
				case BatchStatus.ManuallyStaged:
				case BatchStatus.Prepass:
				case BatchStatus.PageProcessing:
				case BatchStatus.ProcessingHelper:
				case BatchStatus.PageProcessingIssues:
				case BatchStatus.AwaitingAclImageProc:
				case BatchStatus.AutoImport:
				case BatchStatus.InitPages:
				case BatchStatus.ClassMatchingInProgress:
				case BatchStatus.Preprocess:
				case BatchStatus.SplitPages:
				case BatchStatus.ScanSeparation:
				case BatchStatus.ConvertingToPDF:
				case BatchStatus.LaunchWorkflow:
				case BatchStatus.AwaitCommit:
					return createDefaultEvaluators(session, steps, currentIndex);
				default:
					return new EvaluatorList();
			}
		}

		/// <summary>
		/// Checks to see if the status can be used as an action, and thus an evaluator
		/// </summary>
		/// <param name="status"> the status of the batch document </param>
		/// <returns> if the status is valid for an action </returns>
		private static bool isStatusValidAsAction(BatchStatus status) {
			// Only these statuses count as a routing target for the default next step. Statuses
			// outside the list, such as the QA reject statuses and the sorting statuses, are
			// skipped when searching for the next step.
			switch(status) {
				//all of these represent a valid action for a Batch Document Step
				case BatchStatus.Import:
				case BatchStatus.Index:
				case BatchStatus.AwaitImageProc:
				case BatchStatus.Staging:
				case BatchStatus.BatchProcessing:
				case BatchStatus.IndexingResolutionWithRuntime:
				case BatchStatus.ImageQuality:
				case BatchStatus.ManuallyStaged:
				case BatchStatus.ManuallyAssignClass:
				case BatchStatus.QAImageQuality:
				case BatchStatus.QAReview:
				case BatchStatus.Prepass:
				case BatchStatus.PageProcessing:
				case BatchStatus.PageProcessingIssues:
				case BatchStatus.AwaitingAclImageProc:
				case BatchStatus.AutoImport:
				case BatchStatus.InitPages:
				case BatchStatus.Preprocess:
				case BatchStatus.AwaitingAclIntelligentCapture:
				case BatchStatus.SplitPages:
				case BatchStatus.ScanSeparation:
				case BatchStatus.ConvertingToPDF:
				case BatchStatus.LaunchWorkflow:
				case BatchStatus.ApplyingDataExtractionScript:
				case BatchStatus.AwaitCommit:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Creates a list of evaluators that check for the next valid action in the list
		/// </summary>
		/// <param name="session"> the current Meldanix.Core.Session </param>
		/// <param name="steps"> the list of batch document steps we are working through </param>
		/// <param name="currentIndex"> the index of where we are in terms of adding steps </param>
		/// <returns> the list of evaluators </returns>
		private static EvaluatorList createDefaultEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];

			// Add Sorting evaluators if necessary
			if((currentIndex + 1) < steps.Count && steps[currentIndex + 1].Status == BatchStatus.ApplyingICToDocument) {
				evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, ScanQueueSortingFlags.ByDocument, currentIndex + 1));
			}

			// This adds an unconditional route to the first following step that is valid as an
			// action. The last step, or a step followed only by non-action steps, gets no forward
			// route.
			for(int i = (currentIndex + 1); i < steps.Count; i++) {
				BatchDocumentStep next = steps[i];
				if(isStatusValidAsAction(next.Status)) {
					evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.NoCondition));
					break;//adds at the first valid request
				}
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		/// <summary>
		/// Creates a default list of evaluators for containing the Intelligent Capture Statuses
		/// </summary>
		/// <param name="session"> the current Meldanix.Core.Session </param>
		/// <param name="steps"> the list of batch document steps we are working through </param>
		/// <param name="currentIndex"> the index of where we are in terms of adding steps </param>
		/// <returns> the list of evaluators </returns>
		private static EvaluatorList createDefaultIntelligentCaptureEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];
			BatchDocumentStep next = (currentIndex + 1) < steps.Count ? steps[currentIndex + 1] : null;

			//add in the QA step.
			bool aclInclusive = false;
			bool scanSorting = false;
			// When QA review comes right after, it receives the unconditional route, and any later
			// forward route becomes conditional.
			if(next != null && next.Status == BatchStatus.QAReview) {
				aclInclusive = true;
				evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.NoCondition));
			}
			// Sorting is added when the next step is a by-document send and QA review is not in
			// between, or when the step two ahead is a by-document send. The search for sending
			// steps starts two ahead after a QA review step, and directly after otherwise.
			if((!aclInclusive && next != null && next.Status == BatchStatus.ApplyingICToDocument) || (((currentIndex + 2) < steps.Count) && steps[currentIndex + 2].Status == BatchStatus.ApplyingICToDocument)) {
				scanSorting = true;
				evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, ScanQueueSortingFlags.ByDocument, aclInclusive ? (currentIndex + 2) : (currentIndex + 1)));
			}
			// The plain forward route is skipped only when both a QA review route and sorting were
			// added.
			if(!aclInclusive || !scanSorting) {
				//add in the valid actions
				for(int i = aclInclusive ? (currentIndex + 2) : (currentIndex + 1); i < steps.Count; i++) {
					BatchDocumentStep nextStep = steps[i];
					if(isStatusValidAsAction(nextStep.Status)) {
						if(aclInclusive) {
							evals.Add(new Evaluator(current.ID, nextStep.ID, EvaluatorType.Greater, 0));
						} else {
							evals.Add(new Evaluator(current.ID, nextStep.ID, EvaluatorType.NoCondition));
						}
						break;
					}
				}
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		/// <summary>
		/// Adds in the default evaluators that are needed to properly get through the QA Rescan Status.
		/// </summary>
		/// <param name="session"> the current Meldanix.Core.Session </param>
		/// <param name="steps"> the list of batch document steps we are working through </param>
		/// <param name="currentIndex"> the index of where we are in terms of adding steps </param>
		/// <returns> the list of evaluators </returns>
		private static EvaluatorList createDefaultQARescanEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];

			// Add scan queue sorting evaluators if required
			if((currentIndex + 1) < steps.Count && steps[currentIndex + 1].Status == BatchStatus.ApplyingICToDocument) {
				evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, ScanQueueSortingFlags.ByDocument, currentIndex + 1));
			}
			//Add the first step that isn't a QA process for the normal workflow
			for(int i = (currentIndex + 1); i < steps.Count; i++) {
				BatchDocumentStep next = steps[i];
				// The normal path skips the QA reject statuses, so a reject step never routes
				// straight into another reject step.
				if(isStatusValidAsAction(next.Status) && !isQaProcessStatus(next.Status)) {
					evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.NoCondition));
					break;//adds at the first valid request
				}
			}
			//add in the QA Review step first
			BatchDocumentStep QAReviewStep = findNextOrFirstStep(steps, BatchStatus.QAReview, currentIndex);
			if(QAReviewStep != null) {
				evals.Add(new Evaluator(current.ID, QAReviewStep.ID, EvaluatorType.NotEqualTo));
			}
			//add in the manager resolution step second
			BatchDocumentStep managerStep = findNextOrFirstStep(steps, BatchStatus.ManagerResolution, currentIndex);
			if(managerStep != null) {
				evals.Add(new Evaluator(current.ID, managerStep.ID, EvaluatorType.NotEqualTo));
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		/// <summary>
		/// Adds in the default evaluators that are needed to properly get through the Manager Resolution Status
		/// </summary>
		/// <param name="session"> the current Meldanix.Core.Session </param>
		/// <param name="steps"> the list of batch document steps we are working through </param>
		/// <param name="currentIndex"> the index of where we are in terms of adding steps </param>
		/// <returns> the list of evaluators </returns>
		private static EvaluatorList createDefaultManagerResolutionEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];

			// Add scan queue sorting evaluators if necessary
			if((currentIndex + 1) < steps.Count && steps[currentIndex + 1].Status == BatchStatus.IndexingFailureResolutionPending) {
				evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, ScanQueueSortingFlags.ByResolution, currentIndex + 1));
			}
			//Add the first step that isn't a QA process for the normal workflow
			for(int i = (currentIndex + 1); i < steps.Count; i++) {
				BatchDocumentStep next = steps[i];
				if(isStatusValidAsAction(next.Status) && !isQaProcessStatus(next.Status)) {
					evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.NoCondition));
					break;//adds at the first valid request
				}
			}
			//add in qa rescan
			BatchDocumentStep QARescanStep = findNextOrFirstStep(steps, BatchStatus.QASecondPassReview, currentIndex);
			if(QARescanStep != null) {
				// Two Greater evaluators with the values 5 and 6 lead to the same rescan step, one
				// for each value.
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 5));
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 6));
			}
			//add in QA Reindex step
			BatchDocumentStep reindexStep = findNextOrFirstStep(steps, BatchStatus.QAReindex, currentIndex);
			if(reindexStep != null) {
				evals.Add(new Evaluator(current.ID, reindexStep.ID, EvaluatorType.NotEqualTo));
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		/// <summary>
		/// Adds in the default evaluators that are needed to properly get through the QA Reindex Status
		/// </summary>
		/// <param name="session"> the current Meldanix.Core.Session </param>
		/// <param name="steps"> the list of batch document steps we are working through </param>
		/// <param name="currentIndex"> the index of where we are in terms of adding steps </param>
		/// <returns> the list of evaluators </returns>
		private static EvaluatorList createDefaultQAReindexEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];

			// Add scan queue sorting evaluators if necessary
			if((currentIndex + 1) < steps.Count && steps[currentIndex + 1].Status == BatchStatus.IndexingFailureResolutionPending) {
				evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, ScanQueueSortingFlags.ByResolution, currentIndex + 1));
			}
			//Add the first step that isn't a QA process for the normal workflow
			for(int i = (currentIndex + 1); i < steps.Count; i++) {
				BatchDocumentStep next = steps[i];
				if(isStatusValidAsAction(next.Status) && !isQaProcessStatus(next.Status)) {
					// Unlike the review templates, the normal forward route here is conditional
					// with Greater than 0.
					evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.Greater, 0));
					break;//adds at the first valid request
				}
			}
			//add in qa rescan
			BatchDocumentStep QARescanStep = findNextOrFirstStep(steps, BatchStatus.QASecondPassReview, currentIndex);
			if(QARescanStep != null) {
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 5));
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 6));
			}
			//add in manager resolution step
			BatchDocumentStep managerStep = findNextOrFirstStep(steps, BatchStatus.ManagerResolution, currentIndex);
			if(managerStep != null) {
				evals.Add(new Evaluator(current.ID, managerStep.ID, EvaluatorType.NotEqualTo));
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		/// <summary>
		/// Adds in the default evaluators that are needed to properly get through the Index Status
		/// </summary>
		/// <param name="session"> the current <see cref="Meldanix.Core.Session"/> </param>
		/// <param name="steps"> the list of batch document steps we are working through </param>
		/// <param name="currentIndex"> the index of where we are in terms of adding steps </param>
		/// <returns> the list of evaluators </returns>
		private static EvaluatorList createDefaultIndexEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];

			// Add scan queue sorting evaluators if necessary
			if((currentIndex + 1) < steps.Count && steps[currentIndex + 1].Status == BatchStatus.IndexingFailureResolutionPending) {
				evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, ScanQueueSortingFlags.ByResolution, currentIndex + 1));
			}
			//Add the first valid step for the normal workflow
			for(int i = (currentIndex + 1); i < steps.Count; i++) {
				BatchDocumentStep next = steps[i];
				if(isStatusValidAsAction(next.Status)) {
					// Index steps take the first following action step, QA ones included, and
					// route to it on Greater than 0 rather than unconditionally.
					evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.Greater, 0));
					break;//adds at the first valid request
				}
			}
			//add in qa rescan
			BatchDocumentStep QARescanStep = findNextOrFirstStep(steps, BatchStatus.QASecondPassReview, currentIndex);
			if(QARescanStep != null) {
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 5));
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 6));
			}
			//add in manager resolution
			BatchDocumentStep managerStep = findNextOrFirstStep(steps, BatchStatus.ManagerResolution, currentIndex);
			if(managerStep != null) {
				evals.Add(new Evaluator(current.ID, managerStep.ID, EvaluatorType.NotEqualTo));
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		/// <summary>
		/// Default Evaluators for the job pump to use the Sort Documents By Keyword or Sort Documents By Document Type option
		/// for scan queue sending
		/// </summary>
		/// <param name="session"> the current <see cref="Meldanix.Core.Session"/> </param>
		/// <param name="sourceStep"> the current step that will have its evaluators applied to it </param>
		/// <param name="steps"> the list of steps that'll the current step will use to determine its evaluators </param>
		/// <param name="sortingType"> the scan queue sorting flag (to distinguish sending by keyword or by document </param>
		/// <param name="index"> the current index in the step list </param>
		/// <returns> A fresh list of evaluators </returns>
		private static EvaluatorList createDefaultScanQueueSortingEvaluators(Session session, BatchDocumentStep sourceStep, IReadOnlyList<BatchDocumentStep> steps, ScanQueueSortingFlags sortingType, int index) {
			EvaluatorList evals = new EvaluatorList();
			// The sorting flag picks which sending status to look for. By document matches
			// ApplyingICToDocument, and by resolution matches IndexingFailureResolutionPending.
			BatchStatus status = sortingType == ScanQueueSortingFlags.ByDocument ? BatchStatus.ApplyingICToDocument : BatchStatus.IndexingFailureResolutionPending;
			IEnumerable<BatchDocumentStep> batchDocSteps = findAllNextSteps(steps, status, index);
			ScanQueue sourceScanQueue = sourceStep.GetScanQueue(session);
			// When the source step has no scan queue, ID 0 is used for the rule lookup.
			long sourceScanQueueID = sourceScanQueue != null ? sourceScanQueue.ID : 0;
			int stepEvalCount = 0;

			foreach(BatchDocumentStep currentStep in batchDocSteps) {
				// Only sending steps that carry a target queue ID count. Each target gets its own
				// ordinal, starting at 1, and every rule for that target shares it.
				if(currentStep.Settings.MiscSettings.ContainsKey("ScanQueueID")) {
					long targetScanQueueID = Convert.ToInt64(currentStep.Settings.MiscSettings["ScanQueueID"]);
					stepEvalCount++;
					foreach(ScanQueueSortingRule rule in ScanQueueSortingRule.GetScanQueueSortingRules(session, sourceScanQueueID, targetScanQueueID, sortingType)) {
						// Keyword rules become Equal evaluators with no value. Other rule types
						// become Placeholder evaluators whose value is the operator number and the
						// keyword value joined by a pipe, for example "2|ABC".
						EvaluatorType evalType = rule.Keytype == ScanQueueSortingKeyKeyType.Keyword ? EvaluatorType.Equal : EvaluatorType.Placeholder;
						string evalValue = evalType == EvaluatorType.Equal ? null : string.Format("{0}|{1}", (long)rule.ConditionalOperator, rule.KeywordValue);

						evals.Add(
							new Evaluator(
								sourceStep.ID,
								currentStep.ID,
								evalType,
								rule.DocTypeOrKeywordTypeID,
								evalValue,
								stepEvalCount
							)
						);
					}
				}
			}
			return evals;
		}

		private static EvaluatorList createDefaultQAReviewEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];

			// Add scan queue sorting evaluators if necessary
			if((currentIndex + 1) < steps.Count) {
				// A QA review step can be followed by either kind of sending step, and the next
				// step's status picks the sorting flag.
				if(steps[currentIndex + 1].Status == BatchStatus.IndexingFailureResolutionPending || steps[currentIndex + 1].Status == BatchStatus.ApplyingICToDocument) {
					var sortType = steps[currentIndex + 1].Status == BatchStatus.ApplyingICToDocument ? ScanQueueSortingFlags.ByDocument : ScanQueueSortingFlags.ByResolution;
					evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, sortType, currentIndex + 1));
				}
			}
			//first evaluator is without an action - just the next step
			for(int i = (currentIndex + 1); i < steps.Count; i++) {
				BatchDocumentStep next = steps[i];
				if(isStatusValidAsAction(next.Status)) {
					evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.NoCondition));
					break;//adds at the first valid request
				}//sets negatives after - regular workflow evaluator.
			}
			//first add in the QA Rescan step. This step is the first reject option
			BatchDocumentStep QARescanStep = findNextOrFirstStep(steps, BatchStatus.QASecondPassReview, currentIndex);
			if(QARescanStep != null) {
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 5));
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 6));
			}
			//second add in the QA reindex step. This step is the second reject option.
			BatchDocumentStep reindexStep = findNextOrFirstStep(steps, BatchStatus.QAReindex, currentIndex);
			if(reindexStep != null) {
				evals.Add(new Evaluator(current.ID, reindexStep.ID, EvaluatorType.NotEqualTo));
			}
			//third add in the manager resolution step. This step is the third and final reject option.
			BatchDocumentStep managerStep = findNextOrFirstStep(steps, BatchStatus.ManagerResolution, currentIndex);
			if(managerStep != null) {
				evals.Add(new Evaluator(current.ID, managerStep.ID, EvaluatorType.NotEqualTo));
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		private static EvaluatorList createDefaultQAImageQualityEvaluators(Session session, IReadOnlyList<BatchDocumentStep> steps, int currentIndex) {
			EvaluatorList evals = new EvaluatorList();
			BatchDocumentStep current = steps[currentIndex];

			// Add scan queue sorting evaluators if necessary
			if((currentIndex + 1) < steps.Count && steps[currentIndex + 1].Status == BatchStatus.ApplyingICToDocument) {
				evals.AddRange(createDefaultScanQueueSortingEvaluators(session, current, steps, ScanQueueSortingFlags.ByDocument, currentIndex + 1));
			}

			//first evaluator is without an action - just the next step
			for(int i = (currentIndex + 1); i < steps.Count; i++) {
				BatchDocumentStep next = steps[i];
				if(isStatusValidAsAction(next.Status)) {
					evals.Add(new Evaluator(current.ID, next.ID, EvaluatorType.NoCondition));
					break;//adds at the first valid request
				}//sets negatives after - regular workflow evaluator.
			}
			//add in the QA Rescan step. This step is the reject option
			BatchDocumentStep QARescanStep = findNextOrFirstStep(steps, BatchStatus.QASecondPassReview, currentIndex);
			if(QARescanStep != null) {
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 5));
				evals.Add(new Evaluator(current.ID, QARescanStep.ID, EvaluatorType.Greater, 6));
			}
			setEvaluatorOrdinalPosition(evals);
			return evals;
		}

		/// <summary>
		/// Checks if a Status is one of the Four Core Batch Processing statuses
		/// </summary>
		/// <param name="status"> the status to check </param>
		/// <returns> if the status is a core batch processing status </returns>
		private static bool isQaProcessStatus(BatchStatus status) {
			// These are the QA reject statuses that the reject templates keep out of the normal
			// forward route. QA review itself is not in this list.
			return (
				status == BatchStatus.ManagerResolution ||
				status == BatchStatus.QASecondPassReview ||
				status == BatchStatus.QAReindex ||
				status == BatchStatus.QAEscalation
				);
		}

		/// <summary>
		/// Goes through the evaluators and sets their positions, ordering where arbitrary values were set.
		/// This code is a slightly higher efficiency then appending 1 to the largest value to execute the
		/// basic tasks from a smaller subset, leaving the rest as zeroes.
		/// </summary>
		/// <param name="evalList"> the list of evaluators to process </param>
		private static void setEvaluatorOrdinalPosition(IList<Evaluator> evalList) {
			// Both queries are lazy and are evaluated again each time they are enumerated. The
			// count and the max are taken before the loop renumbers anything, so the starting
			// value reflects the list as it was passed in.
			IEnumerable<Evaluator> validEvals = evalList.Where(delegate(Evaluator eval) { return (eval.OrdinalPosition != 0); });
			int count = validEvals.Count();
			IEnumerable<Evaluator> defaultEvals = evalList.Where(delegate (Evaluator eval) { return eval.OrdinalPosition == 0; });
			// Evaluators that already carry a nonzero ordinal keep it, and the zero ones are
			// numbered downward starting above the highest existing ordinal. Example: existing
			// ordinals 1 and 1 from one sorting target, plus three zero evaluators, gives a start
			// of 1 + 3 = 4, so the zero ones become 4, 3 and 2 in list order. With no nonzero
			// ordinals and two zero evaluators, they become 2 and 1.
			long defaultOrdinalValue = (count > 0 ? validEvals.Select(eval => eval.OrdinalPosition).Max() : 0) + defaultEvals.Count();
			// Assigning an ordinal inside this loop removes that evaluator from the zero filter,
			// but the enumerator is a fresh LINQ pass over the list, so each zero evaluator is
			// still visited exactly once.
			foreach(Evaluator eval in defaultEvals) {
				eval.OrdinalPosition = defaultOrdinalValue--;
			}
		}

		private static IEnumerable<BatchDocumentStep> createBatchDocumentStepsForBatchStatus(Session session, BatchStatus status, long scanProcessID) {
			// A status without an action mapping produces no step.
			var mapping = ScanProcess.GetBatchDocumentActionMapping(status);
			if(mapping != null) {
				//Batch Status with special action
				switch(status) {
					case BatchStatus.ApplyingICToDocument:
					case BatchStatus.IndexingFailureResolutionPending:
						return createExportBatchDocumentStepForSendToScanQueue(session, mapping, status, scanProcessID);
					case BatchStatus.AwaitingAclIntelligentCapture:
					case BatchStatus.ApplyingDataExtractionScript:
						return createIntelligentCaptureBatchDocumentStep(mapping, status, scanProcessID);
					default:
						//multi-page steps are not valid in a scan queue.
						if(mapping.BatchDocumentSubStatus != BatchDocumentSubStatus.MultiPageProcessing) {
							if(mapping.BatchDocumentAction == BatchDocumentAction.Import) {
								// Import steps take their name from the localized import string.
								// This overwrites the mapping's default name.
								mapping.DefaultActionName = Strings.GetString("STR_RC_IMPORT");
							}
							var step = createBatchDocumentStep(mapping, mapping.DefaultActionName, status, scanProcessID);
							if(step == null) {
								return Enumerable.Empty<BatchDocumentStep>();
							}
							return step.AsEnumerable();
						}
						break;
				}
			}
			return Enumerable.Empty<BatchDocumentStep>();
		}

		private static BatchDocumentStep createBatchDocumentStep(StatusQueueActionMapping mapping, string actionName, BatchStatus status, long scanProcessID) {
			return new BatchDocumentStep() {
				Action = mapping.BatchDocumentAction,
				Status = status,
				ScanProcessXScanQueueID = scanProcessID,
				SubState = new BatchDocumentSubStep(mapping.BatchDocumentSubStatus),
				Name = actionName
			};
		}

		private static IEnumerable<BatchDocumentStep> createExportBatchDocumentStepForSendToScanQueue(Session session, StatusQueueActionMapping mapping, BatchStatus status, long scanProcessID) {
			var sqp = ScanQueueProcess.FromID(session, scanProcessID);
			var scanQueueID = sqp != null ? sqp.ScanQueueID : 0;
			var scanQueue = ScanQueue.FromID(session.DataSourceName, scanQueueID);

			var sortType = status == BatchStatus.ApplyingICToDocument ? ScanQueueSortingFlags.ByDocument : ScanQueueSortingFlags.ByResolution;
			var scanQueueSortingJobList = ScanQueueDataAccessRegistry.Instance.GetService().Create(session).GetScanQueueSortingJobs(scanQueueID, sortType);
			// One sending step is created per sorting job for the process's queue. With no jobs,
			// the status produces no step, and the mapping fallback in buildSteps applies.
			foreach(sqredirectjob sortJob in scanQueueSortingJobList) {
				var step = createBatchDocumentStep(mapping, mapping.DefaultActionName, status, scanProcessID);
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.QueueSend);
				// A queue set up for multi-page batches overrides the action with the multi-page
				// send. This relies on SetSetting replacing the earlier action value.
				if(scanQueue != null && FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.BatchListTypeMultiPage)) {
					//Create multi-page doc set
					step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.QueueSendMultiPage);
				}
				// The target queue ID stored here is what createDefaultScanQueueSortingEvaluators
				// reads to find the sorting rules for this step.
				step.Settings.MiscSettings.Add("ScanQueueID", sortJob.targetqueuenum);
				step.Settings.MiscSettings.Add("StatusStepID", sortJob.status);
				step.Settings.StepSettings.Add(3);
				yield return step;
			}
		}

		private static IEnumerable<BatchDocumentStep> createIntelligentCaptureBatchDocumentStep(StatusQueueActionMapping mapping, BatchStatus status, long scanProcessID) {
			var intelligentCaptureStep = createBatchDocumentStep(mapping, mapping.DefaultActionName, status, scanProcessID);
			// The capture step is yielded before it is checked, so the check below sees its
			// settings as created. A freshly created step has no action settings yet.
			yield return intelligentCaptureStep;
			//only for processed scripts, should we add an index step in case the Intelligent Capture did not identify it anywhere.
			if(status == BatchStatus.AwaitingAclIntelligentCapture
				|| (status == BatchStatus.ApplyingDataExtractionScript && !intelligentCaptureStep.Settings.ActionSettings.Contains(2))) {
				var nextStep = createBatchDocumentStep(ScanProcess.GetBatchDocumentActionMapping(BatchStatus.Index), Strings.GetString("STR_OS_AP_INDEXING"), BatchStatus.Index, scanProcessID);
				//if classic mode (DPE) only be unidentified, else (ICRES) it is for fully unidentified, and need the fully check for setting
				long autoImportSetting = (status != BatchStatus.ApplyingDataExtractionScript) ? 72 : 73;
				nextStep.Settings.ActionSettings.Add(autoImportSetting);
				yield return nextStep;
			}
		}

		/// <summary>
		/// Creates a BatchDocumentStepSettings object that has all the settings set that the desginer does for the Import step.
		/// This is used in template workflow configuration.
		/// </summary>
		/// <param name="action"> The action the step will be performing. </param>
		/// <param name="scanQueue"> The scan queue that defines the step's settings. </param>
		/// <returns> BatchDocumentStepSettings </returns>
		public static BatchDocumentStepSettings GetBatchDocumentStepSettingsByAction(BatchDocumentAction action, ScanQueue scanQueue) {
			// This builds a throwaway step only to reuse the settings mapping by action. The step
			// is never saved, and its settings are returned on their own.
			BatchDocumentStep step = new BatchDocumentStep() {
				Action = action
			};
			setBatchDocumentStepSettings(step, scanQueue);
			return step.Settings;
		}

		private static void saveBatchDocumentStep(Session session, BatchDocumentStep step) {
			// Entry runs on the sub-state before every save, so the sub-state is applied again on
			// the second save as well.
			if(step.SubState != null) {
				step.SubState.Entry(step);
			}
			step.Save(session);
		}

		private static BatchDocumentStep findNextOrFirstStep(IReadOnlyList<BatchDocumentStep> steps, BatchStatus status, int index) {
			//first find one in the next set.
			for(int j = index; j < steps.Count; j++) {
				BatchDocumentStep nextAction = steps[j];
				if(nextAction.Status == status) {
					return nextAction;
				}
			}

			//second, find the first one instead
			for(int i = 0; i < index; i++) {
				BatchDocumentStep nextAction = steps[i];
				if(nextAction.Status == status) {
					return nextAction;
				}
			}
			return null;
		}

		private static IEnumerable<BatchDocumentStep> findAllNextSteps(IReadOnlyList<BatchDocumentStep> steps, BatchStatus status, int index) {
			// This returns every step with the status from index onward, in list order. The
			// sorting ordinals follow this order.
			for(int i = index; i < steps.Count; i++) {
				if(steps[i].Status == status) {
					yield return steps[i];
				}
			}
		}

		/// <summary>
		/// A method that updates the information in a client side batch document on import
		/// </summary>
		/// <param name="step"> the BatchDocument to change </param>
		/// <param name="scanQueue"> the ScanQueue containing the import information </param>
		private static void setBatchDocumentStepSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			// The action comes from the mapping, not the status. Actions not listed fall through
			// with no settings.
			switch(step.Action) {
				case BatchDocumentAction.Export:
					mapScanQueueExportSettings(step, scanQueue);
					break;
				case BatchDocumentAction.Index:
					mapScanQueueIndexSettings(step, scanQueue);
					break;
				case BatchDocumentAction.Review:
					mapScanQueueVerifySettings(step, scanQueue);
					break;
				case BatchDocumentAction.Barcode:
					mapScanQueueBarCodeSettings(step, scanQueue);
					break;
				case BatchDocumentAction.Advanced:
					mapScanQueueAdvancedCaptureSettings(step, scanQueue);
					break;
				case BatchDocumentAction.CustomProcess:
					mapScanQueueCustomProcessSettings(step, scanQueue);
					break;
				case BatchDocumentAction.ScanCapture:
					mapScanQueueCaptureSettings(step, scanQueue);
					break;
				case BatchDocumentAction.InternalImageQualityReview:
					mapScanQueueImageQualityReviewSettings(step, scanQueue);
					break;
				case BatchDocumentAction.IntelligentCaptureVerification:
				case BatchDocumentAction.IntelligentCaptureStartOnBackSide:
					mapScanQueueIntelligentCaptureSettings(step, scanQueue);
					break;
				case BatchDocumentAction.Ocr:
					mapScanQueueOCRSettings(step, scanQueue);
					break;
				case BatchDocumentAction.Import:
					mapScanQueueImportSettings(step, scanQueue);
					break;
				case BatchDocumentAction.DocumentClassification:
					mapScanQueueDocumentClassificationSettings(step, scanQueue);
					break;
				case BatchDocumentAction.AwaitingCommit:
					mapScanQueueAwaitingCommitSettings(step);
					break;
				//The following step actions have no settings.
				case BatchDocumentAction.ApplyCode:
				case BatchDocumentAction.Map:
				case BatchDocumentAction.Medical:
				case BatchDocumentAction.MultiPageProcessing:
				case BatchDocumentAction.Object:
				case BatchDocumentAction.Page:
					break;
			}
		}

		private static void mapScanQueueIndexSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			// Each set flag turns on one action setting. Auto commit also sets
			// CommitOnIndexComplete further down.
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.AutoCommit)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AutoCommit);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.UseDefaultKeywordValues)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.DefaultKeyword);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.SkipIndexOnConfidenceConflict)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.SkipOnConflict);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.SkipIndexOnConfidenceHigh)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.SkipOnHigh);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.PreIcrStartIndexOfflimits)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsSkipICR);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.PreIcrEndIndexOfflimits)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsEndICR);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ClearFolderOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsClearPriorToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ClearFolderOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsClearAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ApplyDefaultKWOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsApplyDefaultsPrioToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ApplyDefaultKWOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsApplyDefaultsAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.UseDefaultSweepFolderOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsUseDefaultSweepPrioToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.UseDefaultSweepFolderOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsUseDefaultSweepAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.UseDocTypeImportFormat)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsUseImportFormat);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.StripDocumentKeywords)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsStripKeywords);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.UseDataStripOnAutoImport)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsUseDataExtractionOnSubsequentStrip);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.AutoImportAllDocument)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.IndexKeywordsOnAllDocument);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.AutoImportChainCommit)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ChainCommit);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexICRefresh)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RefreshSettingsAndProcess);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexICRefreshOnError)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RefreshSettingsAndProcessIfFail);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexOnBackVerificationOnly)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.VerifyOnBackSide);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexRedirectLimits)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RedirectMinConfidenceValue);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexRedirectLimitsTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RedirectExceedsMinConfidenceValue);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.ExportSearchEntireDocument)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OverrideRetentionSearch);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.ConfirmationBarcodeExported)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ConfirmBarcodeExport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionSkipFolderHandling)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.IndividualKeyFolderHandling);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionBlankKeywordAsNull)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ReplaceBlankKeywordWithDefault);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionBlankKeywordAsNullTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.PreserveCurrentAsDefault);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionTrimKeywords)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.TrimKeywordValues);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.KeywordEncryptionLevelRecalcPagesAffected)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RefreshPageKeywords);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.ICrAutoVerifyBelowAutoImportConf)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AutoVerifyBelowAutoImportConf);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.ICrAutoVerifyBelowMinimumConf)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AutoVerifyBelowMinimumConf);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.TreatCurrentValueAsDefault)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.UsePartialKeywordAsDefaultValue);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.ValidateKeywordsOnCommit)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ValidateKeywordsOnCommit);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.ValidateKeywordsOnSave)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ValidateKeywordsOnSave);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.RequireAllRequiredKeywords)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RequireAllRequiredKeywords);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.RequireAllRequiredKeywordsTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RequireAllRequiredKeywordsTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.AutoScriptOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsDataExtractionPrioToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.AutoScriptOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsDataExtractionAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.AutoCategorizeOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsSingleDocumentTypePrioToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.AutoCategorizeOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.OfflimitsDocumentTypeAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.KeyPhysicalDeviceToDoc)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.KeyPhysicalDeviceToDoc);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.MapEmailFieldToDocument)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.MapBarcodeKeyToDocument);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.KeepExistingPatchDocType)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.KeepExistingPatchDocumentType);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.AutoCommit)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.CommitOnIndexComplete);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.PromptForDocumentDate)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.PromptForDocumentDate);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.RetainKeywordsBetweenDocuments)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RetainKeywordsBetweenDocuments);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.RetainDocumentTypeBetweenDocuments)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.RetainDocumentTypeBetweenDocuments);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.AutoImportAllDocuments)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AllDocuments);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.AutoImportKeepExistingFolder)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.PreventFolderAutofills);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.AutoImportSkipBlankPages)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.SkipBlankPages);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.AutoImportSkipSeparatorPages)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.SkipSeparatorPages);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexUseLastDocumentType)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.UseLastDocumentType);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexUseLastKeywords)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.UseLastKeywords);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.ExportUseCustomPagesPerLine)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.FullTextRespectLinesPerPage);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.ShowDocumentHistory)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ShowDocumentHistory);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.ShowPageThumbnails)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ShowPageThumbnails);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.CompareData)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.KeyExternalData);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.PreventFolderAutofill)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.PreventFoldeAutofill);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.SweepFolderAsAFolder)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AsSweepFolder);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.IndexAllPagesOnDocument)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.IndexAllPages);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.AllowDocumentTypeChange)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AllowDocumentTypeChange);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.AllowPageDeletion)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AllowPageDeletion);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.AllowPageReorder)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AllowPageReorder);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.AllowDocumentSplit)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AllowDocumentSplit);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.AllowDocumentMerge)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AllowDocumentMerge);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.AllowDocumentRescan)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AllowDocumentRescan);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.MetadataMatchingHighConfMapping)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.MetadataMatchingHighConfMapping);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.LogClientFileImport)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.LogClientFileImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.LogClientFileDetails)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.LogClientFileDetails);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexAutoNameDocuments)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.AutoNameDocuments);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.ShowIntelligentCaptureDocumentType)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIndexAction.ExtendIntelligentCaptureDocumentType);
			}

			((Dictionary<string, object>) step.Settings.MiscSettings)["PreIndexDocumentTypeID"] = scanQueue.DefaultDocumentTypeID;
		}

		private static void mapScanQueueVerifySettings(BatchDocumentStep step, ScanQueue scanQueue) {
			//sets all the ScanQueue values that don't need more specific settings
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.AutoCommit)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.AutoCommit);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.UseDefaultKeywordValues)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.DefaultKeyword);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.SkipIndexOnConfidenceConflict)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.SkipOnConflict);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.SkipIndexOnConfidenceHigh)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.SkipOnHigh);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.PreIcrStartIndexOfflimits)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsSkipICR);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.PreIcrEndIndexOfflimits)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsEndICR);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ClearFolderOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsClearPriorToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ClearFolderOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsClearAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ApplyDefaultKWOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsApplyDefaultsPrioToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.ApplyDefaultKWOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsApplyDefaultsAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.UseDefaultSweepFolderOffLimitBeforeICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsUseDefaultSweepPrioToImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.UseDefaultSweepFolderOffLimitAfterICR)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsUseDefaultSweepAfterImport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.UseDocTypeImportFormat)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsUseImportFormat);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.StripDocumentKeywords)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsStripKeywords);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.UseDataStripOnAutoImport)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OfflimitsUseDataExtractionOnSubsequentStrip);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.AutoImportAllDocument)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.IndexKeywordsOnAllDocument);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.AutoImportChainCommit)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.ChainCommit);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexICRefresh)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.RefreshSettingsAndProcess);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexICRefreshOnError)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.RefreshSettingsAndProcessIfFail);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexOnBackVerificationOnly)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.VerifyOnBackSide);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexRedirectLimits)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.RedirectMinConfidenceValue);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.PreIndexRedirectLimitsTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.RedirectExceedsMinConfidenceValue);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.ExportSearchEntireDocument)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.OverrideRetentionSearch);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.ConfirmationBarcodeExported)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.ConfirmBarcodeExport);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionSkipFolderHandling)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.IndividualKeyFolderHandling);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionBlankKeywordAsNull)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.ReplaceBlankKeywordWithDefault);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionBlankKeywordAsNullTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.PreserveCurrentAsDefault);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.DataExtractionTrimKeywords)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.TrimKeywordValues);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.KeywordEncryptionLevelRecalcPagesAffected)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.RefreshPageKeywords);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.ICrAutoVerifyBelowAutoImportConf)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.AutoVerifyBelowAutoImportConf);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.ICrAutoVerifyBelowMinimumConf)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.AutoVerifyBelowMinimumConf);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.ShowIntelligentCaptureDocumentType)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentCaptureAction.ExtendIntelligentCaptureDocumentType);
			}
			((Dictionary<string, object>) step.Settings.MiscSettings)["PreIndexDocumentTypeID"] = scanQueue.DefaultDocumentTypeID;
		}

		private static void mapScanQueueBarCodeSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			//create a bar code settings object with the script process ID
			var bcSettings = new BarCodeStepSettings(step.Settings, scanQueue.BarcodeProcess, scanQueue.ID);

			bcSettings.ClearFolderKeywords = scanQueue.ClearFolderKeywords;
			bcSettings.KeepCommonKeywords = scanQueue.KeepCommonKeywords;
			bcSettings.KeepKeywords = scanQueue.KeepKeywords;
			bcSettings.SeparateOnBlankPage = scanQueue.SeparateOnBlankPage;
			bcSettings.SeparateOnPatchPage = scanQueue.SeparateOnPatchPage;
			bcSettings.BarcodeAppendMatches = scanQueue.BarcodeAppendMatches;
			bcSettings.BarcodeAppendEntireDocument = scanQueue.BarcodeAppendEntireDocument;
			bcSettings.PreventAutofillsAtScanTime = scanQueue.PreventAutofillsAtScanTime;
			bcSettings.AudibleFeedback = FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.AudibleFeedback);
			bcSettings.RevertToInitialDocumentType = scanQueue.RevertToInitialDocumentType;
			bcSettings.BarcodeAppendSameBatch = scanQueue.BarcodeAppendSameBatch;
			bcSettings.BarcodeAppendToBeginning = scanQueue.BarcodeAppendToBeginning;
			bcSettings.BarcodeQueueNoRename = FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.QueueBarcodingUseFolderName);
			bcSettings.DiscardBlankPage = scanQueue.DiscardBlankPage;
			bcSettings.DiscardPatchPage = scanQueue.DiscardPatchPage;
			bcSettings.DiscardPatchPageBack = scanQueue.DiscardPatchPageBack;
			bcSettings.MaintainBlankPages = scanQueue.MaintainBlankPages;
			bcSettings.PatchExclude = scanQueue.PatchExclude;
			bcSettings.Threshold = scanQueue.Threshold;
		}

		private static void mapScanQueueImportSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			//default to sweep option
			step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.Sweep);
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.RetainAutoKeywords)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.RetainAutoKeywords);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.UseDataExportOption)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.UseDataExportOption);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.ProcessBarcodeQueues)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.ProcessBarcodeQueues);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.UseScriptToSweepOnly)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.UseScriptForFileSelection);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.UseDefaultReportIfPrinterOffline)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.UseDefaultReportIfPrinterOffline);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.OverrideOutputSetting)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideOutputSetting);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.OverrideOutputSettingTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideOutputSettingTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.OverrideOutputSettingThree)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideOutputSettingThree);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.OverrideOutputSettingFour)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideOutputSettingFour);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.OverrideImportDefaultDocType)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultDocType);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.OverrideImportDefaultSweepPath)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultSweep);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags3, ScanFlags3.OverrideImportDefaultSweepPathTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultSweepTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.OverrideImportMaxBackgroundThreads)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideMaxBackgroundThreads);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.OverrideImportMaxBackgroundThreadsTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideMaxBackgroundThreadsTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.OverrideImportDiskGroup)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDiskGroup);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.OverrideImportFileFormat)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideFileFormat);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.OverrideImportBatchSize)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideBatchSize);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.OverrideImportBatchSizeTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideBatchSizeTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.OverrideImportPriority)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverridePriority);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.OverrideImportPriorityTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverridePriorityTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.OverrideImportSweepSubfolders)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideSweepSubfolders);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.OverrideImportDeleteAfterSweep)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDeleteAfterSweep);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags5, ScanFlags5.OverrideImportFileTypeFilter)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideFileTypeFilter);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.OverrideImportMaxFileSize)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideMaxFileSize);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.OverrideImportMaxFileSizeTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideMaxFileSizeTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.OverrideDefaultAutoKeording)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultAutoKeyword);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.OverrideDefaultAutoKeyingScript)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultAutoKeywordScript);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.OverrideDefaultScanFormat)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultScanFormat);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags1, ScanFlags1.OverrideDefaultScanFormatTwo)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultScanFormatTwo);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags2, ScanFlags2.OverrideDefaultWorkflowProcess)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDefaultWorkflowProcess);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.OverrideImportDocumentDate)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.OverrideDocumentDate);
			}
			if(scanQueue.ClearFolderKeywords) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.ClearFolderKeywords);
			}
			// An existing sweep path is never overwritten, and an empty queue directory adds
			// nothing.
			if(!String.IsNullOrEmpty(scanQueue.SweepDirectory) && !((Dictionary<string, object>)step.Settings.MiscSettings).ContainsKey("DefaultSweepPath")) {
				((Dictionary<string, object>)step.Settings.MiscSettings).Add("DefaultSweepPath", scanQueue.SweepDirectory);
			}

			//add the pre-existing data to the step - no need to save
			((Dictionary<string, object>) step.Settings.MiscSettings)["PreIndexDocumentTypeID"] = scanQueue.DefaultDocumentTypeID;
			((Dictionary<string, object>) step.Settings.MiscSettings)["BarCodeProcessID"] = (!scanQueue.BarcodeQueue && scanQueue.BarcodeProcess != null) ? scanQueue.BarcodeProcess.ID : 0;
			((Dictionary<string, object>) step.Settings.MiscSettings)["ExcludePatchTypes"] = BarCodeStepSettings.PatchTypeToExcludeString(scanQueue.PatchExclude);
			((Dictionary<string, object>) step.Settings.MiscSettings)["BlankPageThreshold"] = scanQueue.Threshold;
		}

		private static void mapScanQueueImportDefaultSettings(BatchDocumentStep step) {
			//default to sweep option
			step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentImportDefaultAction.Sweep);
		}

		private static void mapScanQueueExportSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			//Map  some settings from a scan queue that don't have anything to do with a 'Status' Action
		}
		private static void mapScanQueueAdvancedCaptureSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			// Skip all sepration, advanced capture will be completely manual at verification
			if(scanQueue.ACSkipDocumentsUnidentifiedFirstPage) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionAdvanced.SkipSeperation);
			}

			// Advanced Capture Stop on back sides, no condition on back sides
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags7, ScanFlags7.AdvCapVeryStartOnBack)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionAdvanced.AllowNoMeetsConditionsOnBacks);
			}
		}

		private static void mapScanQueueCustomProcessSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			//map the separate and discard fields for CustomProcess
			if(scanQueue.SeparateOnBlankPage) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionCover.SeparateOnBlankPage);
			}
			if(scanQueue.DiscardBlankPage) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionCover.DiscardBlankPage);
			}
			if(scanQueue.MaintainBlankPages) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionCover.MaintainBlankPages);
			}
			if(scanQueue.SeparateOnPatchPage) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionCover.SeparateOnPatchPage);
			}
			if(scanQueue.DiscardPatchPage) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionCover.DiscardPatchPage);
			}
			if(scanQueue.DiscardPatchPageBack) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentProcessActionCover.DiscardPatchPageBack);
			}
		}

		private static void mapScanQueueOCRSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			//map all values
			step.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.IntelligentCaptureQueue);
			if(scanQueue.AutoFullPageOCRBatches) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentOCRAction.AutoOCR);
			}
			if(scanQueue.FullPageOCRRespectLinesPerPage) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentOCRAction.PagesPerLine);
			}
		}


		private static void mapScanQueueImageQualityReviewSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			//sets all the ScanQueue values that don't need more specific settings
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags4, ScanFlags4.RuntimeExceptionOnDocCreation)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentQAImageQualityAction.DocRunTimeException);
			}
			if(FlagUtility.IsFlagSet(scanQueue.RawScanFlags6, ScanFlags6.QAImageQualityReviewSecondaryQueueCopy)) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentQAImageQualityAction.SecondaryQueueCopy);
			}
		}

		private static void mapScanQueueIntelligentCaptureSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			step.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.IntelligentCaptureQueue);
			// Both verification flags set the same RequireVerification action.
			if(scanQueue.IcapRequireDocumentVerification) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIntelligentCaptureAction.RequireVerification);
			}
			if(scanQueue.IcapDisableAutomatedDocumentSeparation) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIntelligentCaptureAction.DisableDocSep);
			}
			if(scanQueue.IceobRequireDocumentVerification) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIntelligentCaptureAction.RequireVerification);
			}
			if(scanQueue.IceobSkipVerification) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentIntelligentCaptureAction.SkipVerification);
			}
		}

		private static void mapScanQueueDocumentClassificationSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			step.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.IntelligentCaptureQueue);
		}

		private static void mapScanQueueCaptureSettings(BatchDocumentStep step, ScanQueue scanQueue) {
			if(scanQueue.RestrictedQARescan) {
				step.SetSetting(BatchDocumentSettingType.Action, (long)BatchDocumentQARescanAction.RescanOnly);
			}
		}

		private static void mapScanQueueAwaitingCommitSettings(BatchDocumentStep step) {
			step.SetSetting(BatchDocumentSettingType.Step, (long)ScanQueueType.IntelligentCaptureQueue);
		}

		/// <summary> The dictionary for internal mapping, for the status. </summary>
		[ThreadStatic]
		private static Dictionary<BatchStatus, long> _stepStatusMappings = null;
	}
}
