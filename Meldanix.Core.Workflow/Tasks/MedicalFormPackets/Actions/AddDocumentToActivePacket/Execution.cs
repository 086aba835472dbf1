/*
 * Adds the work item's document to one existing pending or in-progress form set. The document's
 * patient number and optional chart number are read from its keywords through the chart metadata
 * mappings. They decide whether sets are looked up for that chart or for the whole patient. When
 * several sets match, the one with the lowest ID gets the document; when none match, the task
 * fails with a configuration exception. The task returns ExecutionResult.None, so it acts without
 * choosing a branch.
 */
namespace Meldanix.Core.Workflow.Tasks.MedicalFormPackets.Actions.AddDocumentToActivePacket;

using System;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.HealthcareFormManager;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.AddDocumentToActivePacket;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

    internal class Execution:ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Converts the work item into its document; set once by the constructor and used by every
        /// Execute call.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            this._taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn,
                                        IWorkItem item,
                                        IQueue queue,
                                        Configuration configuration,
                                        ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var session = (Session)sessionIn;
            var document = (Document)this._taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            // Both keyword values are read before any form set lookup, so a bad mapping fails
            // here. Only the Standard10 lookup can yield null, and only when the document holds no
            // value for it.
            var medicalRecordNumber = this.getChartMetaDataKeywordValue(args, document, session.DataSourceName, ChartMetaDataType.Standard1);
            var chartNumber = this.getChartMetaDataKeywordValue(args, document, session.DataSourceName, ChartMetaDataType.Standard10);
            // A null chart number widens the search from one chart to all sets for the patient.
            var pendingAndInProgressFormSets = chartNumber is not null ? FormSet.GetPendingAndInProgressFormSetsForChart(session.DataSourceName, medicalRecordNumber, chartNumber) : FormSet.GetPendingAndInProgressFormSetsForPatient(session.DataSourceName, medicalRecordNumber);

            if(pendingAndInProgressFormSets.Count == 0)
            {
                var message = "Rule {0} '{1}', Execution Failed: No active pending sets found for MPI {2}";
                if(chartNumber != null)
                {
                    // The {3} placeholder is appended only when a chart number exists, so a
                    // patient-only search reports just the patient number.
                    message += " Chart {3}";
                }

                throw new TaskTypeConfigurationException(string.Format(message, args.TaskID, args.TaskName, medicalRecordNumber, chartNumber));
            }

            // Ordering by ID makes the pick repeatable: with sets 12 and 7 both pending, set 7
            // receives the document.
            var formSets = pendingAndInProgressFormSets.OrderBy(fs => fs.ID);
            var formSet = formSets.First();

            FormSet.AddDocumentToFormSet(session.DataSourceName, document.ID, 1, formSet);
            return ExecutionResult.None;
        }

        /// <summary>
        /// Finds the keyword type mapped to a chart metadata field and returns the document's
        /// single value of that type, normalized. It throws if the field is unmapped, if the
        /// document type lacks the mapped keyword type, or if the value count is not exactly one.
        /// The one exception is Standard10 with zero values, which returns null.
        /// </summary>
        private string getChartMetaDataKeywordValue(ITaskExecutionArgs args, Document document, string dataSourceName, ChartMetaDataType chartMetaDataType)
        {
            var keyword = ChartMetaData.GetChartMetaData(dataSourceName).Find((long)chartMetaDataType);
            if (!keyword.IsMappedToKeywordType)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: the {keyword.DisplayName} ChartMetadata field is not mapped to a KeywordType");
            }

            var mappedKeywordType = document.DocumentType.KeywordTypes.Find(keyword.KeywordTypeID);
            if (mappedKeywordType == null)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: the {keyword.DisplayName} ChartMetadata field is mapped to KeywordType {keyword.KeywordTypeID},but this keyword type is not configured for DocumentType {document.DocumentType.NameLocalized}");
            }

            var keywords = document.GetKeywordsOfType(mappedKeywordType);
            if (chartMetaDataType.Equals(ChartMetaDataType.Standard10) && keywords.Count() == 0)
            {
                return null;
            }
            else if (keywords.Count() != 1)
            {
                throw new TaskTypeConfigurationException($"Rule {args.TaskID} '{args.TaskName}' Execution Failed: Failed to uniquely identify the {keyword.DisplayName} mapped keyword value. One and only one value must exist for the mapped KeywordType ");
            }

            return keywords.First().GetNormalizedString();
        }
    }
