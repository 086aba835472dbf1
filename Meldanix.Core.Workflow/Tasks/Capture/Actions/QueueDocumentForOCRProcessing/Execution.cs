/*
 * Marks a document, or each document related to it, for raw or zonal OCR processing. It first
 * checks that the document is not already marked and that the data source holds a license for that
 * kind of OCR. Execute picks the targets: with no related configuration it works on the item
 * itself, and otherwise on every item returned by the related-item lookup. InternalExecute does
 * the per-document work through the OCR data access service and records Success on the shared
 * execution arguments. Execute returns None in every case that does not throw.
 */
using Meldanix.Common;
using Meldanix.Core.License;
using Meldanix.Workflow;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Capture.Actions.QueueDocumentForOCRProcessing
{
    using Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.QueueDocumentForOCRProcessing;

    /// <summary>
    /// Implementation of the Execution component of task Queue Document for OCR Processing
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Supplies the related-item lookup that Execute uses when a related configuration is set.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Reads and writes OCR marks, keyed by data source name and document ID.
        /// </summary>
        private readonly IDocumentOCRDataAccess _docOCRDataAccess;

        /// <summary>
        /// Constructor used by Unity.
        /// </summary>
        /// <param name="taskExecutionUtils"></param>
        /// <param name="docOCRDataAccess"></param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IDocumentOCRDataAccess docOCRDataAccess)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(docOCRDataAccess, nameof(docOCRDataAccess));
            _taskExecutionUtils = taskExecutionUtils;
            _docOCRDataAccess = docOCRDataAccess;
        }

        /// <summary>
        /// See <see cref="IBatchTask.Execute"/> for details.
        /// </summary>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult retVal = ExecutionResult.None;

            // Failed stays recorded if the single document was already marked, if the option
            // matches no case, or if the lookup returns no related items.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            if (configuration.RelatedConfiguration == null) // Execute for no related item
            {
                retVal = InternalExecute(session, item, configuration, args);
            }
            else // Execute for related item
            {
                // The using block disposes the enumerator even when InternalExecute throws midway,
                // and that throw also stops the remaining items from being processed.
                using (var returnManager = _taskExecutionUtils.WorkItems.GetRelatedItems(
                           session,
                           item,
                           true,
                           args,
                           configuration.RelatedConfiguration))
                {
                    while (returnManager.MoveNext())
                    {
                        // The result for each item is ignored, and Success is set after every
                        // item, including items that were already marked. One related item is
                        // enough for the whole action to report Success.
                        InternalExecute(session, returnManager.Current, configuration, args);
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// This function is for the generalized execution code
        /// </summary>
        /// <param name="session"></param>
        /// <param name="item"></param>
        /// <param name="configuration"></param>
        /// <param name="args"></param>
        private ExecutionResult InternalExecute(ISession session, IWorkItem item, Configuration configuration, ITaskExecutionArgs args)
        {
            // Only the document's ID is needed below, because the marks are kept per data source
            // and document ID.
            IDocument document = item as IDocument;
            ExecutionResult retVal = ExecutionResult.None;
            Configuration.AutoIndexEnum autoIndexOption = configuration.AutoIndexingType;
            // One license manager for the session's data source serves both kinds of OCR.
            LicenseManager ocrLicense = LicenseManager.GetLicenseManager(session.DataSourceName);

            switch (autoIndexOption)
            {
                case Configuration.AutoIndexEnum.RawOCR: // Process document for Raw OCR
                    // The already-marked check comes before the license check, so a marked
                    // document is skipped even without a license, and the status is left
                    // unchanged.
                    if (_docOCRDataAccess.DocumentAlreadyMarkedForAdhocOCR(session.DataSourceName, document.ID))
                    {
                        args.WorkflowTrace.Write($"Document {document.ID} has already been sent for OCR processing");
                        break;
                    }
                    // Either an OCR license or a Hadoop license allows raw OCR. With neither, a
                    // plain Exception is thrown after the trace.
                    if (!(ocrLicense.IsProductLicensed(ProductType.OCR) || ocrLicense.IsProductLicensed(ProductType.Hadoop)))
                    {
                        args.WorkflowTrace.Write("This action needs a License for OCR");
                        throw new Exception("Action needs a License for OCR");
                    }

                    _docOCRDataAccess.MarkDocumentForAdhocOCR(session.DataSourceName, document.ID);
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                    break;

                case Configuration.AutoIndexEnum.ZonalOCR: // Process document for Zonal OCR
                    if (_docOCRDataAccess.DocumentAlreadyMarkedForZonalOCR(session.DataSourceName, document.ID))
                    {
                        args.WorkflowTrace.Write($"Document {document.ID} has already been sent for OCR processing");
                        break;
                    }
                    // Zonal OCR needs an AutomatedIndexing or AutomatedIndexing_Enterprise
                    // license, not the OCR license checked above.
                    if (!(ocrLicense.IsProductLicensed(ProductType.AutomatedIndexing) || ocrLicense.IsProductLicensed(ProductType.AutomatedIndexing_Enterprise)))
                    {
                        args.WorkflowTrace.Write("This action needs a License for Automated Indexing");
                        throw new Exception("Action needs a License for Automated Indexing");
                    }

                    _docOCRDataAccess.MarkDocumentForZonalOCR(session.DataSourceName, document.ID);
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                    break;

                // Invalid always throws. Any other option value not listed here falls out of the
                // switch with no action and no status change.
                case Configuration.AutoIndexEnum.Invalid:
                    args.WorkflowTrace.Write("This option has been deprecated and the action needs to be reconfigured.");
                    throw new TaskTypeConfigurationException("This option has been deprecated and the action needs to be reconfigured.");
            }

            // retVal is never reassigned in this method, so it returns None.
            return retVal;
        }
    }
}
