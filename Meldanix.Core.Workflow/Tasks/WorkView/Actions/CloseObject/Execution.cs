/*
 * Runs the CloseObject workflow action. It works out which WorkView object to close and that
 * object's class, then returns a CloseWorkViewObjectSuspendedTask so the workflow waits until a
 * WorkView process closes the object. The object ID comes either from the work item itself or from
 * a named property in a chosen property bag. The class ID comes from configuration or, when that
 * is zero, from loading the object. When the task is later resumed, Resume only records success
 * and returns ExecutionResult.None, so all the real work is done in Execute.
 */
using Meldanix.Common;
using Meldanix.Core.OnDemandDiagnostics;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.Workflow;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.WorkView.Actions.CloseObject
{
    using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject;
    internal class Execution : WorkViewExecutionServiceBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IObjectProvider _objectProvider;

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IObjectProvider objectProvider,
            IAttributeProvider attributeProvider)
            : base(taskExecutionUtils, objectProvider, attributeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _objectProvider = objectProvider;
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

            // The cast and logging helper come before the try block, so a failure there reaches
            // the caller directly instead of HandleExecutionException.
            var session = (Session)sessionIn;

            var loggingHelper = GetLoggingHelper(session, "CloseObject");

            try
            {
                // Success is recorded before any checks run; errors thrown afterwards are left to
                // HandleExecutionException.
                args.LastExecutionStatus = LastExecutionStatus.Succeeded;

                long objectID = 0;
                long classID = 0;

                // Unspecified is rejected up front as a configuration error; any other value not
                // matched by the switch below leaves both IDs at zero.
                if (configuration.ObjectIDSource == ObjectIDSourceType.Unspecified)
                {
                    throw new TaskTypeConfigurationException("Object ID Source Type not set");
                }

                switch (configuration.ObjectIDSource)
                {
                    // The work item is itself the object, so its own ID and class are used and the
                    // configured ClassID is not consulted.
                    case ObjectIDSourceType.WorkObject:
                        objectID = itemIn.ID;
                        classID = itemIn.ClassID;
                        break;
                    case ObjectIDSourceType.Property:
                        {
                            classID = configuration.ClassID;
                            if (StringUtils.IsNullOrEmpty(configuration.PropertyName))
                            {
                                throw new TaskTypeConfigurationException("Property Name source not specified");
                            }
                            var propName = configuration.PropertyName;
                            // The property value must be readable as a long object ID; if the
                            // lookup fails, ThrowPropertyNotFoundError is called with the property
                            // name.
                            if (
                                !_taskExecutionUtils.PropertyBags.GetPropertyBag(
                                    args.Session,
                                    configuration.PropertyBagType,
                                    itemIn,
                                    args).TryGetValue(propName, out objectID))
                            {
                                ThrowPropertyNotFoundError(propName);
                            }

                            // A configured ClassID of zero is filled in by fetching the object
                            // with ObjTypeFile and taking its class; a configured class such as 12
                            // skips this lookup.
                            if (classID == 0)
                            {
                                classID =
                                    _objectProvider.GetObject(
                                        session,
                                        objectID,
                                        GetObjectFlags.ObjTypeFile).ClassID;
                            }
                        }

                        break;
                }

                return
                    new ExecutionResult( // Wait for the work object to be closed by a WorkView process
                        new CloseWorkViewObjectSuspendedTask(itemIn)
                        {
                            ObjectID = objectID,
                            ClassID = classID
                        });
            }
            catch (Exception ex)
            {
                return HandleExecutionException(
                    "CloseObject execution failed",
                    queue,
                    args,
                    ex,
                    loggingHelper);
            }
        }

        public override ExecutionResult Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            // Beyond the null checks, Resume does nothing with the resumed task: it sets the
            // status to succeeded and returns no further task.
            args.LastExecutionStatus = LastExecutionStatus.Succeeded;

            return ExecutionResult.None;
        }
    }
}
