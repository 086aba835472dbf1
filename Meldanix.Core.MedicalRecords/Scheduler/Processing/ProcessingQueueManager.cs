/*
 * Runs processing tasks on background workers fed from a priority queue. The first add lazily
 * creates the shared list, wait handle and cancellation source, and starts the workers through the
 * runner. Each worker opens a trusted session, blocks on the wait handle, takes items from the
 * lowest-keyed priority list under one lock and runs them. Every dequeued item's finish callback
 * runs afterward, whether its task threw or not. Disposing cancels the workers, drops queued items
 * and sets the handle so blocked workers wake and exit.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Scheduler.Processing
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using Meldanix.Common;
    using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment;
    using Meldanix.Core.MedicalRecords.Scheduler.Processing.Interfaces;
    using Meldanix.Logging;
    using Meldanix.Services.Common;
    #endregion

    internal sealed class ProcessingQueueManager : IDisposable
    {
        public delegate void ItemFinishedProcessingCallbackDelegate<T>(T item)
            where T : IProcessingTask;

        /// <summary>
        /// Pairs a task with its typed callback, so the queue can hold tasks of any type while the
        /// callback still receives the T it was given.
        /// </summary>
        private class QueueItem<T> : IProcessingQueueItem
            where T : IProcessingTask
        {
            public QueueItem(T task, ItemFinishedProcessingCallbackDelegate<T> callback)
            {
                this.ProcessingTask = task;
                this.OnFinishedProcessingCallback = callback;
            }

            public IProcessingTask ProcessingTask
            {
                get;
            }

            private ItemFinishedProcessingCallbackDelegate<T> OnFinishedProcessingCallback
            {
                get;
            }

            public void FinishProcessing()
            {
                if (this.OnFinishedProcessingCallback != null)
                {
                    // Exceptions from the callback are swallowed so that a failing callback cannot
                    // end the worker loop that invoked it; the cast cannot fail because the
                    // constructor stored a T.
                    try
                    {
                        this.OnFinishedProcessingCallback((T)this.ProcessingTask);
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Its value serves only as the lock. The first read of Value runs
        /// lazyInitializeQueueManager, so the list, wait handle and cancel source exist only after
        /// some caller has touched it.
        /// </summary>
        private readonly Lazy<Object> _queueLocker;

        /// <summary>
        /// SortedList keeps keys ascending, so First() in getNextItem picks the lowest priority
        /// key. A key is removed as soon as its list empties.
        /// </summary>
        private SortedList<PriorityLevel, ICollection<IProcessingQueueItem>> _itemList;

        /// <summary>
        /// Set while items may be waiting or while disposing. Only getNextItem resets it, and only
        /// when it finds the list empty.
        /// </summary>
        private ManualResetEvent _waitHandle;

        private readonly IProcessQueueRunner _queueRunner;

        private readonly IAttachmentSession _attachmentSession;

        private CancellationTokenSource _cancelToken;

        private Boolean _isDisposed;

        private Boolean _isDisposing;

        /// <summary>
        /// Workers increment it concurrently, so it is touched only through Interlocked.
        /// </summary>
        private Int64 _itemsProcessed;

        /// <summary>
        /// Construction starts no workers; they start on the first add.
        /// </summary>
        public ProcessingQueueManager(IProcessQueueRunner runner, IAttachmentSession attachmentSession)
        {
            Guard.VerifyArgumentNotNull(runner, "runner");
            Guard.VerifyArgumentNotNull(attachmentSession, "attachmentSession");

            this._queueRunner = runner;
            this._attachmentSession = attachmentSession;
            this._queueLocker = new Lazy<Object>(() => this.lazyInitializeQueueManager());
        }

        public void Dispose()
        {
            try
            {
                // Only want to run once
                if (this._isDisposed || this._isDisposing)
                {
                    return;
                }

                // Indicate disposing to clean out all remaining tasks
                this._isDisposing = true;
                // If nothing was ever added, the handle, token and list were never created, so
                // there is nothing to release.
                if (this._queueLocker.IsValueCreated)                
                {                    
                    // Cancelling before setting the handle means woken workers see the request at
                    // the top of their loop and exit.
                    this._cancelToken.Cancel();
                    lock (this._queueLocker.Value)
                    {
                        // Items still queued are discarded here, and their finish callbacks never
                        // run.
                        this._itemList.Clear();
                        // The handle stays set, and getNextItem skips Reset while disposing, so
                        // every blocked worker falls through WaitOne and gets null.
                        this._waitHandle.Set();
                    }

                    this._waitHandle.Dispose();
                    this._cancelToken.Dispose();
                }

                this._isDisposed = true;
            }
            catch { }
        }

        /// <summary>
        /// Adds queue items with the Normal PriorityLevel.
        /// </summary>
        public void AddItems<T>(IEnumerable<T> tasks, ItemFinishedProcessingCallbackDelegate<T> callback = null)
            where T : IProcessingTask
        {
            this.AddItems<T>(tasks, PriorityLevel.Normal, callback);
        }

        /// <summary>
        /// Adds a queue items with the provided PriorityLevel.
        /// </summary>
        public void AddItems<T>(IEnumerable<T> tasks, PriorityLevel priority, ItemFinishedProcessingCallbackDelegate<T> callback = null)
            where T : IProcessingTask
        {
            Guard.VerifyArgumentNotNull(tasks, "tasks");

            this.addItems(tasks, priority, callback);
        }

        public Int64 TotalItemsProcessed
        {
            get
            {
                // Interlocked.Read gives an atomic 64-bit read even on 32-bit platforms.
                return Interlocked.Read(ref this._itemsProcessed);
            }
        }

        /// <summary>
        /// Lazy initialization of the queue manager which includes tasks like instantiating the lock object,
        /// setting polling loops, and enumerations.
        /// </summary>
        private Object lazyInitializeQueueManager()
        {
            this._itemList = new SortedList<PriorityLevel, ICollection<IProcessingQueueItem>>();

            this._waitHandle = new ManualResetEvent(false);
            this._cancelToken = new CancellationTokenSource();

            // Lazy's default thread-safe mode runs this factory once, so workers are started once.
            // The returned object becomes the lock.
            this._queueRunner.RunManyAsync(() => this.runQueueItemProcessing());
            return new Object();
        }

        private void addItems<T>(IEnumerable<T> tasks, PriorityLevel priority, ItemFinishedProcessingCallbackDelegate<T> callback)
            where T : IProcessingTask
        {
            lock (this._queueLocker.Value)
            {
                if (!_itemList.ContainsKey(priority))
                {
                    _itemList.Add(priority, new List<IProcessingQueueItem>());
                }

                _itemList[priority].AddRange(tasks.Convert(doc => new QueueItem<T>(doc, callback)));
                // The handle is set after the append and under the same lock, so a waiting worker
                // finds the new items as soon as it takes the lock.
                this._waitHandle.Set();
            }
        }

        private IProcessingQueueItem getNextItem()
        {
            // Block until there is something to do or 
            //  until the queue manager is disposed
            _waitHandle.WaitOne();

            lock (this._queueLocker.Value)
            {
                // Take the first item from the first priority list
                if (_itemList.Any())
                {
                    var priorityItem = _itemList.First();
                    // If the first list yields nothing, nextItem comes back null and the worker
                    // just loops again.
                    if (priorityItem.Value.TryGetFirstItem(out IProcessingQueueItem nextItem))
                    {
                        priorityItem.Value.Remove(nextItem);
                        if (!priorityItem.Value.Any())
                        {
                            _itemList.Remove(priorityItem.Key);
                        }
                    }
                    return nextItem;
                }

                // Reset happens only inside the lock and only when the list is empty. Because
                // addItems sets the handle under the same lock, a concurrent add cannot have its
                // signal lost.
                if (!this._isDisposing)
                {
                    // Wait for the next item to get added into the queue
                    this._waitHandle.Reset();
                }
            }

            return null;
        }

        private void runQueueItemProcessing()
        {
            try
            {                
                // Each worker uses one trusted session for every task it runs and disposes it when
                // its loop ends.
                using (Session trustedSession = this._attachmentSession.GetNewTrustedSession())
                {
                    // Cancellation is checked only between items, so a task already running
                    // finishes first.
                    while (!this._cancelToken.IsCancellationRequested)
                    {
                        IProcessingQueueItem nextItem = this.getNextItem();
            
                        if (nextItem != null)
                        {
                            try
                            {                        
                                nextItem.ProcessingTask.Process(trustedSession);

                                // An item counts as processed only when the task completes; a
                                // failed task is logged and never counted.
                                Interlocked.Increment(ref this._itemsProcessed);
                            }
                            catch (Exception ex)
                            {
                                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
                            }
                            finally
                            {
                                // The finish callback runs for a failed task too, so its owner
                                // stops waiting for it.
                                nextItem.FinishProcessing();
                            }
                        }                
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside per-item handling, such as opening the session; the
                // worker then stops.
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
    }
}
