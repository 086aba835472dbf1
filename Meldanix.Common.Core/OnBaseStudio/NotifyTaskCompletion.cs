/*
 * A fresh task is watched in the background; once it ends, PropertyChanged is raised for the
 * status properties and then for the group that fits the outcome: cancelled, faulted or
 * successful. Every other property reads the task each time it is asked, so nothing is cached. A
 * task that is already complete at construction raises no events, and bindings read its final
 * values straight away. The watcher reads the handler only after the await, so only handlers
 * subscribed by then are told. Because the await keeps the constructor's synchronization context,
 * the events are raised on that context.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Meldanix.Common.Core.OnBaseStudio
{
    /// <summary>
    /// Wraps a task for data binding: Result is the task's result once it has completed (the
    /// default value until then), and PropertyChanged tells the binding when the task ends.
    /// A value given directly makes a wrapper that is already complete.
    /// </summary>
    public sealed class NotifyTaskCompletion<TResult> : INotifyPropertyChanged
    {
        public NotifyTaskCompletion(Task<TResult> task)
        {
            // A null task throws here, so Task is never null afterward.
            Task = task ?? throw new ArgumentNullException(nameof(task));
            if (!task.IsCompleted)
            {
                // The returned task is discarded, and the constructor returns while the watch is
                // still pending.
                var _ = WatchTaskAsync(task);
            }
        }

        /// <summary>
        /// Task.FromResult gives a task that is already complete, so no watch starts and no events
        /// are raised.
        /// </summary>
        public NotifyTaskCompletion(TResult result)
            : this(System.Threading.Tasks.Task.FromResult(result))
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public Task<TResult> Task { get; private set; }

        public TResult Result
        {
            // Task.Result is read only on success, so it never blocks or throws; faulted or
            // cancelled tasks give default(TResult).
            get { return Task.Status == TaskStatus.RanToCompletion ? Task.Result : default(TResult); }
        }

        public TaskStatus Status
        {
            get { return Task.Status; }
        }

        public bool IsCompleted
        {
            get { return Task.IsCompleted; }
        }

        public bool IsNotCompleted
        {
            get { return !Task.IsCompleted; }
        }

        public bool IsSuccessfullyCompleted
        {
            get { return Task.Status == TaskStatus.RanToCompletion; }
        }

        public bool IsCanceled
        {
            get { return Task.IsCanceled; }
        }

        public bool IsFaulted
        {
            get { return Task.IsFaulted; }
        }

        public AggregateException Exception
        {
            get { return Task.Exception; }
        }

        public Exception InnerException
        {
            // Null unless the task faulted, because Task.Exception is null in every other state.
            get { return Exception == null ? null : Exception.InnerException; }
        }

        public string ErrorMessage
        {
            get { return InnerException == null ? null : InnerException.Message; }
        }

        private async Task WatchTaskAsync(Task task)
        {
            try
            {
                // Awaiting rethrows a fault's inner exception, or a cancellation exception for a
                // cancelled task; both are swallowed.
                await task;
            }
            catch
            {
                // The fault is shown through IsFaulted, Exception and ErrorMessage.
            }

            // Copying the handler first keeps an unsubscribe between the check and the calls from
            // leaving a null delegate.
            var propertyChanged = PropertyChanged;
            if (propertyChanged == null)
            {
                return;
            }

            propertyChanged(this, new PropertyChangedEventArgs(nameof(Status)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IsCompleted)));
            propertyChanged(this, new PropertyChangedEventArgs(nameof(IsNotCompleted)));
            // A finished task is in exactly one of the cancelled, faulted or successful states.
            if (task.IsCanceled)
            {
                propertyChanged(this, new PropertyChangedEventArgs(nameof(IsCanceled)));
            }
            else if (task.IsFaulted)
            {
                propertyChanged(this, new PropertyChangedEventArgs(nameof(IsFaulted)));
                propertyChanged(this, new PropertyChangedEventArgs(nameof(Exception)));
                propertyChanged(this, new PropertyChangedEventArgs(nameof(InnerException)));
                propertyChanged(this, new PropertyChangedEventArgs(nameof(ErrorMessage)));
            }
            else
            {
                // Result is announced only on success; otherwise it stays default, so there is no
                // change to report.
                propertyChanged(this, new PropertyChangedEventArgs(nameof(IsSuccessfullyCompleted)));
                propertyChanged(this, new PropertyChangedEventArgs(nameof(Result)));
            }
        }
    }
}
