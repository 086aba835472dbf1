/*
 * Suspends the workflow so the client can show a WorkView object on a required screen for input,
 * then routes on whether the user completed it. Execute takes the object ID from the work item or
 * a property bag and corrects the class ID through resolveClassID. It then validates the
 * configured screen against that class and returns a DisplayWorkViewObjectForInputSuspendedTask.
 * Resume reads that task's result. Completion sets the status to true and returns
 * ExecutionResult.True. Any other result sets it false and, depending on a configured flag, either
 * stops routing or returns no result.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;


namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.DisplayObjectForInput;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObjectForInput.Configuration;

/// <summary>
/// Default implementation of <see cref="IExecutionService" /> for the
/// <see cref="Configuration" /> task.
/// </summary>
internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
{
    /// <summary>
    /// Provides access to property bags for reading the object ID.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    /// <summary>
    /// Looks up the input screen by its GUID.
    /// </summary>
    private readonly IComponentManager _componentManager;

    /// <summary>
    /// Used by resolveClassID to find the object's actual class.
    /// </summary>
    private readonly IObjectProvider _objectProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution" /> class.
    /// </summary>
    /// <param name="taskExecutionUtils">
    /// The <see cref="ITaskExecutionUtils" /> provider for this service.
    /// </param>
    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        IObjectProvider objectProvider,
        IAttributeProvider attributeProvider,
        IComponentManager componentManager
    )
        : base(taskExecutionUtils, objectProvider, attributeProvider)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
        Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
        Guard.VerifyArgumentNotNull(componentManager, nameof(componentManager));

        _taskExecutionUtils = taskExecutionUtils;
        _componentManager = componentManager;
        _objectProvider = objectProvider;

    }

    public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue,
        Configuration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        var session = (Session)sessionIn;
        var logger = GetLoggingHelper(session, "DisplayWorkViewObjectForInput");
        // The status starts false before the try block, so every exception path leaves it false;
        // only Resume sets it true.
        args.LastExecutionStatus = LastExecutionStatus.False;

        try
        {
            var objectId = (long)0;
            var classId = (long)0;

            // ObjectDisplaySource is compared against the enum's long value, so each case label
            // below is cast as well.
            if (configuration.ObjectDisplaySource == (long)ObjectDisplaySourceType.DisplaySourceUnknown)
            {
                throw new TaskTypeConfigurationException("Object Display Source Type not set");
            }

            switch (configuration.ObjectDisplaySource)
            {
                case (long)ObjectDisplaySourceType.DisplayWorkItemType:
                    // The work item is the object to display, so both IDs come from it.
                    objectId = itemIn.ID;
                    classId = itemIn.ClassID;
                    break;
                case (long)ObjectDisplaySourceType.DisplayObjectProperty:
                    // This action reads the object ID from the property named by
                    // ObjectIDPropertyName.
                    if (StringUtils.IsNullOrEmpty(configuration.ObjectIDPropertyName))
                    {
                        throw new TaskTypeConfigurationException("Property Name source not specified");
                    }

                    var propertyName = configuration.ObjectIDPropertyName;

                    // At this point, Meldanix.Workflow.Tasks.ITaskExecutionService.Execute has been
                    // called, so it is guaranteed the configuration is the right type and
                    // non-null
                    if (!_taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args).TryGetValue(propertyName, out objectId))
                    {
                        // Reached when TryGetValue reports that the named property could not be
                        // read from the configured bag.
                        ThrowPropertyNotFoundError(propertyName);
                    }

                    // The configured class may be 0 or wrong; resolveClassID corrects it.
                    classId = configuration.ClassID;
                    break;
                // Unlisted sources fall through with both IDs at 0 and go on to class resolution
                // with object ID 0.
                default:
                    break;
            }

            // Class resolution runs for every source, including the work item, so the screen check
            // compares against the class found for the object.
            classId = resolveClassID(session, classId, objectId);

            // The screen is required: an unparsable GUID fails here rather than skipping
            // validation.
            if (!Guid.TryParse(configuration.ComponentGUID, out var componentGuid))
            {
                throw new TaskTypeConfigurationException(
                    "Screen not specified or user doesn't have rights to it"
                );
            }
            
            var screen = _componentManager.GetScreenByUUID(session, componentGuid);
            // The screen must exist, be backed by a class, and be backed by exactly the resolved
            // class.
            if (screen == null ||
                screen.DataSourceType != ComponentDataSourceType.DataSourceClass ||
                screen.DataSourceID != classId)
            {
                throw new TaskTypeConfigurationException("Invalid screen for the object");
            }

            // The task carries the object, its resolved class and the validated screen, so the
            // client can show the object for input.
            DisplayWorkViewObjectForInputSuspendedTask task = new DisplayWorkViewObjectForInputSuspendedTask(itemIn);
            task.ObjectID = objectId;
            task.ClassID = classId;
            task.ScreenID = screen.ID;

            // Execution suspends here; the client's answer comes back through Resume.
            return new ExecutionResult(task);
        }
        catch (Exception ex)
        {
            // Configuration and lookup exceptions are converted by the base handler into the
            // returned result, with the status left false.
            return HandleExecutionException(
                "Display WorkView Object for Input execution failed",
                queue,
                args,
                ex,
                logger);
        }
    }

    public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue,
        Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

        var result = ExecutionResult.None;
        // The cast requires the resumed task to be the type built by Execute; any other type
        // throws InvalidCastException.
        var wvTask = (DisplayWorkViewObjectForInputSuspendedTask)resumedTask;
        // Only a Complete result counts as success; every other result takes the false branch.
        if (wvTask.Result == SuspendedTaskResult.Complete)
        {
            args.LastExecutionStatus = LastExecutionStatus.True;
            result = ExecutionResult.True;
        }
        else
        {
            args.LastExecutionStatus = LastExecutionStatus.False;

            _ = configuration.DisplayObjectForInputActionFlags;
            // With StopRouting set, BreakAll is returned; otherwise None lets routing continue
            // with the false status.
            if (configuration.DisplayObjectForInputActionFlags.IsFlagSet(DisplayObjectForInputActionFlags.StopRouting))
            {
                result = ExecutionResult.BreakAll;
            }
            else
            {
                result = ExecutionResult.None;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the object's class by trying the given class first. For example, class 7 with object
    /// 42 first looks up 42 within class 7; if that gives null, or the class is 0, object 42 is
    /// looked up by ID alone and its ClassID is returned.
    /// </summary>
    private long resolveClassID(Session session, long classID, long objectID)
    {
        IObject workViewObject = null;
        
        // The given class ID might not be correct or might be 0, in that case find the object 
        // and use that to get the class. The given value is used for faster execution if correct.
        if (classID != 0)
        {
            workViewObject = _objectProvider.GetObject(session, classID, objectID);
        }

        if (workViewObject == null)
        {
            // Fallback lookup by ID alone, used when no class was given or the class-scoped lookup
            // found nothing.
            workViewObject = _objectProvider.GetObject(session, objectID);
        }

        return workViewObject.ClassID;
    }
}
