using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ServiceModel
{
	/// <summary>
	/// Provides options for a <see cref="Pool{T}"/>.
	/// </summary>
	public sealed class PoolOptions
	{
		/// <summary>
		/// The defaults of Capacity 1 and sharing 1 give a single item that is used by one claimer
		/// at a time.
		/// </summary>
		private long _capacity = 1;

		private long _maxDegreeOfSharing = 1;

		private long _cacheSize;

		private TimeSpan? _maxIdleLifetime;

		/// <summary>
		/// Gets or sets the capacity of the pool.
		/// </summary>
		/// <remarks>
		/// The default has a value of 1, meaning there is no parallelism, e.g. the pool maintains
		/// only one item whose references will be serialized in their use.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The specified value is less than 1.
		/// </exception>
		public long Capacity
		{
			get => this._capacity;
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException(nameof(Capacity), value,
						$"The argument cannot be less than 1.");
				}

				this._capacity = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of a pool of idle items; e.g. the number of items above the <see
		/// cref="Capacity"/> to cache when otherwise they would be destroyed.
		/// </summary>
		/// <remarks>
		/// Setting this to 0 means that all items exceeding the <see cref="Capacity"/> will be
		/// destroyed immediately when they are no longer referenced; setting this to a large number
		/// means that all items will simply be cached indefinitely until they are needed, unless you
		/// also use the <see cref="MaxIdleLifetime"/> setting which can destroy items based on
		/// judging duration of idleness.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The specified value is less than 0.
		/// </exception>
		public long CacheSize
		{
			get => this._cacheSize;
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException(nameof(CacheSize), value,
						$"The argument cannot be less than 0.");
				}

				this._cacheSize = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of times an item can be shared concurrently; e.g. its <see
		/// cref="Pool{T}.PooledItem.ReferenceCount"/>.
		/// </summary>
		/// <remarks>
		/// For example, if this setting has a value of 1, then it functions as a queue, only allowing
		/// one pool item to be claimed at any moment and having other clients wait until that item
		/// has been released. A value greater than 1 allows other threads to access pool items
		/// without waiting for them to be released by their entire set of other clients in a
		/// first-come-first-serve basis. A value of <see cref="long.MaxValue"/> allows fully
		/// parallel usage, as clients never have to wait in line behind each other.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The specified value is less than 1.
		/// </exception>
		public long MaxDegreeOfSharing
		{
			get => this._maxDegreeOfSharing;
			set
			{
				if (value < 1)
				{
					throw new ArgumentOutOfRangeException(nameof(MaxDegreeOfSharing), value,
						$"The argument cannot be less than 1.");
				}

				this._maxDegreeOfSharing = value;
			}
		}

		/// <summary>
		/// Gets or sets the maximum time an unclaimed item may stay idle before it is evicted.
		/// </summary>
		/// <remarks>
		/// The default has a value of null, meaning idle items are never evicted by age.
		/// </remarks>
		/// <exception cref="ArgumentOutOfRangeException">
		/// The specified value is less than 0.
		/// </exception>
		public TimeSpan? MaxIdleLifetime
		{
			get => this._maxIdleLifetime;
			set
			{
				// A null value compares false here, so null is accepted and means no age-based
				// eviction.
				if (value < TimeSpan.Zero)
				{
					throw new ArgumentOutOfRangeException(nameof(MaxIdleLifetime), value,
						$"The argument cannot be less than 0.");
				}

				this._maxIdleLifetime = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether an item should take implicit ownership of the
		/// value it maintains, and therefore be responsible for its disposal.
		/// </summary>
		/// <remarks>
		/// This setting only matters for reference types which support <see cref="IDisposable"/>. If
		/// this setting was enabled, the item claimed from a pool would cascade its disposal logic
		/// to the object it maintains; otherwise, the claimer of the item is responsible for
		/// disposing the value directly.
		/// </remarks>
		public bool TakeOwnership { get; set; } = true;
	}

	/// <summary>
	/// An object pool that keeps items segregated by reference count and enforces a capacity.
	/// </summary>
	/// <typeparam name="T">The type of object maintained by the pool.</typeparam>
	public sealed class Pool<T> : IDisposable
	{
		private readonly Func<T> _factory;

		private readonly PoolOptions _options;

		private readonly HashSet<PooledItem> _items = new HashSet<PooledItem>();

		private readonly Queue<TaskCompletionSource<PooledItem>> _pendingRequests
			= new Queue<TaskCompletionSource<PooledItem>>();

		private readonly object _lock = new object();

		private bool _isDisposed;

		private readonly Timer _evictionTimer;

		/// <summary>
		/// Constructs a pool of type <typeparamref name="T"/> based on the specified options.
		/// </summary>
		/// <param name="factory">
		/// A function that produces new instances of <typeparamref name="T"/> for the pool. Cannot
		/// be null.
		/// </param>
		/// <param name="options">Options for the pool. Cannot be null.</param>
		/// <exception cref="ArgumentNullException">
		/// A required argument was null.
		/// </exception>
		public Pool(Func<T> factory, PoolOptions options)
		{
			if (factory == null)
			{
				throw new ArgumentNullException(nameof(factory));
			}
			if (options == null)
			{
				throw new ArgumentNullException(nameof(options));
			}

			this._factory = factory;
			this._options = options;

			// Since the duration of an idle item needs to be checked somewhat regularly, a timer is
			// added if an eviction strategy was applied with options.
			if (options.MaxIdleLifetime > TimeSpan.Zero)
			{
				this._evictionTimer = new Timer(
					_ => this.EvictWhere(ShouldEvict),
					state: null,
					dueTime: TimeSpan.Zero,
					period: options.MaxIdleLifetime.Value);
			}
		}

		/// <summary>
		/// Gets the number of items in the pool.
		/// </summary>
		/// <seealso cref="PoolOptions.CacheSize"/>
		public int Count
		{
			get
			{
				lock (this._lock)
				{
					return this._items.Count;
				}
			}
		}

		/// <summary>
		/// Claims an item from the pool based on the current options specification,
		/// </summary>
		/// <remarks>
		/// This method may return immediately without a timeout. However, the pool respects the
		/// maximum capacity parameter and will block calls until it is appropriate to return another
		/// instance with respect to the capacity.
		/// </remarks>
		/// <param name="token">
		/// Additional termination scenario. This method only throws an exception if the specified
		/// token terminates.
		/// </param>
		/// <returns>An item instance from the pool.</returns>
		/// <exception cref="ObjectDisposedException">The pool has already been disposed.
		/// </exception>
		/// <exception cref="OperationCanceledException">The operation was canceled.</exception>
		public ClaimedItem Claim(CancellationToken token = default)
		{
			try
			{
				// This blocks on the async path. A canceled wait surfaces as TaskCanceledException
				// and is rethrown as OperationCanceledException, so that callers such as TryClaim
				// only need to catch one type.
				return this.ClaimAsync(token).GetAwaiter().GetResult();
			}
			catch (TaskCanceledException ex)
			{
				throw new OperationCanceledException(ex.Message, ex, ex.CancellationToken);
			}
		}

		internal bool TryClaim(TimeSpan timeout, out ClaimedItem item)
		{
			try
			{
				// Example: a timeout of 2 seconds cancels the token after 2 seconds, and TryClaim
				// then returns false with a null item.
				using (CancellationTokenSource cts = new CancellationTokenSource(timeout))
				{
					item = this.Claim(cts.Token);
					return true;
				}
			}
			catch (OperationCanceledException)
			{
				item = null;
				return false;
			}
		}


		/// <summary>
		/// Asynchronously claims an item from the pool based on the current options specification,
		/// </summary>
		/// <remarks>
		/// This method may return immediately without a timeout. However, the pool respects the
		/// maximum capacity parameter and will block calls until it is appropriate to return another
		/// instance with respect to the capacity.
		/// </remarks>
		/// <param name="token">
		/// Additional termination scenario. This method only throws an exception if the specified
		/// token terminates.
		/// </param>
		/// <returns>
		/// A pointer to an eventual item from the pool.</returns>
		/// <exception cref="ObjectDisposedException">The pool has already been disposed.
		/// </exception>
		public async Task<ClaimedItem> ClaimAsync(CancellationToken token = default)
		{
			TaskCompletionSource<PooledItem> request
				= new TaskCompletionSource<PooledItem>(TaskCreationOptions.RunContinuationsAsynchronously);

			lock (this._lock)
			{
				if (this._isDisposed)
				{
					throw new ObjectDisposedException(
						"this", $"The {nameof(Pool<T>)} has already been disposed.");
				}

				// Get the least utilized pool item, if any.
				PooledItem bestIdlePooledItem = this._items.MinBy(pi => pi.ReferenceCount);

				// If there is an idle pool item that wasn't shared to its fullest, then simply
				// return it.
				if (bestIdlePooledItem?.ReferenceCount
					< this._options.MaxDegreeOfSharing)
				{
					return bestIdlePooledItem.Claim(this);
				}

				// If the pool went beneath capacity and all items were occupied, we'll add another item.
				else if (this._items.Count < this._options.Capacity)
				{
					// The factory runs while the lock is held, so a slow factory blocks every
					// other claim and release.
					bestIdlePooledItem = new PooledItem(this._factory());
					this._items.Add(bestIdlePooledItem);
					return bestIdlePooledItem.Claim(this);
				}

				// If the pool was exhausted, then we'll have to queue a request for the item and
				// wait.
				else
				{
					// The request is queued under the lock, but it is awaited outside it, so that
					// Release can complete it without deadlocking.
					this._pendingRequests.Enqueue(request);
				}
			}

			// A request canceled here stays in the queue. Release skips it because TrySetResult
			// fails on a task that is already canceled.
			using (token.Register(() => request.TrySetCanceled(token)))
			{
				// The item is handed over by Release without calling PooledItem.Claim, so its
				// reference count stays the same as when the releasing claimer held it.
				return new ClaimedItem(
					await request.Task.ConfigureAwait(false),
					this);
			}
		}

		/// <summary>
		/// Releases, such that the pool understands that it may return to those clients waiting for some item.
		/// </summary>
		/// <param name="releasedItem">The released item to release.</param>
		private void Release(ClaimedItem releasedItem)
		{
			lock (this._lock)
			{
				// Give a pooled item to the next pending request, if any.
				while (this._pendingRequests.Any())
				{
					// The released claimer's share passes directly to the waiter. The reference
					// count is left as it was, and the item is not marked idle.
					if (this._pendingRequests.Dequeue().TrySetResult(releasedItem.Item))
					{
						return;
					}
				}

				// If there is no demand for this item, then put it up in the idle pool cache as
				// appropriate.
				releasedItem.Item.Release();

				// If the pool went over its cache size, then dispose of these items.
				if (this.ShouldEvict(releasedItem.Item))
				{
					this.Evict(releasedItem.Item);
				}
			}
		}

		/// <summary>
		/// Evaluates the criteria for evicting the specified item.
		/// </summary>
		/// <param name="item">The item to evict.</param>
		/// <remarks>
		/// Regardless of the options in force, an item will be evicted if the pool has been
		/// disposed.
		/// </remarks>
		/// <returns>
		/// <c>true</c> if the item should be evicted from the pool; otherwise, <c>false</c>.
		/// </returns>
		private bool ShouldEvict(PooledItem item)
		{
			lock (this._lock)
			{
				// Don't evict anything that is currently claimed.
				if (item.ReferenceCount > 0)
				{
					return false;
				}

				// Eviction criterion: the pool has been disposed.
				if (this._isDisposed)
				{
					return true;
				}

				// Eviction criterion: the pool holds more items than its capacity plus its cache size.
				if (this._items.Count - this._options.Capacity > this._options.CacheSize)
				{
					return true;
				}

				// Eviction criterion: the item is idle.
				TimeSpan? idleDuration = DateTime.UtcNow - item.IdleSince;
				if ((idleDuration != null)
					&& (idleDuration >= this._options.MaxIdleLifetime))
				{
					return true;
				}

				// The item is not eligible for eviction.
				return false;
			}
		}

		/// <summary>
		/// Evicts items that satisfy the conditions resolved by the specified predicate.
		/// </summary>
		/// <param name="predicate">
		/// Evaluates whether a given item should be evicted from the pool.
		/// </param>
		private void EvictWhere(Func<PooledItem, bool> predicate)
		{
			lock (this._lock)
			{
				// The matches are copied into a list first, because Evict removes entries from
				// _items while the loop is running.
				foreach (PooledItem item in this._items.Where(predicate).ToList())
				{
					this.Evict(item);
				}
			}
		}

		/// <summary>
		/// Evicts (destroys the info for) the specified item.
		/// </summary>
		/// <param name="item">The item to evict.</param>
		private void Evict(PooledItem item)
		{
			// The value is disposed inside the pool lock, so a slow Dispose holds up other pool
			// callers.
			lock (this._lock)
			{
				this._items.Remove(item);

				if ((_options.TakeOwnership)
					&& (item.Value is IDisposable disposable))
				{
					// Dispose of the item since in this case the pool owns it.
					disposable.Dispose();
				}
			}
		}

		/// <summary>
		/// Disposes the pool and, if applicable, all disposable items it maintains.
		/// </summary>
		/// <remarks>
		/// The <see cref="PoolOptions.TakeOwnership"/> setting in force, if any, determiens whether
		/// items maintained by this pool are disposed by this method.
		/// </remarks>
		public void Dispose()
		{
			lock (this._lock)
			{
				if (this._isDisposed)
				{
					return;
				}

				// Here we merely evict all *unclaimed* items, since we don't know for sure that any
				// of these items will ever be released and its disposal logic called.

				this.EvictWhere(pi => pi.ReferenceCount <= 0);

				// If the pool is completely without items, dispose of its eviction timer. If items
				// are still around, the timer is kept so that it can go on evicting them.

				if (this._items.Count <= 0)
				{
					// When the timer is kept, it is never disposed by this method. After disposal,
					// its callbacks evict released items through the _isDisposed rule.
					this._evictionTimer?.Dispose();
				}

				// The flag is set last, so the eviction above runs under the normal rules. From
				// here on, ClaimAsync throws.
				this._isDisposed = true;
			}
		}

		/// <summary>
		/// An item maintained by the pool with options.
		/// </summary>
		internal sealed class PooledItem
		{
			private long _referenceCount;

			public PooledItem(T value)
			{
				this.Value = value;
			}

			/// <summary>
			/// Gets the value of this item.
			/// </summary>
			public T Value { get; }

			/// <summary>
			/// Calculates and returns a claimed version of this item.
			/// </summary>
			/// <remarks>
			/// The calculated instance is the claim, such that calculating a claim is mutually
			/// exclusive with the act of focusing on this item for itself.
			/// </remarks>
			/// <returns>A claimed version of this item.</returns>
			internal ClaimedItem Claim(Pool<T> pool)
			{
				// A claim clears IdleSince, so the item cannot qualify for age-based eviction
				// while it is in use.
				this.ReferenceCount++;
				this.IdleSince = null;

				return new ClaimedItem(this, pool);
			}

			/// <summary>
			/// Releases one claim on this item.
			/// </summary>
			internal void Release()
			{
				this.ReferenceCount--;
				if (this.ReferenceCount <= 0)
				{
					this.IdleSince = DateTime.UtcNow;
				}
			}

			/// <summary>
			/// Gets a value indicating when the item is no longer in use, or null if it is still
			/// currently being used.
			/// </summary>
			internal DateTime? IdleSince { get; private set; }

			/// <summary>
			/// Gets the number of current claims on the item.
			/// </summary>
			/// <remarks>
			/// A decent algorithm for pooling should try to distribute out work so that the best
			/// minimized reference count goes to the front of the queue.
			/// </remarks>
			internal long ReferenceCount
			{
				get => this._referenceCount;
				private set
				{
					// A double release would drive the count negative, so it throws here rather
					// than corrupting the sharing count.
					if (value < 0L)
					{
						throw new ArgumentOutOfRangeException(nameof(ReferenceCount), value,
							$"The argument cannot be less than 0.");
					}

					this._referenceCount = value;
				}
			}
		}

		/// <summary>
		/// An item that has been claimed and is expected to be released by its user when it is
		/// finished with its usage. It is recommended that you use the "using" calling convention
		/// with this `class`.
		/// </summary>
		public sealed class ClaimedItem : IDisposable
		{
			internal ClaimedItem(PooledItem item, Pool<T> pool)
			{
				if (item == null)
				{
					throw new ArgumentNullException(nameof(item));
				}

				if (pool == null)
				{
					throw new ArgumentNullException(nameof(pool));
				}

				this.Item = item;
				this.Pool = pool;
			}

			/// <summary>
			/// Gets the internal item value that has been claimed.
			/// </summary>
			public T Value => this.Item.Value;

			/// <summary>
			/// Gets the real item wrapped by this claimed item.
			/// </summary>
			internal PooledItem Item { get; }

			/// <summary>
			/// Gets the pool that gave rise to this item.
			/// </summary>
			private Pool<T> Pool { get; set; }

			/// <summary>
			/// Returns this item to its pool so that it may be claimed by other clients of the pool
			/// in a traditional mutually exclusive fashion. It is recommended that you use the
			/// "using" calling convention with this `class`, which will automatically call this
			/// method when the claimer has finished with the item.
			/// </summary>
			public void Dispose()
			{
				// The pool is cleared after the first release, so disposing the same claim twice
				// releases it only once.
				Pool?.Release(this);
				this.Pool = null;
			}
		}
	}
}
