/*
 * Turns a batch document step into the ordered list of scan processors that run for it.
 * LoadProcessorsInOrder switches on the step's action. Some actions yield one fixed processor,
 * Export reads scan queue settings from the step, and CustomProcessing and CompileStep go through
 * custom processing configs. GetCustomProcessor maps each config to a processor that receives the
 * config as its constructor settings. Most of those processors are then configured by a helper
 * that unpacks the config's generic fields (ScriptID, Flags, ProcessConfig, ProcessConfig2) into
 * that processor's typed settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Scanning;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Contains methods for loading processors.
    /// </summary>
    public static class ScanProcessorFactory
    {
        /// <summary>
        /// Loads processors for the specified step.
        /// </summary>
        /// <param name="step">The step to use when creating the processors.</param>
        /// <returns>A list of processors for the specified step, matching the same order in the step.</returns>
        public static List<ScanProcessorBase> LoadProcessorsInOrder(Session session, BatchDocumentStep step)
        {
            // Actions not listed fall to default and produce an empty list rather than an error,
            // so a step with an unsupported action runs no processors.
            switch (step.Action)
            {
                case BatchDocumentAction.CustomProcessing:
                    return loadCustomProcessingProcessors(session, step);
                case BatchDocumentAction.Export:
                    return loadExportProcessors(session, step);
                // These two actions take no settings, so a single processor built without
                // arguments is returned.
                case BatchDocumentAction.IndexingKeywordMatch:
                    return new List<ScanProcessorBase>() { new Meldanix.Core.Routing.Processors.DocumentClassificationProcessor() };
                case BatchDocumentAction.PDFConversion:
                    return new List<ScanProcessorBase>() { new Meldanix.Core.Routing.Processors.PDFConversionProcessor() };
                // These two actions do not carry a scan queue ID directly. It is looked up from
                // the step's ScanProcessXScanQueueID through the scan process data access and
                // wrapped in BasicProcessorSettings.
                case BatchDocumentAction.AwaitCommitScipt:
                    return new List<ScanProcessorBase>() { new Meldanix.Core.Routing.Processors.AwaitingCommitProcessor(new BasicProcessorSettings(ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetScanQueueIDFromScanProcessID(step.ScanProcessXScanQueueID))) };
                case BatchDocumentAction.EditKeywords:
                    return new List<ScanProcessorBase>() { new Meldanix.Core.Routing.Processors.ChangeKeywordProcessor(new BasicProcessorSettings(ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetScanQueueIDFromScanProcessID(step.ScanProcessXScanQueueID))) };
                // CompileStep reuses the custom config path but builds its one config in memory
                // instead of reading stored configs.
                case BatchDocumentAction.CompileStep:
                    return loadBrainwareProcessors(session, step);
                default:
                    return new List<ScanProcessorBase>();
            }
        }

        /// <summary>
        /// Returns at most one export processor. When MiscSettings has no ScanQueueID entry, or its
        /// value is not positive, the list stays empty and the step exports nothing.
        /// </summary>
        private static List<ScanProcessorBase> loadExportProcessors(Session session, BatchDocumentStep batchDocumentStep)
        {
            var processors = new List<ScanProcessorBase>();

            if (batchDocumentStep.Settings.MiscSettings.ContainsKey("ScanQueueID"))
            {
                // A stored value that Convert.ToInt64 cannot convert throws here, which fails the
                // whole load.
                var scanQueueID = Convert.ToInt64(batchDocumentStep.Settings.MiscSettings["ScanQueueID"]);
                var statusStepID = batchDocumentStep.Settings.MiscSettings.ContainsKey("StatusStepID") ? Convert.ToInt64(batchDocumentStep.Settings.MiscSettings["StatusStepID"]) : -1;
                // Version renditions are exported only when the step's ActionSettings contain the
                // value 4; StatusStepID defaults to -1 when absent.
                var exportVersionRenditions = batchDocumentStep.Settings.ActionSettings.Contains(4L);
                if (scanQueueID > 0)
                {
                    var exportProcessor = new Meldanix.Core.Routing.Processors.ExportToScanQueueProcessor(new BasicProcessorSettings(scanQueueID));
                    // Example: a ScanQueueID of "12" with no StatusStepID gives a processor for
                    // queue 12 configured with status step -1.
                    exportProcessor.Configure(statusStepID, exportVersionRenditions);
                    processors.Add(exportProcessor);
                }
            }

            return processors;
        }

        /// <summary>
        /// Builds one processor per stored config, in the order the data access returns them.
        /// ToList runs every config through GetCustomProcessor right away, so a single unknown
        /// processor type throws NotSupportedException and no list is returned.
        /// </summary>
        private static List<ScanProcessorBase> loadCustomProcessingProcessors(Session session, BatchDocumentStep batchDocumentStep)
        {
            var processConfigs = CustomBatchProcessConfigDataAccessRegistry.Instance.GetService().Create(session).GetCustomProcessConfigsByIDInOrder(batchDocumentStep.ID);
            var processes = processConfigs.Select(config => GetCustomProcessor(config));
            return processes.ToList();
        }

        /// <summary>
        /// Re-creates a processor based on the step for use in OCR.
        /// </summary>
        /// <param name="batchDocumentStep">Step to use for configuring processor.</param>
        /// <returns>The configured processor.</returns>
        private static List<ScanProcessorBase> loadBrainwareProcessors(Session session, BatchDocumentStep batchDocumentStep)
        {
            var processConfigs = CustomBatchProcessConfigDataAccessRegistry.Instance.GetService().Create(session);
            CustomBatchProcessingConfigList steps = new CustomBatchProcessingConfigList();

            //This is where we need to get the batch document step because the batch family does not have this reference directly.
            BatchDocumentStep brainwareStep = BatchDocumentStep.FromID(session, batchDocumentStep.ID, true);
            // The step is reloaded by ID, and one config is built with fixed values and that ID as
            // its last argument. It is then resolved through GetCustomProcessor like a stored
            // config, so the list holds exactly one processor unless resolution throws.
            steps.Add(new CustomBatchProcessingConfig(-1, 32, -1, string.Empty, brainwareStep.ID));

            var processes = steps.Select(config => GetCustomProcessor(config));
            return processes.ToList();
        }

        private static ScanProcessorBase GetCustomProcessor(CustomBatchProcessingConfig processConfig)
        {
            // Types that need extra settings are configured by the matching helper below.
            // CheckDocsSkippedQA and ExportForBrainware get only the config passed to their
            // constructor.
            switch (processConfig.ProcessorType)
            {
                case CustomProcessType.ExecuteWebService:
                    return configureExecuteWebService(processConfig);
                case CustomProcessType.UpdateDocAvailability:
                    return configureUpdateDocAvailability(processConfig);
                case CustomProcessType.ExecuteScript:
                    return configureExecuteScriptProcessor(processConfig);
                case CustomProcessType.ExportToSingularityAutoImport:
                    return configureExportToSingularityAutoImport(processConfig);
                case CustomProcessType.ExportToSingularityManualImport:
                    return configureExportToSingularityManualImport(processConfig);
                case CustomProcessType.ExportScanningServices:
                    return configureExportScanningServices(processConfig);
                case CustomProcessType.ExportDocsAndIndexingXML:
                    return configureExportDocsAndIndexingXML(processConfig);
                case CustomProcessType.BatchSplitter:
                    return configureBatchSplitter(processConfig);
                case CustomProcessType.AddDocsToWorkflow:
                    return configureAddToWorkflow(processConfig);
                case CustomProcessType.ChangeDocumentStatus:
                    return configureChangeDocumentStatus(processConfig);
                case CustomProcessType.ChangeDocumentType:
                    return configureChangeDocumentType(processConfig);
                case CustomProcessType.ExportForBrainware:
                    return configureExportForBrainwareProcessor(processConfig);
                case CustomProcessType.CheckDocsSkippedQA:
                    return new Meldanix.Core.Batch.Routing.Processors.CheckDocsSkippedQAReviewProcessor(processConfig);
                case CustomProcessType.ClearQAStatus:
                    return configureClearQAStatus(processConfig);
                default:
                    // Unlike an unknown step action, which yields an empty list, an unknown
                    // processor type is an error.
                    throw new NotSupportedException(string.Format("Unknown processor type: {0}", processConfig.ProcessorType));
            }
        }

        private static ScanProcessorBase configureBatchSplitter(CustomBatchProcessingConfig processConfig)
        {
            var processor = new BatchSplitterProcessor(processConfig);

            // Flags selects the split mode and ScriptID carries its value. Flags 0 splits by
            // document count, with ScriptID cast to int; for example, ScriptID 25 gives batches of
            // 25 documents. Flags 1 splits on the keyword whose ID is ScriptID. Any other Flags
            // value leaves the splitter type Unknown, so its ValidateCurrentSettings throws
            // InvalidConfigurationException, and a count below 1 is rejected there too.
            if (processConfig.Flags == 0)
            {
                // this is doc count per batch.
                processor.ConfigureOnDocCount((int)processConfig.ScriptID);
            }
            else if (processConfig.Flags == 1)
            {
                processor.ConfigureOnKeywordMatch(processConfig.ScriptID);
            }

            return processor;
        }

        private static ScanProcessorBase configureAddToWorkflow(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Routing.Processors.AddDocsToWorkflowProcessor(processConfig);
            long workflowProcessID;
            // If ProcessConfig is not a valid whole number, TryParse leaves workflowProcessID at
            // 0, and that 0 is still passed to Configure.
            long.TryParse(processConfig.ProcessConfig, out workflowProcessID);

            processor.Configure(workflowProcessID);

            return processor;
        }

        private static ScanProcessorBase configureExecuteWebService(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Routing.Processors.ExecuteWebServiceProcessor(processConfig);
            // ProcessConfig and ScriptID are passed as they are, and Flags is reinterpreted as the
            // ProcessSettings enum; the cast does not check that the value is a defined member.
            processor.Configure(processConfig.ProcessConfig, processConfig.ScriptID, (Routing.Processors.ProcessSettings)processConfig.Flags);

            return processor;
        }

        private static ScanProcessorBase configureUpdateDocAvailability(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Routing.Processors.UpdateDocAvailabilityProcessor(processConfig);
            // ScriptID holds the availability value here, cast to the DocumentAvailability enum.
            processor.Configure((Routing.Processors.DocumentAvailability)processConfig.ScriptID);

            return processor;
        }

        private static ScanProcessorBase configureExecuteScriptProcessor(CustomBatchProcessingConfig processConfig)
        {
            var executerScriptProcessor = new Routing.Processors.ExecuteScriptProcessor(processConfig);
            // Unlike the web service helper, this one takes the script from UnityScriptID rather
            // than ScriptID.
            executerScriptProcessor.Configure(processConfig.UnityScriptID, (Routing.Processors.ProcessSettings)processConfig.Flags);

            return executerScriptProcessor;
        }

        private static ScanProcessorBase configureExportForBrainwareProcessor(CustomBatchProcessingConfig processConfig)
        {
            // Only the constructor receives the config; no Configure call follows.
            return new Meldanix.Core.Routing.Processors.ExportForBrainware.ExportForBrainwareProcessor(processConfig);
        }

        private static ScanProcessorBase configureExportToSingularityAutoImport(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Routing.Processors.ExportToSingularityAutoImportProcessor(processConfig);
            // The auto-import export uses both ProcessConfig and ProcessConfig2, while the
            // manual-import helper below passes only ProcessConfig. Both cast Flags to
            // ExportToSingularityFlags.
            processor.Configure(processConfig.ProcessConfig, processConfig.ProcessConfig2, (Routing.Processors.ExportToSingularityFlags)processConfig.Flags);

            return processor;
        }

        private static ScanProcessorBase configureExportToSingularityManualImport(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Routing.Processors.ExportToSingularityManualImportProcessor(processConfig);
            processor.Configure(processConfig.ProcessConfig, (Routing.Processors.ExportToSingularityFlags)processConfig.Flags);

            return processor;
        }

        private static ScanProcessorBase configureExportScanningServices(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Routing.Processors.ExportScanningServicesProcessor(processConfig);
            // Same shape as the auto-import export: two config strings, plus Flags cast to
            // ExportScanningServicesFlags.
            processor.Configure(processConfig.ProcessConfig, processConfig.ProcessConfig2, (Routing.Processors.ExportScanningServicesFlags)processConfig.Flags);

            return processor;
        }

        private static ScanProcessorBase configureExportDocsAndIndexingXML(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Routing.Processors.ExportDocsAndIndexingXMLRenditionProcessor(processConfig);
            // Only ProcessConfig is passed on; Flags and ScriptID are not used by this helper.
            processor.Configure(processConfig.ProcessConfig);

            return processor;
        }

        private static ScanProcessorBase configureChangeDocumentStatus(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Meldanix.Core.Routing.Processors.ChangeDocumentStatusProcessor(processConfig);
            // This processor and the next two receive the whole config both in the constructor and
            // in Configure, instead of having fields unpacked here.
            processor.Configure(processConfig);

            return processor;
        }

        private static ScanProcessorBase configureChangeDocumentType(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Meldanix.Core.Routing.Processors.ChangeDocumentTypeProcessor(processConfig);
            processor.Configure(processConfig);

            return processor;
        }

        private static ScanProcessorBase configureClearQAStatus(CustomBatchProcessingConfig processConfig)
        {
            var processor = new Meldanix.Core.Routing.Processors.ClearQAStatusProcessor(processConfig);
            processor.Configure(processConfig);

            return processor;
        }
    }
}
