using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using Meldanix.Common.Core.Services;
using Meldanix.Logging;

namespace Meldanix.Services
{
	/// <summary>
	/// Pooled slot, including last access time.
	/// </summary>
	/// <typeparam name="T">Type of the pooled object</typeparam>
	class PoolSlot<T>
	{
		/// <summary>
		/// A slot keeps the time of its last access so idle objects can be found and destroyed.
		/// </summary>
		private T _pooledObject;

		private DateTime _lastAccessed;
		
		public PoolSlot(T pooledObject)
		{
			_pooledObject = pooledObject;
			_lastAccessed = DateTime.Now;
		}

		/// <summary>
		/// Each access refreshes the idle time, including the access made just before destroying.
		/// </summary>
		public T AccessObject()
		{
			_lastAccessed = DateTime.Now;

			return _pooledObject;
		}

		public DateTime LastAccessed
		{
			get { return _lastAccessed; }
		}
	}

    /// <summary>
    /// Object pooling class.
	/// This class uses the handler defined to create and destroy objects on the backend and 
	/// the user only needs to call acquire to get an object and release once done.
    /// </summary>
    /// <typeparam name="T">Type of the pooled object</typeparam>
    public class Pool<T> : IPool<T>, IDisposable
    {
    	readonly ContextualTraceLogWriter _logger =
    		new ContextualTraceLogWriter("Session Pooling", "", "", false, Microsoft.Extensions.Logging.LogLevel.Trace);

    	/// <summary>
    	/// Cleanup runs every 20 seconds, so an idle object is destroyed about 5 to 5⅓ minutes
    	/// after its last use.
    	/// </summary>
    	const int _cleanupInterval = 20000;

        private PoolResourceManager<T> _resourceManager;

		// Events that are called during pooling
		internal event EventHandler PoolItemQueued;
		internal event EventHandler PoolItemDequeued;
		internal event EventHandler PoolItemCreated;
		internal event EventHandler PoolExhausted;
		internal event EventHandler PoolItemDestroyed;

		/// <summary>
		/// Destroys queued items that have not been accessed for 5 minutes.
		/// </summary>
		/// <param name="o">Timer state</param>
		private void timer_Cleanup(object o)
		{
			// Only queued (idle) slots are checked; outstanding objects are never destroyed by the
			// timer.
			lock (this._syncObject)
			{
				List<PoolSlot<T>> destory_list = new List<PoolSlot<T>>();
				// destroy sessions inactive for 5 minutes
				foreach (PoolSlot<T> slot in this._queue)
				{
					if (slot.LastAccessed.AddMinutes(5) < DateTime.Now)
					{
						destory_list.Add(slot);
					}
				}

				if (destory_list.Count > 0)
				{
					// Queue has no remove-by-item, so the survivors are copied in order into a new
					// queue.
					Queue<PoolSlot<T>> queue_new = new Queue<PoolSlot<T>>();
					while(this._queue.Count > 0)
					{
						PoolSlot<T> slot = this._queue.Dequeue();
						if (destory_list.Contains(slot))
						{
							this._resourceManager.Destroy(slot.AccessObject());
							this._logger.Write("Thread {0} - Session is destroyed due to 5 minutes inactivity.", Thread.CurrentThread.ManagedThreadId);
							if (this.PoolItemDestroyed != null)
								this.PoolItemDestroyed(this, new EventArgs());
						}
						else queue_new.Enqueue(slot);
					}
					this._queue = queue_new;
				}
			}
		}

