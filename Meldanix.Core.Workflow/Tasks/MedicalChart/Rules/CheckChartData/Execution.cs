using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
using Meldanix.Core.Workflow.MedRec.ChartData;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.MedRec.ChartData;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Rules.CheckChartData
{
    /// <summary>
    /// Rule that compares the configured chart data item of the item's chart (a chart work item,
    /// or each chart a document names in its chart ID keywords) with the configured values; the
    /// comparison itself is the chart data provider's.
    /// </summary>
    internal class Execution : ExecutionBase<Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData.Configuration, IWorkItem>
    {
        /// <summary>
        /// System keyword type that holds the chart ID on a document.
        /// </summary>
        private const long ChartIdKeywordTypeID = 78;

        public Execution()
        { }

        /// <summary>
        /// True when the chart data of any of the item's charts passes the comparison.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Meldanix.Core.Session session = (Meldanix.Core.Session)sessionIn;

            long chartDataItem = 0;
            configuration.TaskConfiguration.TryGetValue("ChartDataItem", out chartDataItem);
            string[] chartValues = null;
            configuration.TaskConfiguration.TryGetValue("ChartValues", out chartValues);
            long keyOperator = 0;
            configuration.TaskConfiguration.TryGetValue("Operator", out keyOperator);
            long flags = 0;
            configuration.TaskConfiguration.TryGetValue("Flags", out flags);
            bool allowWildcards = (flags & (long)RuleTableFlags.UseWildcards) != 0;

            foreach (decimal chartID in GetChartIDs(session, item))
            {
                ChartDataProvider dataProvider = new ChartDataProvider(session, chartID, (ChartDataItem)chartDataItem);
                if (dataProvider.CompareChartDataWithValues(chartValues ?? new string[0], (OperatorType)keyOperator, allowWildcards))
                {
                    return ExecutionResult.True;
                }
            }

            return ExecutionResult.False;
        }

        private static IEnumerable<decimal> GetChartIDs(Meldanix.Core.Session session, IWorkItem item)
        {
            List<decimal> chartIDs = new List<decimal>();
            if (item is ChartWorkItem)
            {
                chartIDs.Add(((ChartWorkItem)item).ID);
            }
            else if (item is IWorkItemWithKeywords)
            {
                KeywordType chartKeywordType = KeywordType.GetSystemKeywordType(session.DataSourceName, (SystemKeywordTypes)ChartIdKeywordTypeID);
                foreach (Keyword chartKeyword in ((IWorkItemWithKeywords)item).GetKeywordsOfType(chartKeywordType))
                {
                    if (!chartKeyword.IsBlank)
                    {
                        chartIDs.Add(chartKeyword.GetValue<decimal>());
                    }
                }
            }
            return chartIDs;
        }
    }
}
