/*
 * Asks the client to show a WorkView object by returning a DisplayWorkViewObjectSuspendedTask that
 * carries the object ID, class ID, display type and an optional screen. The object is either the
 * work item itself or one whose ID is stored in a property bag. Its class comes from configuration
 * or, when that is 0, from the loaded object. A configured screen GUID is checked against that
 * class before it is used. Resume runs after the client finishes and reports success.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;


namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.DisplayObject;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject.Configuration;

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
    /// Loads an object by ID when its class must be discovered.
    /// </summary>
    private readonly IObjectProvider _objectProvider;

    /// <summary>
    /// Looks up a screen by its GUID so it can be validated against the object's class.
    /// </summary>
    private readonly IComponentManager _componentManager;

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
        var logger = GetLoggingHelper(session, "DisplayObject");

        try
        {
            // The status is set to true before any work, so it already holds that value when an
            // exception reaches HandleExecutionException.
            args.LastExecutionStatus = LastExecutionStatus.True;

            var objectId = (long)0;
            var classId = (long)0;

            // An unknown source is rejected. Any other source not listed in the switch leaves both
            // IDs at 0 and still builds a task.
            if (configuration.ObjectDisplaySource == ObjectDisplaySourceType.DisplaySourceUnknown)
            {
                throw new TaskTypeConfigurationException(
                    "Object Display Source Type not set"
                );
            }

            switch (configuration.ObjectDisplaySource)
            {
                case ObjectDisplaySourceType.DisplayWorkItemType:
                    {
                        // The work item is the object to display, so both IDs come from it.
                        objectId = itemIn.ID;
                        classId = itemIn.ClassID;
                        break;
                    }
                case ObjectDisplaySourceType.DisplayObjectProperty:
                    {
                        // The class comes from configuration here; a value of 0 is resolved from
                        // the object further down.
                        classId = configuration.ClassID;

                        if (StringUtils.IsNullOrEmpty(configuration.PropertyName))
                        {
                            throw new TaskTypeConfigurationException("Property Name source not specified");
                        }

                        var propertyName = configuration.PropertyName;

                        // At this point, Meldanix.Workflow.Tasks.ITaskExecutionService.Execute has been
                        // called, so it is guaranteed the configuration is the right type and
                        // non-null
                        if (!_taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, itemIn, args).TryGetValue(propertyName, out objectId))
                        {
                            // Reached when TryGetValue reports that the named property could not
                            // be read from the configured bag.
                            ThrowPropertyNotFoundError(propertyName);
                        }

                        if (classId == 0)
                        {
                            // With class 0 the object is loaded by ID to learn its class. For
                            // example, object 42 with no configured class takes the class of
                            // object 42.
                            classId = _objectProvider.GetObject(session, objectId).ClassID;
                        }

                        break;
                    }
            }

            var task = new DisplayWorkViewObjectSuspendedTask(itemIn);
            task.ObjectID = objectId;
            task.ClassID = classId;
            // The configured display type is stored on the task as its long value.
            task.DisplayObjectType = (long)configuration.DisplayObjectType;

            // The screen is optional: an unparsable GUID or Guid.Empty skips validation and leaves
            // ScreenID unset on the task.
            if (Guid.TryParse(configuration.ComponentGUID, out var result) && result != Guid.Empty)
            {
                var screen = _componentManager.GetScreenByUUID(session, result);

                // The screen must exist, be backed by a class, and be backed by exactly the class
                // resolved above; otherwise it is a configuration error.
                if (screen == null ||
                    screen.DataSourceType != ComponentDataSourceType.DataSourceClass ||
                    screen.DataSourceID != classId)
                {
                    throw new TaskTypeConfigurationException("Invalid screen for the object");
                }

                task.ScreenID = screen.ID;
            }

            // Execution suspends here; the client displays the object and later triggers Resume.
            return new ExecutionResult(task);
        }
        catch (Exception ex)
        {
            // Configuration and lookup exceptions from above are converted by the base handler
            // into the returned result.
            return HandleExecutionException("DisplayObject execution failed", queue, args, ex, logger);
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

        // The display outcome is not inspected; the status is always true and no further result is
        // returned.
        args.LastExecutionStatus = LastExecutionStatus.True;
        return ExecutionResult.None;
    }
}
