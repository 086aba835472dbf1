/*
 * Exposes one set of barcode and document-append options for a processing step, read from
 * whichever of two sources was supplied. When a routing step is present, every property reads only
 * the step: most flags come from its ActionSettings collection, and several properties switch to a
 * Copy-specific flag when the step's action is Copy. A property uses the matching scan-queue value
 * only when the step is null, and returns false when both are null. Nothing is cached, so each
 * read reflects the sources' current state.
 */
using Meldanix.Common.Core;
using System;

namespace Meldanix.Core.Batch
{
    public class ProcessStepSettings
    {
        private readonly ScanQueue _scanQueue;
        /// <summary>
        /// Takes precedence over _scanQueue in every getter, so a queue value is ignored whenever a
        /// step is set.
        /// </summary>
        private readonly Batch.Routing.BatchDocumentStep _statusStep; 

        /// <summary>
        /// Either argument may be null; callers can check AreSet to see whether at least one source
        /// was given.
        /// </summary>
        public ProcessStepSettings(ScanQueue scanQueue, Batch.Routing.BatchDocumentStep statusStep)
        {
            _scanQueue = scanQueue;
            _statusStep = statusStep;
        }

        public bool AreSet
        {
            // Also true when both are set, in which case the step's values win.
            get { return _scanQueue != null || _statusStep != null; }
        }

        public bool HasBarcodeProcess
        {
            get
            {
                if (_statusStep != null)
                {
                    object barCodeObject;
                    // The step stores the barcode process id as an untyped misc setting, so
                    // Convert.ToInt64 normalises it. For example, a boxed 7 or the string "7"
                    // gives 7, which counts as a process, while 0, a negative id or null (which
                    // converts to 0) do not. A non-numeric string would throw from Convert.
                    if (_statusStep.Settings.MiscSettings.TryGetValue("BarCodeProcessID", out barCodeObject))
                    {
                        return Convert.ToInt64(barCodeObject) > 0;
                    }
                    // A missing key means false even if the scan queue has a barcode process,
                    // because the queue is never consulted once a step exists.
                    return false;
                }
                else if (_scanQueue != null)
                    return _scanQueue.BarcodeProcess != null;

                return false;
            }
        }

        public bool BarcodeAppendToBeginning
        {
            get
            {
                // Options are held as long values of the flag enum, and the option is on only if
                // that value is in ActionSettings.
                if (_statusStep != null)
                    return _statusStep.Settings.ActionSettings.Contains((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendToBeginning);

                return _scanQueue != null && _scanQueue.BarcodeAppendToBeginning;
            }
        }

        public bool BarcodeAppendEntireDocument
        {
            get
            {
                if (_statusStep != null)
                    return _statusStep.Settings.ActionSettings.Contains((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendEntireDocument);

                return _scanQueue != null && _scanQueue.BarcodeAppendEntireDocument;
            }
        }

        public bool BarcodeAppendMatches
        {
            get
            {
                if (_statusStep != null)
                    return _statusStep.Settings.ActionSettings.Contains((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendMatches);

                return _scanQueue != null && _scanQueue.BarcodeAppendMatches;
            }
        }

        public bool AppendToBeginning
        {
            get
            {
                if (_statusStep != null)
                {
                    // Copy steps keep their own append flags, so this reads
                    // DocumentCopyAppendToBeginning for Copy and DocumentAppendToBeginning for any
                    // other action.
                    if(_statusStep.Action == BatchDocumentAction.Copy)
                        return _statusStep.Settings.ActionSettings.Contains((long)BatchDocumentActionSettingsFlagOption.DocumentCopyAppendToBeginning);
                    return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                        .DocumentAppendToBeginning);
                }

                return _scanQueue != null && _scanQueue.AppendToBeginning;
            } 
        }

        public bool AppendMatchingDocuments
        {
            get
            {
                if (_statusStep != null)
                {
                    // Same Copy-versus-other split as AppendToBeginning, using the
                    // DocumentCopyAppendMatches flag for Copy steps.
                    if (_statusStep.Action == BatchDocumentAction.Copy)
                        return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                            .DocumentCopyAppendMatches);
                    return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                        .DocumentAppendMatches);
                }

                return _scanQueue != null && _scanQueue.AppendMatchingDocuments;
            }
        }

        public bool BarcodeAppendSameBatch
        {
            get
            {
                // This option has no Copy-specific flag, so one flag applies whatever the step's
                // action is.
                if (_statusStep != null)
                    return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                        .BarcodeAppendSameBatch);

                return _scanQueue != null && _scanQueue.BarcodeAppendSameBatch;
            }
        }

        public bool CheckPreviousRevision
        {
            get
            {
                if (_statusStep != null)
                {
                    // Copy steps check CopyCheckPreviousRevision, and every other action checks
                    // CheckPreviousRevision.
                    if (_statusStep.Action == BatchDocumentAction.Copy)
                        return
                            _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                                .CopyCheckPreviousRevision);
                    return
                        _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                            .CheckPreviousRevision);
                }

                return _scanQueue != null && _scanQueue.CheckPreviousRevision;
            }
        }

        public bool AppendMatchingUniqueOnly
        {
            get
            {
                if (_statusStep != null)
                {
                    // As with the other append options, a Copy step reads its own unique-only
                    // flag.
                    if (_statusStep.Action == BatchDocumentAction.Copy)
                        return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                            .DocumentCopyAppendMatchingUniqueOnly);
                    return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                        .DocumentAppendMatchingUniqueOnly);
                }

                return _scanQueue != null && _scanQueue.AppendMatchingUniqueOnly;
            }
        }

        public bool ForcePromptRevision
        {
            get
            {
                if (_statusStep != null)
                {
                    if (_statusStep.Action == BatchDocumentAction.Copy)
                        return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                            .CopyForcePrompt);
                    return _statusStep.Settings.ActionSettings.Contains((long) BatchDocumentActionSettingsFlagOption
                        .ForcePrompt);
                }
                // The queue's ForcePrompt property backs this option when no step is set.
                return _scanQueue != null && _scanQueue.ForcePrompt;
            }
        }
    }
}
