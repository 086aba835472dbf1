using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core.Forms;
using Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using IUnityFormRepository = Meldanix.Common.Forms.IUnityFormRepository;
using UnityForm = Meldanix.Common.Forms.UnityForm;

namespace Meldanix.Core.Workflow.Tasks.UnityForms.Actions.DisplayHTMLFormUnityForm
{
    using Configuration = global::Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm.Configuration;

    /// <summary>
    /// Shows a configured form for a work item, or for each related item in turn, suspending the
    /// workflow until the user submits, cancels or discards.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue,
            Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Cast the session back to our Session object
            // We can do this since we are inside internal code
            // and know that the Session object passed will
            // always of our internal Session type
            Session session = (Session)sessionIn;
            ExecutionResult result = ExecutionResult.None;
            // Marked incomplete up front so every early exit below, including the skipped client
            // and read-only cases, reports an unfinished task.
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;

            //if the client does not support HTML UnityForms, this task will be skipped
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.UnityForm))
            {
                // Execute against related item or simple execution
                if (configuration.RelatedConfiguration == null)
                {
                    // Avoid an infinite suspended task loop in read only scenarios
                    if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                    {
                        // Only the simple path can return a suspended result; read-only keywords
                        // leave the result as None.
                        result = InternalExecute(session, args, item, configuration);
                    }
                }
                else
                // Execute against related items
                {
                    IRelatedWorkItemResults items = null;
                    try
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Incomplete;
                        items = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args,
                            configuration.RelatedConfiguration);
                        // Only the first related item is shown here; each later one is reached
                        // from Resume, which moves the same enumerator one step further.
                        var resultRelated = ExecuteAgainstNextRelated(session, args, items, configuration);
                        if (resultRelated.Type == ExecutionResultType.Suspended)
                        {
                            // If suspended on a child, then we stop moving to other children
                            result = resultRelated;
                            // Not disposing enumerator, the resume will take care of that.
                        }
                    }
                    finally
                    {
                        // No result suspended and items => we must dispose of the queryEnumerable
                        if (result.Type != ExecutionResultType.Suspended && items != null)
                        {
                            // When suspended, the enumerator rides on the suspended task as
                            // RelatedItems, so disposing it here would break the next Resume; it
                            // is disposed only when no form was shown or an exception was thrown.
                            items.Dispose();
                        }
                    }
                }
            }

            return result;
        }

        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue,
            Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));

            // Cast the session back to our Session object
            // We can do this since we are inside internal code
            // and know that the Session object passed will
            // always of our internal Session type
            Session session = (Session)sessionIn;

            // The cast holds only for tasks created by InternalExecute; any other suspended task
            // type throws here.
            DisplayUnityFormSuspendedTask resumedTask = (DisplayUnityFormSuspendedTask)resumedTaskIn;

            bool executingAgainstRelated = configuration.RelatedConfiguration != null;

            ExecutionResult result = InternalResume(session, item, resumedTask, configuration, args, executingAgainstRelated);
            // A None result means the user submitted or cancelled this item, so the next related
            // item is shown; BreakAll from CancelSequence stops the sequence and skips the
            // remaining items.
            if ((result == ExecutionResult.None) && executingAgainstRelated)
            {
                var items = resumedTask.RelatedItems;
                // When MoveNext returns false the result stays None, Resume returns None and the
                // related sequence ends.
                var resultRelated = ExecuteAgainstNextRelated(session, args, items, configuration);
                if (resultRelated.Type == ExecutionResultType.Suspended)
                {
                    result = resultRelated;
                    // Not disposing queryEnumerable, the resume will take care of that.
                }
            }

            // The sequence has ended or was cancelled, so the enumerator is no longer needed.
            if (executingAgainstRelated && result.Type != ExecutionResultType.Suspended && resumedTask.RelatedItems != null)
            {
                resumedTask.RelatedItems.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Always throws or returns a suspended result, never None, which ExecuteAgainstNextRelated
        /// relies on when it casts result.SuspendedTask.
        /// </summary>
        private ExecutionResult InternalExecute(Session session, ITaskExecutionArgs args, IWorkItem workItem,
            Configuration configuration)
        {
            IUnityFormRepository repository = new FormTemplateRepository(session);

            // Need to open the instance.  Need to get a reference to the Unity Form.  This should now always be revision 1.
            UnityForm unityForm = repository.GetFormTemplateByID(configuration.FormID);

            // Rejects a missing form and any form whose data source cannot back a workflow form,
            // so a misconfigured task fails before anything is locked or suspended.
            if (unityForm == null || !DataSourceTypeTraits.CanCreateWorkflowHtmlForms(unityForm.DataSourceType, FormType.WorkflowUnityForm))
            {
                throw new TaskTypeConfigurationException("Invalid Form '{0}' configured.", configuration.FormID);
            }

            // Create FormData Adapter
            IPropertyBag bag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, workItem, args);
            // The adapter ties the form fields to this item's keywords and the chosen property
            // bag; InternalResume builds the same adapter again to read the answers back.
            DisplayHTMLFormDataAdapter adapter = new DisplayHTMLFormDataAdapter(session, unityForm, workItem, configuration, bag);

            // FormInstance object is needed for suspended task information.  FormSuspendedTask will create a new instance object.
            FormInstance instance = FormInstance.LoadInstance(unityForm, adapter, LoadInstanceFlags.LockInstance);

            // Need to register this loaded instance with our repository so when the task is resumed it can re-use
            // the existing instance.  The ID will be stored in the XML packet.  If this wasn't done then the create
            // task would create a new instance for the resume operation.
            repository.AddFormInstance(instance.ID, instance);

            // The revision number is stored so Resume loads the exact template revision the user
            // saw, even if the form changed in the meantime.
            CreateFormSuspendedTaskContainer task =
                new CreateFormSuspendedTaskContainer(session, workItem)
                {
                    FormID = unityForm.ID,
                    RevisionNumber = unityForm.RevisionNum,
                    InstanceID = instance.ID,
                    AllowDiscardAndCancel = configuration.AllowDiscardAndCancel,
                    AllowDiscardAndContinue = configuration.AllowDiscardAndContinue
                };

            return new ExecutionResult(task.SuspendedTask);
        }

        private ExecutionResult InternalResume(Session session, IWorkItem content, DisplayUnityFormSuspendedTask resumedTask,
            Configuration configuration, ITaskExecutionArgs args, bool executingAgainstRelated)
        {
            ExecutionResult result = ExecutionResult.None;

            args.LastExecutionStatus = LastExecutionStatus.Incomplete;
            if (resumedTask.Result == SuspendedTaskResult.OK)
            {
                // Wrap up our Resumed task for our use
                CreateFormSuspendedTaskContainer taskContainer = new CreateFormSuspendedTaskContainer(resumedTask);

                // UnityFormInput for storing values extracted from XML
                Meldanix.Common.Forms.XmlFormInput input = new Meldanix.Common.Forms.XmlFormInput(taskContainer.SubmittedData);

                // Interim UnityForms repository cache object
                IUnityFormRepository formRepo = new FormTemplateRepository(session);

                // Get UnityForm
                UnityForm unityForm = formRepo.GetFormTemplateByID(taskContainer.FormID, taskContainer.RevisionNumber, true, true);

                // Create FormData Adapter
                IPropertyBag bag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session,
                    configuration.PropertyBagType, content, args);
                // Resume rebuilds the property bag and adapter from configuration instead of
                // keeping them from Execute, so PropertyBagType must be unchanged between suspend
                // and resume.
                DisplayHTMLFormDataAdapter adapter = new DisplayHTMLFormDataAdapter(session, unityForm, content, configuration, bag);

                // Create result reader
                FormReader resultReader = new FormReader(unityForm, adapter, false, formRepo);

                // Store data from form
                StoreFormResult resultFormStore = resultReader.SaveFormData(input);

                // Warnings are logged even when the save then fails, so they are not lost by the
                // exception below.
                foreach (var warning in resultFormStore.Warnings)
                {
                    WarningLogWriter.Write(warning);
                }

                if (resultFormStore.Success == false)
                {
                    // A failed store throws before any keyword or property bag change is written,
                    // so nothing from the form is partly applied.
                    throw new UnityFormDataException(resultFormStore.GetStorageErrors);
                }
                else if (content is IWorkItemWithKeywords)
                {
                    // With PopulateFields the form values are merged into the item, adding missing
                    // keywords; otherwise they go through CopyKeywordRecords with false.
                    var keywords = adapter.GetKeywordRecordsForWorkItem();
                    if (configuration.PopulateFields)
                    {
                        ((IKeywordContainer)content).ApplyKeywordRecords(keywords, KeywordCopyOptions.FillKeywordValues | KeywordCopyOptions.IncludeMissingKeywords);
                    }
                    else
                    {
                        ExecutionUtils.CopyKeywordRecords(keywords, content, false, session);
                    }

                    // Keywords are stored only for items that carry keywords; property bag values
                    // below are written for every item type.
                    WorkflowServerUtils.StoreDocument(session, content, StorageType.Keywords, StorageOptions.None, true);
                }

                // Runs after the keywords are stored, so a failure here leaves the keywords
                // already saved.
                UpdateWorkflowPropertyBag(bag, args, adapter.PropertyBagChanges, configuration.PopulateFields);

                args.LastExecutionStatus = LastExecutionStatus.Complete;
            }
            else if (resumedTask.Result == SuspendedTaskResult.Cancelled)
            {
                // Nothing to do here.
                if (executingAgainstRelated)
                {
                    // Cancel on one related item counts as complete so the next one is still
                    // shown; on a single item the status stays incomplete.
                    args.LastExecutionStatus = LastExecutionStatus.Complete;
                }
            }
            else if (resumedTask.Result == SuspendedTaskResult.CancelSequence)
            {
                // BreakAll is not None, so Resume will not move on to further related items.
                result = ExecutionResult.BreakAll;
                if (executingAgainstRelated)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Complete;
                }
            }

            return result;
        }

        /// <summary>
        /// Moves the shared enumerator one step and shows that item; with no item left it returns
        /// None.
        /// </summary>
        private ExecutionResult ExecuteAgainstNextRelated(Session session, ITaskExecutionArgs args, IRelatedWorkItemResults relatedWorkItems, Configuration configuration)
        {
            var result = ExecutionResult.None;
            // Find the next child
            if (relatedWorkItems.MoveNext())
            {
                // The enumerator is stored on the suspended task so the following Resume continues
                // from this position.
                result = InternalExecute(session, args, relatedWorkItems.Current, configuration);
                // Back ref to queryEnumerable
                ((DisplayUnityFormSuspendedTask)result.SuspendedTask).RelatedItems = relatedWorkItems;
            }

            // Return result
            return result;
        }

        /// <summary>
        /// Properties are written in one batch; with no changes no batch is opened.
        /// </summary>
        private void UpdateWorkflowPropertyBag(IPropertyBag propertyBag, ITaskExecutionArgs args, IEnumerable<KeyValuePair<string, object>> workflowPropertiesToSet, bool valuesWereDisplayed)
        {

            if (workflowPropertiesToSet.Any())
            {
                using (propertyBag.BatchUpdate())
                {
                    foreach (var prop in workflowPropertiesToSet)
                    {
                        // Null values are skipped unless the fields were displayed, so an empty
                        // answer does not clear an existing property unless PopulateFields is set.
                        if (valuesWereDisplayed || prop.Value != null)
                        {
                            _propertyBagService.SetProperty(propertyBag,args.WorkflowTrace, prop.Key, prop.Value);
                        }
                    }
                }
            }
        }
    }
}