        /// <summary>
        /// Creates a pool.
        /// </summary>
        /// <param name="resourceManager">Creates and destroys the pooled objects</param>
        /// <param name="minSize">Number of objects created on initialization</param>
        /// <param name="maxSize">Maximum number of outstanding objects</param>
        public Pool(PoolResourceManager<T> resourceManager, long minSize, long maxSize)
        {
            // minSize objects are created eagerly by Initialize; maxSize limits only the objects
            // handed out at one time.
            if (minSize > maxSize)
            {
                throw new Exception("Minimum pool size cannot be greater than maximum pool size.");
            }
            
            this._resourceManager = resourceManager;
            this._poolState = PoolState.Unintialized;
            this._syncObject = new object();
            this._queue = new Queue<PoolSlot<T>>(Convert.ToInt32(minSize));
            this._outstanding = new Dictionary<T, PoolSlot<T>>();
			this._minSize = minSize;
            this._maxSize = maxSize;

			// The timer starts at once, before Initialize has filled the queue.
			this._cleanupTimer = new Timer(new TimerCallback(this.timer_Cleanup), this, 0, _cleanupInterval);
        }

        /// <summary>
        /// Fills the pool with the minimum number of objects.
        /// </summary>
        public void Initialize()
        {
            lock (this._syncObject)
            {
                for (int i = 0; i < this._minSize; i++)
                {
                    T pooledObject = this._resourceManager.Create();
                    this._queue.Enqueue(new PoolSlot<T>(pooledObject));
					if (this.PoolItemCreated != null) this.PoolItemCreated(this, new EventArgs());
					if (this.PoolItemQueued != null) this.PoolItemQueued(this, new EventArgs());
                }

                this._poolState = PoolState.Initialized;
            }
        }

		/// <summary>
		/// Gets an object from the pool, waiting up to the given time when the pool is exhausted.
		/// </summary>
		/// <param name="milliseconds">Time to wait for a free item</param>
		/// <returns>The pooled object, or the default value if the wait timed out</returns>
		public T AcquireWait(Int32 milliseconds)
        {
            if (this._poolState != PoolState.Initialized)
            {
                throw new Exception("Pool not initialized.");
            }

            // This count is read outside the lock, so the logged number may already be out of
            // date.
            this._logger.Write("There are currently {0} sessions in the pool.", this._outstanding.Count);

            lock (this._syncObject)
            {
            	bool waitingOnFreeItem = true;
            	while(waitingOnFreeItem)
            	{
					if (this._queue.Count == 0)
					{
						// Only outstanding objects are counted against maxSize; queued objects are
						// not.
						if (this._outstanding.Count == this._maxSize)
						{

							if (this.PoolExhausted != null) this.PoolExhausted(this, new EventArgs());
							this._logger.Write("Thread {0} Waiting for a session to be available.", Thread.CurrentThread.ManagedThreadId);
							// Monitor.Wait releases the lock while waiting and takes it back
							// before returning; a pulse from Release or Destroy retries the loop.
							if( Monitor.Wait(this._syncObject, milliseconds) )
							{
								this._logger.Write("Thread {0} was pulsed.", Thread.CurrentThread.ManagedThreadId);
								// go back to top and attempt to acquire the new session
								continue;
							}

							// wait timed out
							return default(T);
						}

						T pooledObject = this._resourceManager.Create();
						// The outstanding map is keyed on the object, so T needs equality that is
						// stable while the object is out.
						this._outstanding[pooledObject] = new PoolSlot<T>(pooledObject);

						if (this.PoolItemCreated != null) this.PoolItemCreated(this, new EventArgs());
						if (this.PoolItemQueued != null) this.PoolItemQueued(this, new EventArgs());
						if (this.PoolItemDequeued != null) this.PoolItemDequeued(this, new EventArgs());
						return pooledObject;
					}

					this._logger.Write("Thread {0} - Found a session in the pool.", Thread.CurrentThread.ManagedThreadId);
					PoolSlot<T> slot = this._queue.Dequeue();
					if (this.PoolItemDequeued != null) this.PoolItemDequeued(this, new EventArgs());

					T pooledObj2 = slot.AccessObject();
					this._outstanding[pooledObj2] = slot;

					return pooledObj2;
            	}
            }
            
            throw new InvalidOperationException("You shouldn't be here.");
        }

