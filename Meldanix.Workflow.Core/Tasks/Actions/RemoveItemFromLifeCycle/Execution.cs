/*
 * Removes work items from a lifecycle. Execute resolves one lifecycle, either by name or ID read
 * from a property bag or from the configured ID, and stops with a TaskTypeConfigurationException
 * if none is found. With no related-items configuration, it removes the current item and maps the
 * configured break type to an ExecutionResult. Otherwise it removes every related item without any
 * break and sets the final status from whether any related items were found. InternalExecute
 * performs the removal for one item and GetLifeCycle does the lookup.
 */
namespace Meldanix.Workflow.Core.Tasks.Actions.RemoveItemFromLifeCycle;


using Meldanix.Logging;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RemoveItemFromLifeCycle;
using Meldanix.Workflow.WorkItemQuery.Results;


internal class Execution
    : ExecutionBase<TaskConfiguration, IWorkItem>
{

    #region Constructors

    public Execution(
        ILifeCycleProvider lifeCycleProvider,
        ITaskExecutionUtils taskExecutionUtils,
        IPropertyBagService propertyBagService,
        ILegacyWorkflow legacyWorkflow)
    {
        Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
        Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));

        _lifeCycleProvider = lifeCycleProvider;
        _taskExecutionUtils = taskExecutionUtils;
        _propertyBagService = propertyBagService;
        _legacyWorkflow = legacyWorkflow;
    }

    #endregion

    #region Public Methods

    public override ExecutionResult Execute(
        ISession session,
        IWorkItem item,
        IQueue queue,
        TaskConfiguration configuration,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // The break type applies only to the single-item path; related items are always processed
        // with None.
        var breakType = BreakProcessingType.None;
        if (configuration.RelatedConfiguration is null)
        {
            breakType = configuration.BreakType;
        }
        var removeUserAssignments = configuration.RemoveUserAssignments;
        var removePersistProps = configuration.RemovePersistProps;

        // The lifecycle is resolved once for all items. If it cannot be resolved, the exception is
        // thrown before any status is set.
        var lifeCycle = GetLifeCycle(session, args, item, configuration);

        var result = ExecutionResult.None;
        args.LastExecutionStatus = LastExecutionStatus.Failure;

        if (configuration.RelatedConfiguration is null)
        {
            result = InternalExecute(
                session,
                item,
                lifeCycle,
                breakType,
                removeUserAssignments,
                removePersistProps,
                args);
        }
        else
        {
            // The results include items with read-only keywords and are disposed when the else
            // block ends.
            using var relatedItemResults = _taskExecutionUtils.WorkItems.GetRelatedItems(
                session,
                item,
                includeItemsWithReadOnlyKeywords: true,
                args,
                configuration.RelatedConfiguration);
            // Each call overwrites LastExecutionStatus, and its returned result is discarded, so
            // the loop never breaks early.
            foreach (var relatedItem in relatedItemResults)
            {
                InternalExecute(
                    session,
                    relatedItem,
                    lifeCycle,
                    breakType,
                    removeUserAssignments,
                    removePersistProps,
                    args);
            }

            // This replaces the per-item statuses. For example, three related items where the last
            // removal fails still give Success, while zero related items give Failure. The result
            // stays None on this path.
            args.LastExecutionStatus = relatedItemResults.HasWorkItems ? LastExecutionStatus.Success : LastExecutionStatus.Failure;
        }

        return result;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Removes one item, sets the status from the boolean the lifecycle returns, and maps
    /// BreakProcessing to BreakAll and SkipSubsequentTasks to BreakCurrentDocument. Any other break
    /// type gives None.
    /// </summary>
    private ExecutionResult InternalExecute(
        ISession session,
        IWorkItem item,
        ILifeCycle lifeCycle,
        BreakProcessingType breakProcessing,
        bool removeUserAssignments,
        bool removePersistProps,
        ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.VerifyArgumentNotNull(lifeCycle, nameof(lifeCycle));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        var result = ExecutionResult.None;
        var success = lifeCycle.RemoveItemFromLifeCycle(session, item, removeUserAssignments, removePersistProps);

        args.LastExecutionStatus = success ? LastExecutionStatus.Success : LastExecutionStatus.Failure;

        if (breakProcessing == BreakProcessingType.BreakProcessing)
        {
            result = ExecutionResult.BreakAll;
        }
        else if (breakProcessing == BreakProcessingType.SkipSubsequentTasks)
        {
            result = ExecutionResult.BreakCurrentDocument;
        }

        return result;
    }

    /// <summary>
    /// When a property name is configured, the lifecycle comes from that property's value;
    /// otherwise it comes from the configured LifeCycleID. The result is always fetched again from
    /// the provider by ID, and an exception is thrown if nothing is found.
    /// </summary>
    private ILifeCycle GetLifeCycle(
        ISession session,
        ITaskExecutionArgs args,
        IWorkItem content,
        TaskConfiguration configuration)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        Guard.VerifyArgumentNotNull(content, nameof(content));
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

        // Stays 0 when the property is missing or its value matches no lifecycle; those errors are
        // only logged, and the final lookup then uses ID 0.
        var lifeCycleID = 0L;

        var namePropertyName = configuration.LifeCyclePropertyName;

        // A null, empty or whitespace property name falls back to the configured LifeCycleID.
        if (!string.IsNullOrWhiteSpace(namePropertyName))
        {
            var propertyBagType = configuration.PropertyBagType;

            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                session,
                propertyBagType,
                content,
                args);

            if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, namePropertyName, out string nameValue))
            {
                var lifeCycles = _lifeCycleProvider.GetLifeCycles(session.DataSourceName);
                // The value is matched by name first. If no name matches, it is parsed as an ID:
                // for example "42" matches no name, parses to 42, and Find(42) is tried.
                var lifeCycle = lifeCycles.Find(nameValue);
                if (lifeCycle is null)
                {
                    var id = 0L;
                    if (long.TryParse(nameValue, out id))
                    {
                        lifeCycle = lifeCycles.Find(id);
                    }
                }

                if (lifeCycle != null)
                {
                    lifeCycleID = lifeCycle.ID;
                }
                else
                {
                    // The same message goes to both the error viewer and the workflow trace at
                    // OperationalError.
                    string message = string.Format("Property Name '{0}' Value '{1}' is not a valid Lifecycle Name/Id",
                        namePropertyName, nameValue);

                    ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);

                    args.WorkflowTrace.Write(
                        WorkflowTraceLevel.OperationalError,
                        message);
                }
            }
            else
            {
                // Reached when the property cannot be read from the bag; as with an unmatched
                // value, the ID stays 0.
                string message = string.Format("Lifecycle Name/Id Property Name '{0}' not found.",
                        namePropertyName);

                ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
                
                args.WorkflowTrace.Write(
                    WorkflowTraceLevel.OperationalError,
                    message);
            }
        }
        else
        {
            lifeCycleID = configuration.LifeCycleID;
        }

        // Also runs when the lifecycle was found through the bag, so the returned instance always
        // comes from GetLifeCycle on the provider.
        var configuredLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
        if (configuredLifeCycle != null)
        {
            return configuredLifeCycle;
        }

        // The message includes the ID that failed to resolve, which may be the fallback 0.
        throw new TaskTypeConfigurationException(
            $"Invalid Lifecycle configured (Id {lifeCycleID})");
    }

    #endregion

    #region Private Properties

    /// <summary>
    /// Provides the lifecycle list used for name or ID matching and the final lookup by ID.
    /// </summary>
    private readonly ILifeCycleProvider _lifeCycleProvider;
    private readonly ITaskExecutionUtils _taskExecutionUtils;
    /// <summary>
    /// Reads the named property from the property bag and writes its problems to the workflow
    /// trace.
    /// </summary>
    private readonly IPropertyBagService _propertyBagService;
    private readonly ILegacyWorkflow _legacyWorkflow;

    #endregion
}
