/*
 * Manual document-preparation step for a scanned batch. On construction it loads any verification
 * state already stored for the batch. StopDocPrep takes the results element from the step.
 * Depending on the step's action and the "state" flag, it hands the results to a DocPrepWorker on
 * a background task, stores them as a VerificationBatchResult in the batch's DocPrepState, or does
 * both.
 */
using System;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning.Classification;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Core.Scanning
{
    public class DocPrepProcess : ManualProcessBase
    {
        private DocPrepState _currentState;
        private string _errorCondition;

        public string ErrorCondition => _errorCondition;

        public DocPrepState CurrentState => _currentState;

        public DocPrepProcess(Session session, BatchScan batch, long statusStepID)
            : base(session, batch, statusStepID)
        {
            LoadCurrentState();
        }

        public override DocumentList GetProcessDocuments()
        {
            return CoreDocuments;
        }

        public override bool IsValidStatus(BatchDocumentAction action)
        {
            // Only custom processes are accepted. For those, a missing document set or status step
            // makes the comparison null, and null never equals an action, so the result is false.
            if (!IsCustomProcess)
            {
                return false;
            }

            return BatchDocumentSet?.StatusStep?.Action == action;
        }

        public void StopDocPrep(Element results, bool transitionBatch, ElementList coreDocumentList)
        {
            if (results == null)
                return;

            // The flag counts only when the property exists. bool.Parse accepts only "True" or
            // "False" in any letter case and throws on other text, for example "1".
            bool isManualProcess = results.ContainsProperty("state") && bool.Parse(results["state"].ToString());
            // Export steps always go to the worker. Any other action goes to the worker only when
            // the flag is false. An export with the flag true therefore both starts the worker and
            // saves state below.
            if (StatusStep.Action == BatchDocumentAction.ExportToRepository
                || !isManualProcess)
            {
                // Process the payload and move the batch on in the background
                var payload = new DocPrepWorkerPayload(this, results);
                var worker = new DocPrepWorker(_session, transitionBatch, payload);
                // The task is not awaited, so this method returns before the worker finishes.
                // Errors on the task are only logged, and the worker is disposed whether it
                // succeeds or fails.
                Task.Run(() =>
                {
                    try
                    {
                        worker.ProcessBatch();
                    }
                    catch (Exception ex)
                    {
                        DiagnosticsLogger.WriteError(ex, null);
                    }
                    finally
                    {
                        worker.Dispose();
                    }
                });
            }

            if (isManualProcess)
            {
                //if state is true store it in database
                var state = new VerificationBatchResult();
                if (StatusStep.Action == BatchDocumentAction.ExportToRepository)
                {
                    //Remove the task actions before the results are stored.
                    results.Properties.Remove("actions");

                    state.LoadDataFromElement(results);
                }
                else if (StatusStep.Action == BatchDocumentAction.Verify)
                {
                    state.LoadDataFromElement(results);
                    state.GenerateDocumentHash(coreDocumentList);
                }
                
                SaveDocPrepState(state);
            }
        }

        private void SaveDocPrepState(VerificationBatchResult vBatchResultState)
        {
            // Nothing is saved unless the sanitized results element is present. A null state is
            // also skipped.
            if (vBatchResultState?.SanitizedBatchResultsElement != null)
            {
                if (_currentState == null)
                {
                    // Created lazily on the first save when no state was loaded. If there is no
                    // document set, 0 is used as its ID.
                    _currentState = new DocPrepState(Batch.ID, BatchDocumentSet?.DocumentSetID ?? 0);
                }

                _currentState.PrepState = vBatchResultState;
                _currentState.Save(_session);
            }
        }

        private void LoadCurrentState()
        {
            // With no batch, the current state stays null, and a later save creates it fresh.
            if (Batch != null)
            {
                ClassifierDataAccess dataAccess = new ClassifierDataAccess(_session);
                _currentState = dataAccess.GetClassificationVerificationState(Batch.ID);
            }
        }
    }
}
