/*
 * Provides the state objects that executors keep between calls. The non-generic BaseState only
 * records whether Dispose has run and suppresses finalization. BaseState<T> adds the current step
 * of type T, such as ActionState.StateType, and an ExecutionResult that starts as None unless the
 * constructor supplies one. Both properties are plain read-write values with no checks, so callers
 * change the step by assigning State directly.
 */
namespace Meldanix.Workflow.Core.TaskExecution
{
    using System;

    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks;

    /// <summary>
    /// This represents the simple state of a task.
    /// </summary>
    internal class BaseState : IDisposable
    {
        private bool _isDisposed;

        public BaseState() {}

        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    internal class BaseState<T> : BaseState
    {
        #region Private Variables
        private T _state;
        private ExecutionResult _taskResult = ExecutionResult.None;
        #endregion
        
        #region Constructors
        public BaseState(T initialState)
        {
            Guard.DoNotVerify(initialState);
            _state = initialState;
            _taskResult = ExecutionResult.None;
        }

        /// <summary>
        /// Lets a state start with a result already recorded; ActionState passes its taskResult
        /// through here.
        /// </summary>
        public BaseState(T initialState, ExecutionResult initialTaskResult)
        {
            Guard.DoNotVerify(initialState);
            Guard.DoNotVerify(initialTaskResult);

            _state = initialState;
            _taskResult = initialTaskResult;
        }
        #endregion	// Constructors
        
        #region Public Properties
        public T State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        public ExecutionResult ExecutionResult
        {
            get
            {
                return _taskResult;
            }
            set
            {
                _taskResult = value;
            }
        }
        #endregion	// Public Properties
    }
}
