using System;

namespace Meldanix.Workflow
{
    /// <summary>
    /// The result of adding an item to a life cycle.
    /// </summary>
    ///<since>13.0.4</since>
    public class AddWorkItemResult
    {
        /// <summary>
        /// Holds Success for every instance, both the shared static results and the ones built
        /// around a suspended task; the failure types come only from the shared static fields.
        /// </summary>
        private readonly AddWorkItemResultType _resultType;
        private readonly Meldanix.Workflow.Tasks.ISuspendedTask? _suspendedTask;

        /// <summary>
        /// Used only by the shared static results, so they all carry a null suspended task,
        /// including Success.
        /// </summary>
        private AddWorkItemResult(AddWorkItemResultType resultType)
        {
            _resultType = resultType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AddWorkItemResult"/> class.
        /// </summary>
        /// <param name="suspendedTask">The suspended task surrounding the item that was added to a life cycle.</param>
        /// <exception cref="ArgumentNullException">If the suspended task is null.</exception>
        public AddWorkItemResult(Tasks.ISuspendedTask suspendedTask)
        {
            Shared.Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");

            // A result that carries a task is always a Success; no failure result ever has a task
            // attached.
            _resultType = AddWorkItemResultType.Success;
            _suspendedTask = suspendedTask;
        }

        /// <summary>
        /// Gets the type of the result.
        /// </summary>
        /// <value>
        /// The type of the result.
        /// </value>
        public AddWorkItemResultType ResultType { get { return _resultType; } }

        /// <summary>
        /// Gets the suspended task, possibly null.
        /// </summary>
        /// <value>
        /// The suspended task or null, depending on the 
        /// <see cref="ResultType"/> property.
        /// </value>
        public Tasks.ISuspendedTask? SuspendedTask { get { return _suspendedTask; } }

        /// <summary>
        /// Gets the success result.
        /// </summary>
        public static readonly AddWorkItemResult Success = new(AddWorkItemResultType.Success);

        /// <summary>
        /// Gets the failure result: Item is not active.
        /// </summary>
        public static readonly AddWorkItemResult Failure_ItemIsNotActive = new(AddWorkItemResultType.Failure_ItemIsNotActive);

        /// <summary>
        /// Gets the failure result: Item is already in a life cycle.
        /// </summary>
        public static readonly AddWorkItemResult Failure_ItemAlreadyInLifeCycle = new(AddWorkItemResultType.Failure_ItemAlreadyInLifeCycle);

        /// <summary>
        /// Gets the failure result: Item has children.
        /// </summary>
        public static readonly AddWorkItemResult Failure_ItemHasChildren = new(AddWorkItemResultType.Failure_ItemHasChildren);
    }
}
