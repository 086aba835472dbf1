// Stand-in for ParallelExtensionsExtras' System.Threading.Tasks.Schedulers.QueuedTaskScheduler:
// runs the tasks of its queues on a fixed number of its own threads, taking the queues in turn.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace System.Threading.Tasks.Schedulers
{
    public sealed class QueuedTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly List<QueuedTaskSchedulerQueue> _queues = new List<QueuedTaskSchedulerQueue>();
        private readonly SemaphoreSlim _work = new SemaphoreSlim(0);
        private readonly CancellationTokenSource _disposeCancellation = new CancellationTokenSource();
        private readonly ConcurrentQueue<Task> _ownQueue = new ConcurrentQueue<Task>();
        private readonly int _concurrencyLevel;
        private int _next;

        [ThreadStatic]
        private static bool _onWorker;

        /// <summary>
        /// This stub's default constructor starts its own threads, one per processor. The
        /// ParallelExtensionsExtras default constructor starts none and runs its queues' tasks on
        /// TaskScheduler.Default.
        /// </summary>
        public QueuedTaskScheduler() : this(Environment.ProcessorCount) { }

        /// <summary>Starts threadCount worker threads (the processor count when 0 or less).</summary>
        public QueuedTaskScheduler(int threadCount)
        {
            // Here a negative threadCount falls back to the processor count. The library's
            // constructor throws ArgumentOutOfRangeException for it, and uses the processor count
            // only for 0.
            _concurrencyLevel = threadCount > 0 ? threadCount : Environment.ProcessorCount;
            for (int i = 0; i < _concurrencyLevel; i++)
            {
                new Thread(work) { IsBackground = true, Name = "QueuedTaskScheduler Thread " + i }.Start();
            }
        }

        public override int MaximumConcurrencyLevel => _concurrencyLevel;

        /// <summary>Creates a new queue whose tasks take their turn with the other queues'.</summary>
        public TaskScheduler ActivateNewQueue()
        {
            var queue = new QueuedTaskSchedulerQueue(this);
            lock (_queues)
            {
                _queues.Add(queue);
            }
            return queue;
        }

        public void Dispose()
        {
            _disposeCancellation.Cancel();
        }

        protected override void QueueTask(Task task)
        {
            // This stub has no disposed check, here or in a queue's QueueTask, so after Dispose it
            // accepts a task that no worker runs. The library throws ObjectDisposedException
            // instead.
            _ownQueue.Enqueue(task);
            _work.Release();
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (_queues)
            {
                return _ownQueue.Concat(_queues.SelectMany(q => q.Tasks)).ToList();
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return _onWorker && !taskWasPreviouslyQueued && TryExecuteTask(task);
        }

        private void work()
        {
            _onWorker = true;
            try
            {
                while (true)
                {
                    _work.Wait(_disposeCancellation.Token);
                    Task task;
                    QueuedTaskSchedulerQueue owner;
                    if (!tryTake(out task, out owner))
                    {
                        continue;
                    }
                    if (owner == null)
                    {
                        TryExecuteTask(task);
                    }
                    else
                    {
                        owner.Execute(task);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        private bool tryTake(out Task task, out QueuedTaskSchedulerQueue owner)
        {
            owner = null;
            if (_ownQueue.TryDequeue(out task))
            {
                return true;
            }
            lock (_queues)
            {
                for (int i = 0; i < _queues.Count; i++)
                {
                    var queue = _queues[(_next + i) % _queues.Count];
                    if (queue.TryDequeue(out task))
                    {
                        _next = (_next + i + 1) % _queues.Count;
                        owner = queue;
                        return true;
                    }
                }
            }
            return false;
        }

        private sealed class QueuedTaskSchedulerQueue : TaskScheduler
        {
            private readonly QueuedTaskScheduler _pool;
            private readonly ConcurrentQueue<Task> _tasks = new ConcurrentQueue<Task>();

            internal QueuedTaskSchedulerQueue(QueuedTaskScheduler pool)
            {
                _pool = pool;
            }

            internal IEnumerable<Task> Tasks => _tasks.ToArray();

            public override int MaximumConcurrencyLevel => _pool.MaximumConcurrencyLevel;

            internal bool TryDequeue(out Task task) => _tasks.TryDequeue(out task);

            internal void Execute(Task task) => TryExecuteTask(task);

            protected override void QueueTask(Task task)
            {
                _tasks.Enqueue(task);
                _pool._work.Release();
            }

            protected override IEnumerable<Task> GetScheduledTasks() => _tasks.ToArray();

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return _onWorker && !taskWasPreviouslyQueued && TryExecuteTask(task);
            }
        }
    }
}
