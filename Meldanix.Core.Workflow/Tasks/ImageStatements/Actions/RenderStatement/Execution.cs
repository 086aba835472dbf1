/*
 * Turns a document work item into a statement rendering job. It reads the print queue,
 * distribution print queue, statement type and distribution process IDs from the task
 * configuration, copies them into a RenderRequest, and runs that request. The status starts as
 * Error and becomes Completed only after the request returns a non-null result. A non-document
 * item, a missing statement type or print queue, or a null result throws instead.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Statement;
using Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements.Actions.RenderStatement;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.ImageStatements.Actions.RenderStatement
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements.Actions.RenderStatement.Configuration;
    using Guard = Meldanix.Common.Guard;

    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
            Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            var session = (Session) sessionIn;

            // This is set before any check, so each exception below leaves the status as Error.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            var document = item as Meldanix.Core.Document;
            if (document == null)
            {
                throw new TaskTypeConfigurationException("The Render Statement task does not support the work item " +
                                                         $"type: {item.IdentificationStringShort}");
            }

            //Get configuration
            configuration.TaskConfiguration.TryGetValue("PrintQueue", out ItemID printQueue);
            // The TryGetValue results are ignored. A missing key leaves that ItemID null, and the
            // checks below decide which values are required.
            configuration.TaskConfiguration.TryGetValue("DistributionPrintQueue",
                out ItemID distributionPrintQueue);
            configuration.TaskConfiguration.TryGetValue("StatementTypeID", out ItemID statementType);
            configuration.TaskConfiguration.TryGetValue("DistributionProcessID", out ItemID distributionType);

            var request = new RenderRequest((Session) sessionIn);
            request.AddDocument(document.ID);

            //Set Distribution process
            if (distributionType != null)
            {
                request.SetDistributionProcess(Convert.ToInt64(distributionType.DatabaseID));
            }
            else
            {
                // When no distribution process is configured, 0 is passed instead.
                request.SetDistributionProcess(0);
            }

            //Set Statement Type
            if (statementType != null && statementType != ItemID.None)
            {
                request.SetStatementType(Convert.ToInt64(statementType.DatabaseID));
            }
            else
            {
                throw new TaskTypeConfigurationException("Statement Type not set");
            }

            // The check above has already thrown if statementType was null or None. The looked-up
            // object is used only for SeparateJobs, and a null lookup falls back to false.
            StatementType statementTypeObject = StatementType.GetByID(session, Convert.ToInt64(statementType.DatabaseID));

            //Set Print Queue
            if (printQueue != null && printQueue != ItemID.None)
            {
                request.PrintQueueID = Convert.ToInt64(printQueue.DatabaseID);
            }
            else
            {
                throw new TaskTypeConfigurationException("Print Queue not set");
            }

            //Set Distribution Print Queue
            if (distributionPrintQueue != null)
            {
                // Unlike the print queue, this value is optional and is not compared with
                // ItemID.None, so a None value is still copied.
                request.DistributionPrintQueueID = Convert.ToInt64(distributionPrintQueue.DatabaseID);
            }

            if (statementTypeObject != null)
            {
                request.SeparateJobs = statementTypeObject.UsingSeparateJobs;
            }
            else
            {
                request.SeparateJobs = false;
            }


            // A null result from Execute is the only failure signal checked here.
            if (request.Execute() == null)
            {
                throw new ApplicationException("Failed to create Statement Rendering job");
            }

            args.LastExecutionStatus = LastExecutionStatus.Completed;
            // Success is reported through LastExecutionStatus rather than through the returned
            // ExecutionResult.
            return ExecutionResult.None;
        }
    }
}
