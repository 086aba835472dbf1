/*
 * Rule that is True when the work item's document has a chart with at least one pending or
 * in-progress form set, and False otherwise. The chart number and patient number are read from the
 * document's keywords through chart metadata fields 10 and 1 and their mapped keyword types. Both
 * values are then used together for the form set lookup. Unlike the packet actions, the chart
 * number is not optional here. Each value must appear exactly once, and any mapping or count
 * problem throws instead of returning False.
 */
namespace Meldanix.Core.Workflow.Tasks.MedicalFormPackets.Rules.ActivePacketExistsForChartDocument;

using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.HealthcareFormManager;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Rules.ActivePacketExistsForChartDocument;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

    internal class Execution:ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            this._taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session,
                                       IWorkItem item,
                                       IQueue queue,
                                       Configuration configuration,
                                       ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var document = (Document)this._taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            // The chart number is read first, so its mapping errors are reported before any about
            // the patient number.
            var chartNumber = this.getChartNumberKeywordValue(args, document, session.DataSourceName);
            var masterPatientIndexNumber = this.getMasterPatientIndexNumberKeywordValue(args, document, session.DataSourceName);

            // The lookup is per chart only. No patient-wide search follows when the chart has no
            // sets.
            var pendingAndInProgressFormSets = FormSet.GetPendingAndInProgressFormSetsForChart(session.DataSourceName, masterPatientIndexNumber, chartNumber);
            if (pendingAndInProgressFormSets.Count > 0)
            {
                return ExecutionResult.True;
            }

            return ExecutionResult.False;
        }

        /// <summary>
        /// Reads the value for chart metadata field 10. The field must be mapped to a keyword type,
        /// the document type must include that keyword type, and the document must hold exactly one
        /// value of it, which is returned normalized. Zero values throw here, so a document without
        /// a chart number cannot evaluate this rule.
        /// </summary>
        private string getChartNumberKeywordValue(ITaskExecutionArgs args, Document document, string dataSourceName)
        {
            var chartNumberKeyword = ChartMetaData.GetChartMetaData(dataSourceName).Find(10L);
            if (!chartNumberKeyword.IsMappedToKeywordType)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: the {chartNumberKeyword.DisplayName} ChartMetadata field is not mapped to a KeywordType");
            }

            var mappedKeywordType = document.DocumentType.KeywordTypes.Find(chartNumberKeyword.KeywordTypeID);
            if(mappedKeywordType == null)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: the {chartNumberKeyword.DisplayName} ChartMetadata field is mapped to KeywordType {chartNumberKeyword.KeywordTypeID},but this keyword type is not configured for DocumentType {document.DocumentType.NameLocalized}");
            }

            var keywords = document.GetKeywordsOfType(mappedKeywordType);
            if (keywords.Count() != 1)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: Failed to uniquely identify the {chartNumberKeyword.DisplayName} mapped keyword value. One and only one value must exist for the mapped KeywordType ");
            }

            return keywords.First().GetNormalizedString();
        }

        /// <summary>
        /// Applies the same three checks as getChartNumberKeywordValue to chart metadata field 1. A
        /// document with zero or two patient number values throws rather than yielding False.
        /// </summary>
        private string getMasterPatientIndexNumberKeywordValue(ITaskExecutionArgs args, Document document, string dataSourceName)
        {
            var masterPatientIndexNumberKeyword = ChartMetaData.GetChartMetaData(dataSourceName).Find(1L);
            if (!masterPatientIndexNumberKeyword.IsMappedToKeywordType)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: the {masterPatientIndexNumberKeyword.DisplayName} ChartMetadata field is not mapped to a KeywordType");
            }

            var mappedKeywordType = document.DocumentType.KeywordTypes.Find(masterPatientIndexNumberKeyword.KeywordTypeID);
            if (mappedKeywordType == null)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: the {masterPatientIndexNumberKeyword.DisplayName} ChartMetadata field is mapped to KeywordType {masterPatientIndexNumberKeyword.KeywordTypeID},but this keyword type is not configured for DocumentType {document.DocumentType.NameLocalized}");
            }

            var keywords = document.GetKeywordsOfType(mappedKeywordType);
            if (keywords.Count() != 1)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: Failed to uniquely identify the {masterPatientIndexNumberKeyword.DisplayName} mapped keyword value. One and only one value must exist for the mapped KeywordType ");
            }

            return keywords.First().GetNormalizedString();
        }
    }
