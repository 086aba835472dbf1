/*
 * Workflow action that attaches the work item's document to a chart right away, loading the
 * document by the item's ID when the item is not already a Document, and always reporting
 * ExecutionResult.None.
 */
using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.MedicalDocumentAttachment;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.AttachDocumentToChart;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Types.Guard;

namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Actions.AttachDocumentToChart
{
    internal class Execution : ExecutionBase<Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.AttachDocumentToChart.Configuration, IWorkItem>
    {
        public Execution()
        { }

        #region Execute
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.AttachDocumentToChart.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The direct cast needs the concrete Session type; any other ISession implementation
            // throws InvalidCastException here.
            Session session = (Session)sessionIn;
            
            Document doc = item as Document;

            if (doc == null)
            {
                // Items that are not Document instances are looked up by ID. When nothing is found
                // the action ends quietly with the same None result as a successful attach, so
                // callers cannot tell the two apart.
                doc = Document.FromID(session, item.ID);

                if (doc == null)
                {
                    return ExecutionResult.None;
                }
            }

            DocumentAttachment documentAttachment = new DocumentAttachment(session);
            documentAttachment.AttachDocumentImmediately(doc);

            return ExecutionResult.None;
        }
        #endregion
    }
}
