/*
 * Creates a new pending form set for the work item's document and puts the document in it. The
 * patient number and optional chart number come from the document's keywords via the chart
 * metadata mappings. A chart number must match exactly one chart of that patient, and that chart's
 * ID is stored on the set. Documents whose first page displays as a form take a separate path that
 * also passes a form number looked up for the document. The task returns ExecutionResult.None.
 */
namespace Meldanix.Core.Workflow.Tasks.MedicalFormPackets.Actions.AddDocumentToNewPacket;

using System;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.HealthcareFormManager;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.HealthcareFormManager;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.AddDocumentToNewPacket;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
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
            var medicalRecordNumber = this.getChartMetaDataKeywordValue(args, document, session.DataSourceName, ChartMetaDataType.Standard1);
            var chartNumber = this.getChartMetaDataKeywordValue(args, document, session.DataSourceName, ChartMetaDataType.Standard10);
            // With no chart number the set gets chart ID 0. A chart number that does not match
            // exactly one chart throws rather than falling back to 0.
            var chartID = chartNumber is not null ? this.getChartID(session, medicalRecordNumber, chartNumber) : 0;

            // The set starts Pending with no form IDs, records Rules as its creator, and leaves
            // the patient name empty; only the patient number identifies the patient.
            var formSet = new FormSet()
            {
                PatientName = string.Empty,
                MasterPatientIndexNumber = medicalRecordNumber,
                PatientDateOfBirth = BelviZaEmptyTime.Value,
                LocaleID = 1033,
                RequestDate = DateTime.Now,
                DepartmentID = 0,
                Status = PrfPendingSetStatus.Pending,
                CreatedBy = PrfPendingSetApplication.Rules,
                ChartIDNumber = chartNumber,
                ChartID = chartID,
                PacketID = 1,
                FormIDs = Enumerable.Empty<long>()
            };

            if (this.IsUnityForm(document))
            {
                // The form number is read from the document before the empty set is created, then
                // passed to the add call together with the set once it carries its new ID.
                var ufformnum = formSet.GetUfformnumFromDocumentID(session, document.ID);
                formSet.ID = formSet.CreateEmptyFormSet(session);
                FormSet.AddUnityFormToFormSet(session.DataSourceName, document.ID, formSet.PacketID, formSet, ufformnum);
            }
            else
            {
                // CreateEmptyFormSet returns the new ID, which is stored on the set before the set
                // is handed to the add call, so the document lands in this newly created set.
                formSet.ID = formSet.CreateEmptyFormSet(session);
                FormSet.AddDocumentToFormSet(session.DataSourceName, document.ID, formSet.PacketID, formSet);
            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// Looks up charts by number and keeps only those whose patient number matches; exactly one
        /// must remain. Chart number 5 held by two patients still resolves when the document's
        /// patient owns one of them. No match, or two matches for the same patient, throws.
        /// </summary>
        private long getChartID(Session session, string masterPatientIndexNumber, string chartNumber)
        {
            var charts = Chart.GetChartsNoMRControlSys(session, chartNumber, "")
                              .Where(chart => chart.MasterPatientIndexNumber == masterPatientIndexNumber);

            if (charts.Count() == 1)
            {
                return charts.First().ID;
            }

            throw new TaskTypeConfigurationException($"Execution Failed: Failed to uniquely identify chart {chartNumber}");
        }

        /// <summary>
        /// Returns the document's one normalized value for the chart metadata field, read through
        /// the field's mapped keyword type. Missing mappings and any count other than one throw.
        /// The exception is zero values for Standard10, which return null, so the chart number is
        /// optional.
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

        /// <summary>
        /// True when the first page of the latest revision's default rendition has display type
        /// UnityForm or Form. A document with no pages, or a null document, gives false.
        /// </summary>
        private bool IsUnityForm(Document document)
        {
            if (document == null)
            {
                return false;
            }

            // The checks for these two privileges are overridden only for the page reads inside
            // the using block below.
            var alteredPrivileges = new System.Collections.Generic.List<DocumentPrivilege>
                                                                    {
                                                                        DocumentPrivilege.ViewByteSource,
                                                                        DocumentPrivilege.DeletePage
                                                                    };

            var client = document?.Session;
            using (client.Security.OverrideDocumentTypePrivilegeChecks(alteredPrivileges))
            {
                return document.DefaultRenditionOfLatestRevision.Pages.Count > 0 && (document.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.UnityForm || document.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.Form);
            }
        }
    }
