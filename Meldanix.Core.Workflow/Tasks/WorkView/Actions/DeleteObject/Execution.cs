/*
 * Deletes a WorkView object chosen either as the current work item itself or by an object ID read
 * from a property bag. Execute resolves the ID according to the configured source and loads the
 * object to confirm it exists. It then asks the object service to delete it as the session user
 * and maps the returned code onto the last execution status. Configuration errors and missing
 * objects are raised as exceptions inside the try block. Every failure therefore reaches
 * HandleExecutionException together with the logger created at the start.
 */
using System;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject;
using Meldanix.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.ResultObjects;


namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.DeleteObject;

using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject.Configuration;

/// <summary>
/// Default implementation of <see cref="IExecutionService" /> for the
/// <see cref="Configuration" /> task.
/// </summary>
internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
{
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    /// <summary>
    /// Loads the object to delete, either by ID alone or scoped to a class.
    /// </summary>
    private readonly IObjectProvider _objectProvider;

    // Needed for Delete
    private readonly IObjectService _objectService;

    /// <summary>
    /// Turns a configured class ID into a class for the scoped object lookup.
    /// </summary>
    private readonly IClassProvider _classProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution" /> class.
    /// </summary>
    /// <param name="taskExecutionUtils">
    /// The <see cref="ITaskExecutionUtils" /> provider for this service.
    /// </param>
    public Execution(
        ITaskExecutionUtils taskExecutionUtils,
        IAttributeProvider attributeProvider,
        IObjectProvider objectProvider,
        IObjectService objectService,
        IClassProvider classProvider)
        : base(taskExecutionUtils, objectProvider, attributeProvider)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
        Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
        Guard.VerifyArgumentNotNull(objectService, nameof(objectService));
        Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));

        _taskExecutionUtils = taskExecutionUtils;
        _objectProvider = objectProvider;
        _objectService = objectService;
        _classProvider = classProvider;
    }

    public override ExecutionResult Execute(ISession sessionIn, IWorkItem itemIn, IQueue queue,
        Configuration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
        Guard.VerifyArgumentNotNull(itemIn, nameof(itemIn));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        var session = (Session) sessionIn;
        // Created before the try block so the catch handler can use it.
        var logger = GetLoggingHelper(session, "DeleteObject");

        try
        {
            // Starts at 0 so the not-found message has a value even if no switch branch sets it.
            var objectId = (long)0;
            IObject workViewObject = null;

            // An unknown source is rejected up front. Any other source the switch does not handle
            // leaves workViewObject null and fails below with the not-found error.
            if (configuration.ObjectDeleteSource == ObjectIDSourceType.SourceTypeUnknown)
            {
                throw new TaskTypeConfigurationException("Object Delete Source Type not set");
            }

            switch (configuration.ObjectDeleteSource)
            {
                case ObjectIDSourceType.SourceWorkItemType:
                    // The work item is itself the object to delete, so its own ID is used.
                    objectId = itemIn.ID;
                    workViewObject = GetWorkviewObject(session, itemIn);
                    break;

                case ObjectIDSourceType.SourceObjectProperty:
                    {
                        var classId = configuration.ClassID;

                        if (StringUtils.IsNullOrEmpty(configuration.PropertyName))
                        {
                            throw new TaskTypeConfigurationException("Property Name source not specified");
                        }

                        var propertyName = configuration.PropertyName;
                        IPropertyBag propertyBag =
                            _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session,
                                configuration.PropertyBagType, itemIn, args);
                        // Reads the numeric object ID from the named property in the configured
                        // bag.
                        objectId = GetNumericPropertyValue(propertyBag, propertyName, 1);

                        // Find the workview object so an error message can be generated
                        // if the object doesn't exist
                        if (classId == 0)
                        {
                            // With class ID 0 the object is looked up by ID alone. Otherwise the
                            // class is first resolved from the session's data source and the
                            // lookup is scoped to it.
                            workViewObject = _objectProvider.GetObject(session, objectId);
                        }
                        else
                        {
                            var workViewClass = _classProvider.FromID(session.DataSourceName, classId);
                            workViewObject = _objectProvider.GetObject(session, workViewClass, objectId);
                        }

                        break;
                    }
            }

            // Both sources end here. A missing object becomes an exception; for example, a
            // property value of 42 that matches nothing yields "object #42 not found", which the
            // catch handles.
            if (workViewObject == null)
            {
                throw new TaskTypeConfigurationException(
                    $"Object not deleted - object #{objectId} not found.");
            }

            // Deletes by the loaded object's class and ID rather than the raw objectId, under the
            // current security context's session user.
            IDeleteObjectResult result = _objectService.DeleteObject(session,
                workViewObject.Class, workViewObject.ID,
                SecurityContext.SessionUser);

            // Only the Complete code counts as success. Any other code sets the status to false
            // but still returns no result instead of raising an error.
            args.LastExecutionStatus = result.Code == DeleteObjectReturnCode.Complete
                ? LastExecutionStatus.True
                : LastExecutionStatus.False;

            return ExecutionResult.None;
        }
        catch (Exception ex)
        {
            // Every exception, including the configuration exceptions thrown above, is passed with
            // queue, args and the logger to the base handler, and its result is returned.
            return HandleExecutionException("DeleteObject execution failed",
                queue, args, ex, logger);
        }
    }
}
