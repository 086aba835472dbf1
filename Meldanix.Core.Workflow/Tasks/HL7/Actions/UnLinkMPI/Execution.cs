/*
 * Unlinks a master patient index value as a workflow task step. Execute reads the MPI value from
 * document keywords or from WorkView object attributes, depending on the work item kind. When the
 * data source's MPI chart metadata uses an assigning authority, the authority is read the same way
 * and mapped to its coded entry code by GetAssigningAuthCode. If ChartMetaData accepts the values,
 * MasterPatientIndexHistory.UnLinkMPI runs and the task reports Success; otherwise the values are
 * logged and written to the workflow trace, and the status stays Failed.
 */
using System;
using ItemID = Meldanix.Common.Core.Configuration.ItemID;
using System.Linq;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.HL7.Actions.UnLinkMPI;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI.Configuration;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using CodedEntry = Meldanix.Core.Healthcare.CodedEntry;
using CodedEntryType = Meldanix.Common.Core.CodedEntryType;
using ChartMetaDataType = Meldanix.Common.Core.Healthcare.ChartMetaDataType;

internal class Execution : ExecutionBase<Configuration, IWorkItem>
{
    /// <summary>
    /// Provides the workflow utility used to load a WorkView object when the work item does not
    /// already carry one.
    /// </summary>
    readonly IWorkflowUtilityFactory _workflowUtilityFactory;

    public Execution(IWorkflowUtilityFactory workflowUtilityFactory)
    {
        Guard.VerifyArgumentNotNull(workflowUtilityFactory, nameof(workflowUtilityFactory));
        this._workflowUtilityFactory = workflowUtilityFactory;
    }

