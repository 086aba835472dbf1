using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Scanning
{
    /// <summary>
    /// A variant of <see cref="TaskCompletionSource{TResult}"/> that has no meaningful return value.
    /// Useful for eliding the need to create "dummy" returned values.
    /// </summary>
    /// <remarks>
    /// See also: https://github.com/dotnet/corefx/issues/4432.
    /// </remarks>
    public sealed class TaskCompletionSource
    {
        /// <summary>
        /// Completion uses a throwaway bool result; only completion, cancellation and faults
        /// matter.
        /// </summary>
        private readonly TaskCompletionSource<bool> _innerTCS = new TaskCompletionSource<bool>();

        /// <inheritdoc cref="TaskCompletionSource{TResult}.TaskCompletionSource"/>
        public TaskCompletionSource()
        {
            _innerTCS = new TaskCompletionSource<bool>();
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.TaskCompletionSource(TaskCreationOptions)"/>
        public TaskCompletionSource(TaskCreationOptions creationOptions)
        {
            _innerTCS = new TaskCompletionSource<bool>(creationOptions);
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.TaskCompletionSource(object)"/>
        public TaskCompletionSource(object state)
        {
            _innerTCS = new TaskCompletionSource<bool>(state);
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.TaskCompletionSource(object, TaskCreationOptions)"/>
        public TaskCompletionSource(object state, TaskCreationOptions creationOptions)
        {
            _innerTCS = new TaskCompletionSource<bool>(state, creationOptions);
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.Task"/>
        public Task Task => _innerTCS.Task;

        /// <inheritdoc cref="TaskCompletionSource{TResult}.SetCanceled"/>
        public void SetCanceled()
        {
            _innerTCS.SetCanceled();
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.SetException(Exception)"/>
        public void SetException(Exception exception)
        {
            _innerTCS.SetException(exception);
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.SetException(IEnumerable{Exception})"/>
        public void SetException(IEnumerable<Exception> exceptions)
        {
            _innerTCS.SetException(exceptions);
        }

        /// <summary>
        /// Completes the underlying Task and doesn't do anything else.
        /// </summary>
        public void SetCompleted()
        {
            // This throws if the task is already complete; TrySetCompleted does not.
            _innerTCS.SetResult(true);
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.TrySetCanceled()"/>
        public bool TrySetCanceled()
        {
            return _innerTCS.TrySetCanceled();
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.TrySetException(Exception)"/>
        public bool TrySetException(Exception exception)
        {
            return _innerTCS.TrySetException(exception);
        }

        /// <inheritdoc cref="TaskCompletionSource{TResult}.TrySetException(IEnumerable{Exception})"/>
        public bool TrySetException(IEnumerable<Exception> exceptions)
        {
            return _innerTCS.TrySetException(exceptions);
        }

        /// <summary>
        /// Completes the underlying Task and doesn't do anything else.
        /// </summary>
        public bool TrySetCompleted()
        {
            return _innerTCS.TrySetResult(true);
        }
    }
}
