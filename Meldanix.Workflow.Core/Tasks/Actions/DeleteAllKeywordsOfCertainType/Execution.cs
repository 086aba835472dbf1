/*
 * Blanks every keyword of one configured keyword type, either on the work item itself or on each
 * item found through a related-items configuration, and stores an item only when something on it
 * was blanked. GetKeywordTypeToDelete resolves the type from a fixed ID or from a workflow
 * property, and Execute turns a null result into a configuration exception. Execute then calls
 * InternalExecute once for the item, skipping it when its keywords are read-only, or once per
 * related item. InternalExecute reports through args.LastExecutionStatus and the workflow trace
 * and returns how many keywords it blanked. Execute always returns ExecutionResult.None.
 */
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.DeleteAllKeywordsOfCertainType;
using System;
using System.Linq;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.DeleteAllKeywordsOfCertainType
{
    /// <summary>
    /// Task execution for this action, bound to its TaskConfiguration and to work items that expose
    /// keywords.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        #region Private Members

        /// <summary>
        /// Supplies the read-only keyword check, related-item queries, work item conversion and
        /// property bag lookup used below.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Used only when the configuration says the keyword type comes from a property.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        #endregion

        #region Constructors

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(propertyBagService, "propertyBagService");

            this._taskExecutionUtils = taskExecutionUtils;
            this._propertyBagService = propertyBagService;
        }

        #endregion

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // A bad fixed ID throws inside the lookup. A null result comes back only from the
            // property path, when the property value names no keyword type, and it becomes the
            // same configuration exception here.
            IKeywordType keywordTypeToDelete = this.GetKeywordTypeToDelete(session, configuration, item, args);
            if (keywordTypeToDelete == null)
                throw new TaskTypeConfigurationException("Keyword type has not been configured");

            ExecutionResult executionResult = ExecutionResult.None;
            // When the item's keywords are read-only, InternalExecute is not called, so this
            // method sets no status on that path.
            if (configuration.RelatedConfiguration == null)
            {
                if (!this._taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                    this.InternalExecute(session, item, keywordTypeToDelete, args.LifeCycleID, args);
            }
            else
            {
                // The results are disposed when the block ends, and each current entry is
                // converted to a keyword-bearing item before it is processed.
                using (Meldanix.Workflow.WorkItemQuery.Results.IRelatedWorkItemResults workItemResults = this._taskExecutionUtils.WorkItems.GetRelatedItems(session, (IWorkItem)item, false, args, configuration.RelatedConfiguration))
                {
                    // Error is set before the loop; each related InternalExecute overwrites the
                    // status, and any success in this loop restores Success after it, so one success
                    // among the items reports Success overall.
                    args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Error;
                    bool anySuccess = false;
                    while (workItemResults.MoveNext())
                    {
                        IWorkItemWithKeywords workItemAs = this._taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(workItemResults.Current);
                        // A positive count means keywords were blanked and the item was stored.
                        if (this.InternalExecute(session, workItemAs, keywordTypeToDelete, args.LifeCycleID, args) > 0)
                            anySuccess = true;
                    }
                    if (anySuccess)
                        args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Success;
                }
            }
            return executionResult;
        }

        private int InternalExecute(ISession session, IWorkItemWithKeywords item, IKeywordType keywordTypeToDelete, long lifeCycleID, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(keywordTypeToDelete, "keywordTypeToDelete");
            Guard.DoNotVerify(lifeCycleID);
            Guard.VerifyArgumentNotNull(args, "args");

            // The count decides whether the item is stored and which status is reported.
            int blankedCount = 0;
            
            // SetBlank changes only the keyword object. Nothing is persisted until StoreDocument
            // runs after the loop.
            foreach(var keyword in item.GetKeywordsOfType(keywordTypeToDelete))
            {
                args.WorkflowTrace.Write($"Deleting keyword value {keyword.LocalizedStringWithSecurityMasking} of type [{keywordTypeToDelete.ID}] {keywordTypeToDelete.NameLocalized} from work item {item.IdentificationStringShort}");
                keyword.SetBlank();
                blankedCount++;
            }
            if (blankedCount > 0)
            {
                // The store runs once per item, after all its keywords are blanked, and only if at
                // least one was.
                WorkflowServerUtils.StoreDocument(session, (IWorkItem)item, StorageType.Single, Meldanix.Core.StorageOptions.NoSegments | Meldanix.Core.StorageOptions.DontChangeCheckedOutStatus, true);
                args.WorkflowTrace.Write($"Removed keywords of type [{keywordTypeToDelete.ID}] {keywordTypeToDelete.NameLocalized} from work item {item.IdentificationStringShort}");
                args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Success;
            }
            else
            {
                args.WorkflowTrace.Write($"No keywords of type [{keywordTypeToDelete.ID}] {keywordTypeToDelete.NameLocalized} removed from work item {item.IdentificationStringShort}");
                // Zero matches counts as Error. For example, an item with no keyword of this type
                // ends with Error and returns 0.
                args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Error;
            }
            return blankedCount;
        }

        private IKeywordType GetKeywordTypeToDelete(ISession session, TaskConfiguration configuration, IWorkItem item, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(args, "args");

            // The keyword types of the session's data source are loaded once and used by both
            // branches below.
            ICoreObjectList<IKeywordType> keywordTypes = KeywordType.GetKeywordTypes(session.DataSourceName);
            IKeywordType keywordType = (IKeywordType)null;
            // With a fixed ID configured, an ID of 0 means the type was never configured.
            if (!configuration.GetKeywordTypeFromProperty && configuration.KeywordTypeID == 0L)
                throw new TaskTypeConfigurationException("Keyword type has not been configured");

            if (configuration.GetKeywordTypeFromProperty)
            {
                IPropertyBag propertyBag = this._taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);
                string key;
                // If the property cannot be read, key stays null, keywordType stays null, and the
                // error below is logged.
                if (this._propertyBagService.TryGetProperty<string>(propertyBag, args.WorkflowTrace, configuration.PropertyName, out key))
                {
                    // The value is first looked up as a string. Only when that finds nothing and
                    // the text parses as a long, for example "42", is it looked up again as the
                    // number 42.
                    keywordType = keywordTypes.Find(key);
                    long numericalKey;
                    if (keywordType == null && long.TryParse(key, out numericalKey))
                    {
                        keywordType = keywordTypes.Find(numericalKey);
                    }
                }
                // This is logged and traced rather than thrown, because Execute throws on the null
                // returned here.
                if (keywordType == null)
                {
                    string errorMessage = $"The property {configuration.PropertyName} does not contain a valid keyword type id/name ({key})";
                    Meldanix.Logging.ErrorViewerWriter.Write(0, errorMessage, Microsoft.Extensions.Logging.LogLevel.Error);
                    args.WorkflowTrace.Write(errorMessage);
                }
            }
            else
            {
                // A non-zero ID that matches no keyword type throws with that ID in the message.
                keywordType = keywordTypes.Find(configuration.KeywordTypeID);
                if (keywordType == null)
                    throw new TaskTypeConfigurationException($"Invalid keyword type ID: {configuration.KeywordTypeID}");
            }
            return keywordType;
        }
    }
}