        /// <summary>
        /// Gets an object from the pool.
        /// 
        /// Be sure to call Release to let go of the object once done.
        /// </summary>
        /// <returns>The pooled object</returns>
        public T Acquire()
        {
        	return this.AcquireWait(Timeout.Infinite);
        }

        /// <summary>
        /// Releases an object to the pool.
        /// </summary>
        /// <param name="pooledObject">The object to release</param>
        public void Release(T pooledObject)
        {
            if (this._poolState != PoolState.Initialized)
            {
                throw new Exception("Pool not initialized.");
            }

            lock (this._syncObject)
            {
                // Releasing an object that is not outstanding throws KeyNotFoundException from the
                // dictionary indexer.
                PoolSlot<T> slot = this._outstanding[pooledObject];
                this._queue.Enqueue(slot);
                if (this.PoolItemQueued != null) this.PoolItemQueued(this, new EventArgs());
                this._outstanding.Remove(pooledObject);

				// Wakes one waiter in AcquireWait, now that a queued slot is free.
				Monitor.Pulse(this._syncObject);
                this._logger.Write("Thread {0} - Releasing a session to the pool.", Thread.CurrentThread.ManagedThreadId);
            }
        }

        /// <summary>
        /// Removes an outstanding item from the pool and destroys it.
        /// </summary>
        /// <param name="pooledObject">The object to destroy</param>
        void IPool<T>.Destroy(T pooledObject)
        {
            if (this._poolState != PoolState.Initialized)
            {
                throw new Exception("Pool not initialized.");
            }

            lock (this._syncObject)
            {
				// only remove items that are still outstanding
				if (this._outstanding.ContainsKey(pooledObject))
				{
					this._outstanding.Remove(pooledObject);
					this._resourceManager.Destroy(pooledObject);
				}

				// Pulsed even when nothing was removed, so a waiter only checks again.
				Monitor.Pulse(this._syncObject);
            }
        }

		/// <summary>
		/// Dispose Pool release all the resources for the texts sessions. 
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose Pool.
		/// </summary>
		/// <param name="isDisposing">Whether managed resources are disposed</param>
		protected virtual void Dispose(bool isDisposing)
		{
			// Only queued objects are destroyed; outstanding ones and the cleanup timer are left
			// as they are.
			if (!_disposed)
			{
				// If disposing equals true, dispose all managed 
				// and unmanaged resources. 
				if (isDisposing)
				{
					
					lock (this._syncObject)
					{
						while(_queue.Count > 0)
						{
							PoolSlot<T> slot = _queue.Dequeue();
							this._resourceManager.Destroy(slot.AccessObject());
						}
					}
				}

				_disposed = true;
			}
		}

		/// <summary>
		/// Minium size of a pool
		/// </summary>
        private long _minSize;

		/// <summary>
		/// Max Size of a pool
		/// </summary>
        private long _maxSize;

		///<summary>
		/// Main queue of Object Pool
		/// </summary>
		private Queue<PoolSlot<T>> _queue;

		/// <summary>
		/// Timer which monitors long lived items
		/// </summary>
		private Timer _cleanupTimer;

		///<summary>
		/// State of Object Pool
		///</summary>
        private PoolState _poolState;

		/// <summary>
		/// Lock object
		/// </summary>
        private object _syncObject;
         
		/// <summary>
		/// Used to keep track of the outstanding items.
		/// </summary>
		private Dictionary<T, PoolSlot<T>> _outstanding;

		/// <summary>
		/// Disposed flag to keep track of Dispose is called or not
		/// </summary>
		private bool _disposed = false;
    }

	/// <summary>
	/// Creates and destroys the objects held by a <see cref="Pool{T}"/>.
	/// </summary>
	/// <typeparam name="T">Type of the pooled object</typeparam>
	public abstract class PoolResourceManager<T>
	{
		public abstract T Create();
		public abstract void Destroy(T pooledObject);
	}
}
