/*
 * Posts a configured event on a managed folder, reached either through a document's managed folder
 * or from a folder work item that is itself managed. Execute resolves the folder, validates the
 * event type number and computes the event date through GetEventDate. It then posts the event
 * under a privilege override and maps each FolderPostEventResult to a trace warning, an exception
 * or a completed status. GetEventDate takes the date from a constant, a property bag value, a
 * system date of the document or folder, the life cycle entry date, or the text of a keyword, and
 * it falls back to the data source's current day.
 */
using System;

using Meldanix.ChangeControl;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Foldering;
using Meldanix.Keywords;
using Meldanix.Unity;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder;
using IKeywordContainer = Meldanix.Keywords.IKeywordContainer;

namespace Meldanix.Workflow.Core.Tasks.Actions.PostEventOnManagedFolder;

internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
{
    /// <summary>
    /// Used only by GetEventDate, to find the entry date of the work item in the current life
    /// cycle.
    /// </summary>
    private readonly ILifeCycleProvider _lifeCycleProvider;
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ILifeCycleProvider lifeCycleProvider, ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        _lifeCycleProvider = lifeCycleProvider;
        _taskExecutionUtils = taskExecutionUtils;
    }

    #region ExecutionBase

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue); // OK if null
        Guard.VerifyArgumentNotNull(config, nameof(config));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // retVal is never changed, so the method returns ExecutionResult.None whenever it returns;
        // results are carried in args.LastExecutionStatus.
        var retVal = ExecutionResult.None;
        // check to see if this is a document or a folder, if document get the managed folder
        // if it is a folder then get the folder if is managed.
        IDocument? document = null;
        IFolder? managedFolder = null;
        if (item.WorkItemType == WorkItemType.Document)
        {
            document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            // Only the document branch presets the failed status; the folder branch leaves
            // args.LastExecutionStatus as it arrived until a successful post.
            args.LastExecutionStatus = LastExecutionStatus.ExecutionFailed;
            managedFolder = _taskExecutionUtils.GetManagedFolderOfDocument(session, document.ID);
        }
        else if (item.WorkItemType == WorkItemType.Folder)
        {
            // A folder work item is used directly; when it is not managed, a warning is traced and
            // the variable is cleared so that no event is posted.
            managedFolder = item as IFolder;
            if ((managedFolder != null) && !managedFolder.IsManaged)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                                         $"Folder # {managedFolder.ID} is not managed");
                managedFolder = null; // not managed so do not run this task even though it does belong to it
            }
        }

        // if it is null then it is not a managed document.
        if (managedFolder == null)
        {
            // Only documents get a trace here; an unmanaged folder was already traced above, and
            // other work item types end with no message.
            if (document != null)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                     $"Document # {document.ID} does not belong to any managed folder");
            }
        }
        else
        {
            // The event type number is checked only once a managed folder exists, so this
            // configuration error does not surface on items without a managed folder.
            if (config.EventTypeNumber <= 0)
            {
                throw new TaskTypeConfigurationException("Required property 'EventTypeNum' not set");
            }
            // The date is computed before the privilege override, so its configuration exceptions
            // are thrown outside the using block.
            var eventDate = GetEventDate(session, item, config, args);
            var result = FolderPostEventResult.Success;
            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.PostEventOnFolder))
            {
                result = managedFolder.PostEvent(config.EventTypeNumber, eventDate, false);
            }
            // A hold, a final disposition status and an unknown event type only trace warnings; a
            // date other than today throws, and only Success marks completion. Any result not
            // handled here leaves the status unchanged.
            if (result == FolderPostEventResult.CannotPostOnHeldFolder)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                     $"Can not post an event on Folder # {managedFolder.ID} while it is on hold");
            }
            else if (result == FolderPostEventResult.CannotPostOnFolderWithFinalDispositionStatus)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                     $"Unable to post an event to folder # {managedFolder.ID} because it is in its final disposition status.");
            }
            else if (result == FolderPostEventResult.EventTypeNotFoundOnFolder)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                    $"Event type # {config.EventTypeNumber} not configured for folder # {managedFolder.ID}");
            }
            else if (result == FolderPostEventResult.NotTodayDateNotAllowed)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warn,
                     $"Event type # {config.EventTypeNumber} does not allow dates different from today");
                // After the warning the task throws, so this result ends the run with a
                // configuration error and not with a traced failure alone.
                throw new TaskTypeConfigurationException("Event does not support dates different from today");

            }
            else if (result == FolderPostEventResult.Success)
            {
                args.LastExecutionStatus = LastExecutionStatus.ExecutionCompleted;
                // The cached keyword read-only information is cleared after a successful post so
                // that later tasks recompute it.
                args.ClearWorkItemIsKeywordsReadOnlyCachedInfo();
            }
        }
        return retVal;
    }
    #endregion ExecutionBase

    /// <summary>
    /// Returns the date to post with, as chosen by config.GetDateFrom; a missing or unparseable
    /// configured source throws TaskTypeConfigurationException, while a missing life cycle entry
    /// date falls back to today.
    /// </summary>
    private DateTime GetEventDate(ISession session, IWorkItem item, TaskConfiguration config, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(config, nameof(config));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        var workItemContainer = item as IKeywordContainer;
        // The default is the data source's clock cut to midnight: a data source time of 14:35
        // yields that same day at 00:00. The entry date case relies on this fallback.
        DateTime result = DataSource.GetDataSourceTime(session.DataSourceName).Date; // default to today minus the time (hh:mm:ss)
        // look at config.GetDateFrom based on that set result (some calculations and fallbacks might be required)
        switch (config.GetDateFrom)
        {
            case PostEventOnManagedFolderDateSource.Constant:
                if (config.ConstantDate == null)
                {
                    throw new TaskTypeConfigurationException($"Required property '{nameof(config.ConstantDate)}' not set");
                }
                // A constant date is used exactly as configured, including any time of day it
                // carries.
                result = (DateTime)config.ConstantDate;
                break;

            case PostEventOnManagedFolderDateSource.PropertyOfWorkItem:
                string? propertyName = config.PropertyName;
                // A null or empty property name throws; otherwise the named bag value must exist
                // and convert to a date.
                if (propertyName != null && propertyName != string.Empty)
                {
                    var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
                    if (propertyBag.TryGetValue(propertyName, out object value))
                    {
                        if (!_taskExecutionUtils.DateTimeFromObjectValue(value, out result))
                        {
                            throw new TaskTypeConfigurationException($"Workflow property {propertyName} is not a valid date");
                        }
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException($"Workflow property bag does not have {propertyName} property");
                    }
                }
                else
                {
                    throw new TaskTypeConfigurationException($"Required property '{nameof(config.PropertyName)}' is not a valid date");
                }
                break;

            case PostEventOnManagedFolderDateSource.KeywordOfWorkItem:
                long keywordTypeID = config.KeywordTypeID;
                var document = item as IDocument;
                var managedfolder = item as IFolder;
                // Three built-in keyword types map to system dates: DateModified to the document
                // date or the folder modified date, DateStored to the stored date or the folder
                // create date, and EntryDate to the life cycle entry date.
                if (keywordTypeID == Convert.ToInt64(DefaultKeywordTypes.DateModified))
                {
                    result = document != null ? document.DocumentDate : managedfolder!.FolderModifiedDate;
                }
                else if (keywordTypeID == Convert.ToInt64(DefaultKeywordTypes.DateStored))
                {
                    result = document != null ? document.DateStored : managedfolder!.FolderCreateDate;
                }
                else if (keywordTypeID == Convert.ToInt64(DefaultKeywordTypes.EntryDate))
                {
                    // Use the entry date for the workitem and current lifecycle
                    var lifeCycleID = args.LifeCycleID;
                    var lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
                    // When the life cycle is not found or has no entry date for the item, result
                    // keeps today's date.
                    if (lifeCycle != null && lifeCycle.TryGetEntryDateForWorkItem(session.DataSourceName, item, out var entryDate))
                    {
                        result = entryDate;
                    }
                }
                else
                {
                    // Any other keyword type is read from the item's first keyword of that type,
                    // using its localized text.
                    var kwType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keywordTypeID);
                    if (workItemContainer.TryGetFirstKeyword(kwType, out var kw))
                    {
                        // DateTime.TryParse uses the current culture, so the keyword text must be
                        // in a format that culture accepts.
                        if (!DateTime.TryParse(kw.GetLocalizedString(ForceSecurityMask.None), out result))
                        {
                            throw new TaskTypeConfigurationException("Keyword used to set a post event date is not a valid date");
                        }
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException($"The document does not have any keywords with an event date");
                    }
                }
                break;

            default:
                // Unrecognized date sources fall back to today's date at midnight, the same value
                // set before the switch.
                result = DataSource.GetDataSourceTime(session.DataSourceName).Date; // default today
                break;
        }
        return result;
    }
}