    public override ExecutionResult Execute(
        ISession sessionIn,
        IWorkItem itemIn,
        IQueue queue,
        Configuration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        var configSession = (Session) sessionIn;

        args.LastExecutionStatus = LastExecutionStatus.Failed;

        string mpiInString = string.Empty;
        string aaInString = string.Empty;

        // Whether an assigning authority is needed is decided once from the data source's chart
        // metadata for the master patient ID; it governs both branches below and the error text.
        var chartMetaData = ChartMetaData.GetChartMetaData(configSession.DataSourceName)[ChartMetaDataType.MasterPatientID];
        var usesAssigingAuthority = chartMetaData.UsesAssigningAuthority;

        switch (itemIn.WorkItemType)
        {
            case WorkItemType.Document:
                {
                    KeywordType mpiKeywordType = null;

                    ItemID mpiKeywordTypeIDItemID = null;

                    // The keyword type must be both configured and resolvable in the data source;
                    // if either is missing, a configuration exception is thrown.
                    if (!configuration.TaskConfiguration.TryGetValue(nameof(UnLinkMPIConstants.ConfigurationParameters.KeywordTypeID), out mpiKeywordTypeIDItemID) || (mpiKeywordType = KeywordType.FromID(configSession.DataSourceName, mpiKeywordTypeIDItemID.DatabaseID)) == null)
                    {
                        throw new TaskTypeConfigurationException("A Master Patient Index Number keyword type has not been configured");
                    }

                    var mpiKeywords = ((IWorkItemWithKeywords)itemIn).GetKeywordsOfType(mpiKeywordType);


                    // Exactly one MPI keyword is required; none or several throws. If that one
                    // keyword is blank, FirstOrDefault finds nothing and the MPI string becomes
                    // null, which is then left to the validity check.
                    if (mpiKeywords.Count() != 1)
                    {
                        throw new InvalidOperationException($"Unlink MPI action requires exactly 1 instance of the configured MPI keyword. Found {mpiKeywords.Count()} instances.");
                    }

                    mpiInString = mpiKeywords.FirstOrDefault(k => !k.IsBlank)?.GetNormalizedString(ForceSecurityMask.Index);


                    if (usesAssigingAuthority)
                    {
                        ItemID aaKeywordTypeItemID = null;
                        KeywordType aaKeywordType = null;
                        if (!configuration.TaskConfiguration.TryGetValue(nameof(UnLinkMPIConstants.ConfigurationParameters.AssigningAuthorityKeywordTypeID), out aaKeywordTypeItemID) || (aaKeywordType = KeywordType.FromID(configSession.DataSourceName, aaKeywordTypeItemID.DatabaseID)) == null)
                        {
                            throw new TaskTypeConfigurationException("A Master Patient Index Number Assigning Authority keyword type has not been configured");
                        }

                        var aaKeywords = ((IWorkItemWithKeywords)itemIn).GetKeywordsOfType(aaKeywordType);


                        if (aaKeywords.Count() != 1)
                        {
                            throw new InvalidOperationException($"Unlink MPI action requires exactly 1 instance of the configured Assigning Authority keyword. Found {aaKeywords.Count()}instances.");
                        }

                        aaInString = aaKeywords.FirstOrDefault(k => !k.IsBlank)?.GetNormalizedString(ForceSecurityMask.Index);

                        // The keyword's text is replaced by the matching coded entry code where
                        // one exists.
                        aaInString = this.GetAssigningAuthCode(configSession, aaInString);
                    }
                    break;
                }
            case WorkItemType.WorkView:
                {
                    var workviewObj = this.GetWorkviewObject(configSession, itemIn);

                    // For WorkView items the MPI and authority come from attribute IDs stored as
                    // longs; an attribute with no value leaves its string empty.
                    if (!configuration.TaskConfiguration.TryGetValue(nameof(UnLinkMPIConstants.ConfigurationParameters.Attribute), out long mpiNumberAttribID))
                    {
                        throw new TaskTypeConfigurationException("No Master Patient Index Number attribute was configured");
                    }

                    var mpiNumberAttrib = workviewObj.GetAttributeValue(mpiNumberAttribID);
                    if ((object)mpiNumberAttrib != null)
                    {
                        mpiInString = mpiNumberAttrib.Value;
                    }

                    if (usesAssigingAuthority)
                    {
                        if (!configuration.TaskConfiguration.TryGetValue(nameof(UnLinkMPIConstants.ConfigurationParameters.AssigningAuthorityAttributeID), out long aaNumberAttribID))
                        {
                            throw new TaskTypeConfigurationException("No Assigning Authority attribute was configured");
                        }
                        var aaNumberAttrib = workviewObj.GetAttributeValue(aaNumberAttribID);
                        if ((object)aaNumberAttrib != null)
                        {
                            aaInString = this.GetAssigningAuthCode(configSession, aaNumberAttrib.Value);
                        }
                    }

                    break;
                }
        }

        // Invalid or empty values do not throw: the task logs, traces and returns with status
        // Failed.
        if (ChartMetaData.IsValidID(configSession.DataSourceName, ChartMetaDataType.MasterPatientID, mpiInString,aaInString))
        {
            MasterPatientIndexHistory.UnLinkMPI(configSession, mpiInString, aaInString);
            args.LastExecutionStatus = LastExecutionStatus.Success;
            return ExecutionResult.None;
        }

        string errorString;
        if (usesAssigingAuthority)
        {
            errorString = "Could not execute Workflow task. MPI Value:[" + mpiInString + "] Assigning Authority Value [" + aaInString + "]";
        }
        else
        {
            errorString = "Could not execute Workflow task. MPI Value:[" + mpiInString + "]";
        }
        DiagnosticsLogger.WriteErrorMessage(errorString);
        args.WorkflowTrace.Write(errorString);
        return ExecutionResult.None;
    }

    /// <summary>
    /// The object cached on the work item is reused when present; otherwise it is loaded through
    /// the workflow utility and stored back on the item, so later calls skip the load.
    /// </summary>
    private Meldanix.WorkView.IObject GetWorkviewObject(Session session, IWorkItem content)
    {
        Meldanix.WorkView.IObject workviewObj = null;
        var wvWorkItem = content as IWorkViewWorkItem;
        if ((object)wvWorkItem != null)
        {
            workviewObj = wvWorkItem.Object;
        }

        if ((object)workviewObj == null)
        {
            workviewObj = this._workflowUtilityFactory.WorkflowUtility.GetObjectFromWorkItem(session, wvWorkItem.ClassID, wvWorkItem.ID);
            if ((object)wvWorkItem != null)
            {
                wvWorkItem.Object = workviewObj;
            }
        }

        return workviewObj;
    }
    private string GetAssigningAuthCode(Session session, string value)
    {
        // Coded entries of the assigning authority type are searched by description, ignoring
        // case, and the code of the first match is returned; with no match the input comes back
        // unchanged. For example, an entry with description Alpha and code A1 maps "ALPHA" to
        // "A1", while "Beta" stays "Beta".
        var assigningAuthorityCode = CodedEntry.GetCodedEntriesByType(session.DataSourceName, CodedEntryType.AssigningAuthority).Find(c => string.Equals(c.Description,value, StringComparison.InvariantCultureIgnoreCase));
        if ((object)assigningAuthorityCode != null)
        {
            return assigningAuthorityCode.Code;
        }
        return value;
    }
}
