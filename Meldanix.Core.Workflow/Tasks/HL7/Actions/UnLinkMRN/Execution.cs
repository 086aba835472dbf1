using System;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.WorkView;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.HL7.Actions.UnLinkMRN
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN.Configuration;
    using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
    using ChartMetaData = Meldanix.Core.MedicalRecords.ChartMetaData;
    using MedicalRecordHistory = Meldanix.Core.MedicalRecords.MedicalRecordHistory;

    // New automation results destination now inserts or updates the new MRN values into the keywords fields.
    // Since the old 'Unlink MRN' action is still available for use with the 'Output To WorkView Object' automation results destination and for backwards compatibility, 
    // the 'Data Filter Object' parameter has to be retained.
    // When the 'Unlink MRN' action is used with the 'Identify as a MRN' automation results on 'Keywords on a Document' (go to the 'Identification' tab to change the results destination options).
    // Then the 'Data Filter Object' can be set as it is required; but, it is not needed with the 'Keywords on a Document' results destination so can be set to 'None'.
    //     
    // VERSIONS 'Keywords on Document'
    //      VERSIONS have native MRN and MRN_Assigning_Authority keywords.
    //      The execution uses the keyword configuration for the MRN and MRN Assigning Authority.
    // ONBASE 'Keywords on Document'
    //      ONBASE supports user defined MRN and MRN Assigning Authority keywords.
    //      The configuration is updated to use keywords configured in the tab 'Automation > Automation Results Destinations > When Done Select one > Keywords on Document'

    ///<summary>
    ///  Search the MedicalRecordHistory table and UnLinks the specified MedicalRecordNumber History entry.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly IWorkflowUtilityFactory _workflowUtilityFactory;
        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        /// <param name="workflowUtilityFactory">The workflow utility factory.</param>
        public Execution(IWorkflowUtilityFactory workflowUtilityFactory)
        {
            Guard.VerifyArgumentNotNull(workflowUtilityFactory, nameof(workflowUtilityFactory));
            _workflowUtilityFactory = workflowUtilityFactory;
        }

        /// <summary>
        /// Searches the  MedicalRecordHistory table and UnLinks the specified MedicalRecordNumber History entry
        /// </summary>
        /// <param name="sessionIn">The session.</param>
        /// <param name="itemIn">The work item.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>ExecutionResult.None if successful</returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            // The status starts as Error. Only the document path sets it to Completed. The object
            // path returns True and leaves it at Error.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            string mrnValue = string.Empty;
            string mrnAssigningAuthValue = string.Empty;
            // This chart setting decides whether an assigning authority is read and passed along
            // with the MRN in both paths.
            bool usesAA = ChartMetaData.GetChartMetaData(session.DataSourceName)[ChartMetaDataType.MedicalRecordNumber].UsesAssigningAuthority;

            switch (itemIn.WorkItemType)
            {
                case WorkItemType.Object:
                    {
                        IObject itemObject = GetWorkviewObject(session, itemIn);

                        if (usesAA)
                        {
                            // The assigning authority attribute is required only when the chart
                            // uses assigning authorities.
                            if (!configuration.TaskConfiguration.TryGetValue("AssigningAuthorityAttributeID", out long assigningAuthAttribute))
                            {
                                throw new TaskTypeConfigurationException("No Assigning Authority attribute was configured");
                            }

                            IAttributeValue assigningAuthObjValue = itemObject.GetAttributeValue(assigningAuthAttribute);
                            if (assigningAuthObjValue != null)
                            {
                                // The attribute holds a description, which is turned into its
                                // coded value.
                                mrnAssigningAuthValue = GetAssigningAuthCode(session, assigningAuthObjValue.Value);
                            }
                        }

                        if (!configuration.TaskConfiguration.TryGetValue("MedicalRecordNumberAttributeID", out long mrnAttribute))
                        {
                            throw new TaskTypeConfigurationException("No Medical Record Number attribute was configured");
                        }

                        IAttributeValue mrnObjValue = itemObject.GetAttributeValue(mrnAttribute);
                        // If the attribute has no value, the MRN stays empty and IsValidID decides
                        // whether to go on.
                        if (mrnObjValue != null)
                        {
                            mrnValue = mrnObjValue.Value;
                        }

                        // An invalid MRN, or MRN and authority pair, is logged and falls through
                        // to return None, not False.
                        if (ChartMetaData.IsValidID(session.DataSourceName, ChartMetaDataType.MedicalRecordNumber, mrnValue, mrnAssigningAuthValue))
                        {
                            // UnLinkMRN will set the entry as UnLinked, if found; otherwise it just leaves the entry
                            // unaltered otherwise:
                            MedicalRecordHistory.UnLinkMRN(session, mrnValue, mrnAssigningAuthValue);

                            return ExecutionResult.True;
                        }

                        string message;
                        if (usesAA)
                        {
                            message = $"Could not execute Workflow task. MRN Value:[{mrnValue}] Assigning Authority Value [{mrnAssigningAuthValue}]";
                        }
                        else
                        {
                            message = $"Could not execute Workflow task. MRN Value:[{mrnValue}]";
                        }

                        DiagnosticsLogger.WriteErrorMessage(message);

                        break;
                    }

                case WorkItemType.Document:
                    {
                        ItemID mrnAssigningAuthKeywordTypeIDObject = null;
                        if (usesAA)
                        {
                            // The old Unlink MNR action is still available for use with the 'Output To WorkView Object', 
                            // for backwards compatibility with the 'Data Filter Object' parameter is set to the same as the MRN keyword :(.
                            if (!configuration.TaskConfiguration.TryGetValue("AssigningAuthorityKeywordTypeID", out mrnAssigningAuthKeywordTypeIDObject) || !(KeywordType.FromID(session.DataSourceName, mrnAssigningAuthKeywordTypeIDObject.DatabaseID) is { } mrnAssigningAuthKeywordType))
                            {
                                throw new TaskTypeConfigurationException("An Assigning Authority keyword type has not been configured");
                            }

                            var mrnAssigningAuthKeywords = ((IWorkItemWithKeywords)itemIn).GetKeywordsOfType(mrnAssigningAuthKeywordType);

                            // Exactly one instance is required. Zero or several instances throw,
                            // rather than picking one.
                            if (System.Linq.Enumerable.Count(mrnAssigningAuthKeywords) != 1)
                            {
                                // This should never happen since the keyword can only occur once on the document
                                throw new InvalidOperationException($"Unlink MRN action requires exactly 1 instance of the configured MRN AA keyword. Found {mrnAssigningAuthKeywords.Count()} instances.");
                            }
                            // If that single keyword is blank, the value becomes null.
                            mrnAssigningAuthValue = mrnAssigningAuthKeywords.FirstOrDefault(k => !k.IsBlank)?.GetNormalizedString(ForceSecurityMask.ReadOnly);
                        }

                        //
                        // If keywords are configured then the attributes configuration is just ignored.
                        // Otherwise, the old Unlink MNR action is still available for use with the 'Output To WorkView Object', 
                        // during this action, it only uses the "MedicalRecordNumberAttributeID" property field.
                        //
                        ItemID mrnKeyorAtributeIDObject = null;
                        // Only KeywordTypeID is read here. The attribute settings play no part for
                        // documents.
                        if (!configuration.TaskConfiguration.TryGetValue("KeywordTypeID", out mrnKeyorAtributeIDObject) || !(KeywordType.FromID(session.DataSourceName, mrnKeyorAtributeIDObject.DatabaseID) is { } mrnKeywordType))
                        {
                            throw new TaskTypeConfigurationException("A Medical Record Number keyword type has not been configured");
                        }

                        var mrnKeywords = ((IWorkItemWithKeywords)itemIn).GetKeywordsOfType(mrnKeywordType);
                        // Exactly one MRN keyword instance is required, as with the assigning
                        // authority keyword.
                        if (System.Linq.Enumerable.Count(mrnKeywords) != 1)
                        {
                            // This should never happen since the keyword can only occur once on the document
                            throw new InvalidOperationException($"Unlink MRN action requires exactly 1 instance of the configured MRN keyword. Found {mrnKeywords.Count()} instances.");
                        }
                        // If the single MRN keyword is blank, the value becomes null and IsValidID
                        // decides.
                        mrnValue = mrnKeywords.FirstOrDefault(k => !k.IsBlank)?.GetNormalizedString(ForceSecurityMask.ReadOnly);

                        if (ChartMetaData.IsValidID(session.DataSourceName, ChartMetaDataType.MedicalRecordNumber, mrnValue, mrnAssigningAuthValue))
                        {
                            // UnLinkMRN will set the entry as UnLinked, if found; otherwise it just leaves the entry
                            // unaltered otherwise:
                            MedicalRecordHistory.UnLinkMRN(session, mrnValue, mrnAssigningAuthValue);

                            args.LastExecutionStatus = LastExecutionStatus.Completed;
                            return ExecutionResult.None;
                        }

                        string message;
                        if (usesAA)
                        {
                            message = $"Could not execute Workflow task. MRN Value:[{mrnValue}] Assigning Authority Value [{mrnAssigningAuthValue}]";
                        }
                        else
                        {
                            message = $"Could not execute Workflow task. MRN Value:[{mrnValue}]";
                        }

                        DiagnosticsLogger.WriteErrorMessage(message);
                        // Only the document path writes the failure to the workflow trace. The
                        // object path just logs it.
                        args.WorkflowTrace.Write(message);

                        break;
                    }
            }

            // An invalid MRN and any unlisted work item type both end here with None. Status stays
            // Error in both cases.
            return ExecutionResult.None;                // Executed or not (based on the policy 'Returns Undetermined On All' - this designed to allow invalid MRN values to 'fall through'
        }

        /// <summary>
        /// Gets the WorkView Object from the WorkItem.
        /// </summary>
        private IObject GetWorkviewObject(Session session, IWorkItem content)
        {
            IObject itemObject = null;
            // A work item that is not a WorkView item leaves wvContent null.
            IWorkViewWorkItem wvContent = content as IWorkViewWorkItem;
            if (wvContent != null)
            {
                // The object already cached on the work item is reused when present.
                itemObject = wvContent.Object;
            }

            if (itemObject == null)
            {
                itemObject = _workflowUtilityFactory.WorkflowUtility.GetObjectFromWorkItem(session, wvContent.ClassID, wvContent.ID);
                if (wvContent != null)
                {
                    // The loaded object is stored back on the work item so later reads reuse it.
                    wvContent.Object = itemObject;
                }
            }

            return itemObject;
        }

        /// <summary>
        /// Converts the value in a coded entry into a code
        /// </summary>
        private string GetAssigningAuthCode(Session session, string value)
        {
            // The description is compared case-insensitively, and the first match wins.
            var entry = CodedEntry.GetCodedEntriesByType(session.DataSourceName, CodedEntryType.PatientIDAssigningAgency)
                .Find(c => string.Equals(c.Description, value, StringComparison.InvariantCultureIgnoreCase));

            // With no matching entry, the raw attribute value is used as the code.
            return entry != null ? entry.Code : value;
        }
    }
}
