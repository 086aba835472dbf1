/*
 * Maps the chart data check rule between its stored rule record and the generic key/value
 * TaskConfiguration. ReadOverride takes the chart data item, the values to compare to, the
 * operator and the flags from the reader and stores them under ChartDataItem, ChartValues,
 * Operator and Flags. WriteOverride reads the same keys back and writes them out.
 * ConfigurationReportService and ValidationService read these same key names, so renaming one here
 * means renaming it there too.
 */
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.CheckChartData
{
    /// <summary>
    /// SubclassConfig.
    /// </summary>
    public class Configuration : GenericTaskConfigurationBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Configuration"/> class.
        /// </summary>
        public Configuration() : base()
        {
        }

        /// <summary>
        /// Reads into Task Configuration dictionary the data from the underlying reader.
        /// </summary>
        /// <param name="ctx">Serialization Context</param>
        /// <param name="reader">TaskConfiguration Reader</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader), null);
            // GetReaderAs converts the generic reader into the internal reader that provides the
            // keyword and column accessors used below.
            var ruleReader = this.GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Only the first keyword type is kept; when there is none, FirstOrDefault stores the
            // element type's default value.
            var keywordType = ruleReader.GetTaskxKeywordTypes(true).FirstOrDefault();
            this.TaskConfiguration.Set("ChartDataItem", keywordType);

            var keywordValues = ruleReader.GetTaskxCheckKeywordValues();
            // Each keyword value entry is a pair; only its second element is kept, which gives a
            // plain array for ChartValues.
            this.TaskConfiguration.Set("ChartValues", keywordValues.Select(o => o.Item2).ToArray());

            this.TaskConfiguration.Set("Operator", ruleReader.ReadColumn(ruletable.Columns.KEYOPERATOR));
            this.TaskConfiguration.Set("Flags", ruleReader.ReadColumn(ruletable.Columns.FLAGS));

        }

        /// <summary>
        /// Writes the from Task Configuration and into the new DB.
        /// </summary>
        /// <param name="ctx">Serialization Context</param>
        /// <param name="writer">TaskConfiguration Writer</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer), null);
            var ruleWriter = this.GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            var chartDataItem = 0L;
            this.TaskConfiguration.TryGetValue("ChartDataItem", out chartDataItem);

            var chartValues = null as string[];
            this.TaskConfiguration.TryGetValue("ChartValues", out chartValues);
            // Keyword values are written only when ChartValues exists, paired with the chart data
            // item read above; without them, nothing keyword-related is written.
            if (chartValues != null)
            {
                ruleWriter.SetRulexCheckKeywordValues(chartDataItem, chartValues);
            }

            var keyOperator = 0L;
            this.TaskConfiguration.TryGetValue("Operator", out keyOperator);
            // Operator and Flags are always written, whether or not their keys were found.
            ruleWriter.WriteColumn(ruletable.Columns.KEYOPERATOR, keyOperator);

            var flags = 0L;
            this.TaskConfiguration.TryGetValue("Flags", out flags);
            ruleWriter.WriteColumn(ruletable.Columns.FLAGS, flags);
        }
    }
}
