namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Rules.DocTypeExistsOnChart;

using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.DocTypeExistsOnChart;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

    /// <summary>
    /// Rule that is True when the item's chart holds a document of the configured document type.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        public Execution() {}

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            // The configuration reader leaves the key unset when no document type was saved.
            if (!configuration.TaskConfiguration.TryGetValue("DocumentType", out IItemID docType) || docType == null)
            {
                throw new TaskTypeConfigurationException("Document type has not been configured");
            }

            Chart chart = null;
            if (item is IChartWorkItem)
            {
                chart = (item as ChartWorkItem).LoadBackingChart(session);
            }
            else if (item is Document doc)
            {
                // A document must map to exactly one chart; with none or several there is no chart
                // to look in.
                ChartList chartList = new ChartList().GetChartsByWFItemnum(session, doc.ID);
                if (chartList.Count == 1)
                {
                    chart = chartList[0];
                }
            }

            if (chart == null)
            {
                return ExecutionResult.False;
            }

            MedicalRecordsDocumentList docs = MedicalRecordsDocument.GetChartDocumentsForDocumentType(session, chart.ID, docType.ID);
            return docs != null && docs.Count > 0 ? ExecutionResult.True : ExecutionResult.False;
        }
    }
