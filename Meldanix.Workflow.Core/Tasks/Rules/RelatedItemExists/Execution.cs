using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Unity;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Rules.RelatedItemExists;

/// <summary>
/// Represents the task execution class for the Related Item Exists task.
/// </summary>
internal class Execution : ExecutionBase<Workflow.Tasks.Rules.RelatedItemExists.TaskConfiguration, IWorkItem>
{
    #region Private Fields

    private readonly ITaskExecutionUtils _taskExecutionUtils;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Execution"/> class.
    /// </summary>
    /// <param name="taskExecutionUtils">The <see cref="ITaskExecutionUtils"/> to use for the task execution.</param>
    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

        _taskExecutionUtils = taskExecutionUtils;
    }

    #endregion

    #region Base Class Overrides

    /// <summary>
    /// Executes the task, starting with the configuration data and work item, document, etc.
    /// </summary>
    /// <param name="session">Current session</param>
    /// <param name="item">Current work item</param>
    /// <param name="queue">Current queue</param>
    /// <param name="configuration">Task configuration</param>
    /// <param name="args">Task execution arguments</param>
    /// <returns>Result of the task execution</returns>
    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
        Workflow.Tasks.Rules.RelatedItemExists.TaskConfiguration configuration, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        long relationCount;

        // The number to compare against comes either from a property bag value or from the
        // configured constant.
        if (configuration.UseCountFromProperty)
        {
            if (string.IsNullOrWhiteSpace(configuration.PropertyName))
            {
                throw new TaskTypeConfigurationException("Property name was not configured for rule");
            }

            var propertyContainer = configuration.PropertyBagType;
            // The boolean result of TryGetValue is not checked. The comparison uses whatever value
            // TryGetValue leaves in relationCount.
            _taskExecutionUtils.PropertyBags.GetPropertyBag(session, propertyContainer, item, args).TryGetValue(configuration.PropertyName, out relationCount);
        }
        else
        {
            relationCount = configuration.ConstantValueToCompare;
        }

        // Default to break
        var returnValue = ExecutionResult.None;

        // Get related items
        // This will create an empty result if a work item has no related items.
        IRelatedWorkItemResults? relatedItems = null;
        try
        {
            relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args,
                    configuration.RelatedConfiguration);

            // Determine if the documents exist
            if (!relatedItems.HasWorkItems)
            {
                // With no related items the count delegate returns 0 without touching the results.
                returnValue = DetermineRuleEvaluateResult(session, false, () => 0, configuration.Operator, relationCount, args);

                // If the task is configured to load all the related items (including "empty" results)
                // for later use in actions that follow, send an empty result set down 
                if (returnValue == ExecutionResult.True && configuration.UseRelatedForTasks)
                {
                    // A matching empty result is still passed on as a list, so later actions that
                    // use related items get an empty set rather than nothing.
                    relatedItems.Dispose();
                    returnValue = new ExecutionResult(new EmptyRelatedWorkItemResults());
                }
            }
            else
            {
                // The count delegate is only called when relationCount is non-zero. Only then are
                // the results enumerated.
                returnValue = DetermineRuleEvaluateResult(session, true, () => relatedItems.LongCount(), configuration.Operator, relationCount, args);

                // Return the related item list if the task is configured to do so
                if (returnValue.Type == ExecutionResultType.True &&
                    configuration.UseRelatedForTasks)
                {
                    // Reset the results if they were enumerated to count them
                    if (relationCount != 0)
                    {
                        // When relationCount is zero the results were never enumerated and can be
                        // reused as they are. Otherwise they are disposed and fetched again.
                        relatedItems.Dispose();
                        relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args,
                            configuration.RelatedConfiguration);
                    }

                    if (configuration.AllowUserChooseItemsForTaskExec &&
                        args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayWorkItemListSuspendedTask))
                    {
                        // Create a suspended task that will display these items and allow the user to then
                        // choose some subset of these items upon which to operate
                        var suspendedTask = new DisplayWorkItemListSuspendedTask(item);

                        // We set the ids before we retrieve the work items, because we want to retain the information about what ids were persisted
                        var relatedIds = new HashSet<WorkItemID>();
                        // The IDs are captured here so Resume can reject any selection outside the
                        // original related set.
                        foreach (var relatedItem in relatedItems)
                        {
                            relatedIds.Add(new WorkItemID(relatedItem));
                        }
                        suspendedTask.RelatedItemIDs = relatedIds;

                        // Re-retrieve the items since they were enumerated above
                        relatedItems.Dispose();
                        // Collecting the IDs used up the results, so a fresh set is fetched for
                        // the client to display.
                        relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration);

                        suspendedTask.RelatedItems = relatedItems;

                        returnValue = new ExecutionResult(suspendedTask);
                    }
                    else
                    {
                        returnValue = new ExecutionResult(relatedItems);
                    }
                }
            }
        }
        finally
        {
            // Dispose of the related items unless they are passed on with the result
            if ((relatedItems != null) &&
                (returnValue.Type != ExecutionResultType.ReturnList) &&
                (returnValue.Type != ExecutionResultType.SuspendProcessing))
            {
                // Results handed on in a ReturnList or SuspendProcessing result now belong to the
                // receiver and must stay open. Results in any other outcome, or after an
                // exception, are disposed here.
                relatedItems.Dispose();
            }
        }

        return returnValue;
    }

    /// <summary>
    /// Resumes the execution of a task that was previously suspended. Additional processing and suspension is allowed.
    /// </summary>
    /// <param name="session">The current session</param>
    /// <param name="item">The current item</param>
    /// <param name="queue">The current queue</param>
    /// <param name="configuration">The task configuration</param>
    /// <param name="args">The task execution arguments</param>
    /// <param name="resumedTask">The suspended task that was resumed</param>
    /// <returns>The result of the task execution</returns>
    public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue,
        Workflow.Tasks.Rules.RelatedItemExists.TaskConfiguration configuration, ITaskExecutionArgs args,
        ISuspendedTask resumedTask)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue);
        Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
        Guard.VerifyArgumentNotNull(args, nameof(args));
        Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

        var returnValue = ExecutionResult.None;

        var resumedSuspTask = resumedTask as DisplayWorkItemListSuspendedTask;
        if (resumedSuspTask != null)
        {
            IEnumerable<IWorkItem> selectedItems = null;
            if (resumedSuspTask.SelectedItems != null)
            {
                // Only selected items whose ID was among the related IDs stored at suspension are
                // kept.
                selectedItems = resumedSuspTask.SelectedItems.Where(o => resumedSuspTask.RelatedItemIDs.Contains(new WorkItemID(
                    o.WorkItemType,
                    o.ID,
                    o.ClassID)));
            }

            // Selecting nothing, or only items outside the related set, makes the rule False.
            if ((selectedItems == null) || (EnumerableUtils.HasItems(selectedItems) == false))
            {
                returnValue = ExecutionResult.False;
            }
            else
            {
                returnValue = new ExecutionResult(selectedItems);
            }
        }

        return returnValue;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Determines the final rule evaluation state.
    /// </summary>
    /// <param name="session">The session to use.</param>
    /// <param name="hasRelatedItems">True if related items were found.</param>
    /// <param name="relatedCountFunc">Function to return the count of related item objects.</param>
    /// <param name="operType">The <see cref="OperatorType"/> enumeration to use to
    /// evaluate against the number of related items found.</param>
    /// <param name="compareToCount">The number to use for determining the rule final
    /// evaluation result boolean (part of the comparion along with "operType").</param>
    /// <param name="args">The execution arguments.</param>
    /// <returns>The <see cref="ExecutionResult"/> to indicate the task result.</returns>
    private ExecutionResult DetermineRuleEvaluateResult(ISession session, bool hasRelatedItems, Func<long> relatedCountFunc,
        OperatorType operType, long compareToCount, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(args, nameof(args));
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(relatedCountFunc, nameof(relatedCountFunc));
        Guard.DoNotVerify(compareToCount);

        // Simplification for handling where count comparison value is zero.  Then we take shortcut
        // for determining rule comparison type (i.e., whether we have a match).
        var lMatch = false;
        // A count can never be negative, so comparing against zero needs only whether items exist.
        // GreaterThanOrEqual is therefore always true, LessThan always false, and the results are
        // never counted.
        if (compareToCount == 0)
        {
            switch (operType)
            {
                case OperatorType.Equal:
                    {
                        // Match only if there are no related items
                        lMatch = (hasRelatedItems == false);
                        break;
                    }
                case OperatorType.NotEqual:
                    {
                        lMatch = hasRelatedItems;
                        break;
                    }
                case OperatorType.GreaterThan:
                    {
                        lMatch = hasRelatedItems;
                        break;
                    }
                case OperatorType.GreaterThanOrEqual:
                    {
                        lMatch = true;
                        break;
                    }
                case OperatorType.LessThan:
                    {
                        lMatch = false;
                        break;
                    }
                case OperatorType.LessThanOrEqual:
                    {
                        lMatch = (hasRelatedItems == false);
                        break;
                    }
            }
        }
        else
        {
            // Example: 3 related items compared with 2 give True for GreaterThan and NotEqual, and
            // False for Equal and LessThan.
            var relatedItemsCount = relatedCountFunc();

            args.WorkflowTrace.Write($"Related item count: {relatedItemsCount}");

            switch (operType)
            {
                case OperatorType.Equal:
                    {
                        lMatch = (relatedItemsCount == compareToCount);
                        break;
                    }
                case OperatorType.NotEqual:
                    {
                        lMatch = (relatedItemsCount != compareToCount);
                        break;
                    }
                case OperatorType.GreaterThan:
                    {
                        lMatch = (relatedItemsCount > compareToCount);
                        break;
                    }
                case OperatorType.GreaterThanOrEqual:
                    {
                        lMatch = (relatedItemsCount >= compareToCount);
                        break;
                    }
                case OperatorType.LessThan:
                    {
                        lMatch = (relatedItemsCount < compareToCount);
                        break;
                    }
                case OperatorType.LessThanOrEqual:
                    {
                        lMatch = (relatedItemsCount <= compareToCount);
                        break;
                    }
            }
        }

        // An operator not handled above leaves lMatch false, so the rule returns False.
        return lMatch ? ExecutionResult.True : ExecutionResult.False;
    }

    // A class returned when the task is configured to allow other tasks to gather related items, even if there are none.
    private class EmptyRelatedWorkItemResults : IRelatedWorkItemResults, IEnumerator<IWorkItem>, IWorkItemDisplay
    {
        #region IRelatedWorkItemResults

        public bool HasWorkItems
        {
            get { return false; }
        }

        #endregion

        #region IEnumerable<IWorkItem>

        public IEnumerator<IWorkItem> GetEnumerator()
        {
            return this;
        }

        #endregion

        #region IEnumerable

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }

        #endregion

        #region IEnumerator<IWorkItem>

        public IWorkItem Current
        {
            get { return null; }
        }

        #endregion

        #region IEnumerator

        object System.Collections.IEnumerator.Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        #endregion

        #region IWorkItemDisplay

        public ICoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem> DisplayItems
        {
            // A new empty list is returned on every call.
            get { return new CoreObjectList<Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem>(); }
        }

        public void SaveDisplayColumns(ISession session, long seqNumber, long width, long groupSequenceNumber)
        {
            // Display settings do nothing for an empty result. Only the session argument is
            // checked.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(seqNumber);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNumber);
        }

        public void SortResults(Meldanix.Workflow.CoreAbstractions.Meldanix.Core.ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.VerifyArgumentNotNull(item, nameof(item));
        }

        #endregion
    }

    #endregion
}
