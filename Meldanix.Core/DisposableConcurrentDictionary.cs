using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.Common.Framework.Interop;
using Meldanix.Logging;

namespace Meldanix.Core
{
	/// <summary>
	/// A thread-safe dictionary with error handling for objects that must be disposed once released.
	/// </summary>
	public class DisposableConcurrentDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>, IDisposable
	{
		protected bool _disposed;
		protected readonly Object _disposeSyncObject = new Object();

		/// <summary>
		/// Instantiate a new <see cref="DisposableConcurrentDictionary{TKey, TValue}"/>
		/// </summary>
		public DisposableConcurrentDictionary()
		{ }

		/// <summary>
		/// Instantiate a new <see cref="DisposableConcurrentDictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="collection"></param>
		public DisposableConcurrentDictionary( IEnumerable<KeyValuePair<TKey, TValue>> collection )
			: base(collection)
		{ }

		/// <summary>
		/// Instantiate a new <see cref="DisposableConcurrentDictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="comparer"></param>
		public DisposableConcurrentDictionary( IEqualityComparer<TKey> comparer )
			: base(comparer)
		{ }

		/// <summary>
		/// Instantiate a new <see cref="DisposableConcurrentDictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="concurrencyLevel"></param>
		/// <param name="capacity"></param>
		public DisposableConcurrentDictionary( int concurrencyLevel, int capacity )
			: base(concurrencyLevel, capacity)
		{ }

		/// <summary>
		/// Instantiate a new <see cref="DisposableConcurrentDictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="collection"></param>
		/// <param name="comparer"></param>
		public DisposableConcurrentDictionary( IEnumerable<KeyValuePair<TKey, TValue>> collection, IEqualityComparer<TKey> comparer )
			: base(collection, comparer)
		{ }

		/// <summary>
		/// Instantiate a new <see cref="DisposableConcurrentDictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="concurrencyLevel"></param>
		/// <param name="collection"></param>
		/// <param name="comparer"></param>
		public DisposableConcurrentDictionary( int concurrencyLevel, IEnumerable<KeyValuePair<TKey, TValue>> collection, IEqualityComparer<TKey> comparer )
			: base(concurrencyLevel, collection, comparer)
		{ }

		/// <summary>
		/// Instantiate a new <see cref="DisposableConcurrentDictionary{TKey, TValue}"/>
		/// </summary>
		/// <param name="concurrencyLevel"></param>
		/// <param name="capacity"></param>
		/// <param name="comparer"></param>
		public DisposableConcurrentDictionary( int concurrencyLevel, int capacity, IEqualityComparer<TKey> comparer )
			: base(concurrencyLevel, capacity, comparer)
		{ }

		/// <summary>
		/// Members hidden with new check this guard, but calls made through a ConcurrentDictionary
		/// or interface reference skip it.
		/// </summary>
		private void disposedGuard()
		{
			if ( _disposed )
				throw new ObjectDisposedException( this.GetType().FullName, "The object has been disposed. This operation is invalid." );
		}

		#region IDisposable Logic

		/// <summary>
		/// Tells the dictionary to release all objects. Any unmanaged objects are released by OnBase.
		/// </summary>
		public void Dispose()
		{
			try
			{
				// Any failure while disposing is logged and never reaches the caller.
				Dispose( true );
				GC.SuppressFinalize( this );
			}
			catch ( Exception e )
			{
				ErrorViewerWriter.Write( e, null, Microsoft.Extensions.Logging.LogLevel.Error );
			}
		}

		/// <summary>
		/// Disposes of resources.
		/// </summary>
		protected virtual void Dispose(bool disposing, Action<TValue> loggingMethod = null)
		{
			// Prevent a VERY rare deadlock in which 2 objects feebly attempt mutual disposal
			lock (_disposeSyncObject)
			{
				if (!_disposed)
				{
					if (disposing)
					{
						// COM values are released through interop, other values are disposed if
						// they are IDisposable, and a null value is skipped.
						foreach (TValue objForDispose in Values)
						{
							if (loggingMethod != null)
							{
								loggingMethod(objForDispose);
							}

							if (UtilityMethods.IsComObject( objForDispose ))
							{
								UtilityMethods.SafeReleaseComObject( objForDispose );
							}
							else
							{
								(objForDispose as IDisposable)?.Dispose();
							}
						}
						// get rid of resources here
						Clear();

						_disposed = true;
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Validates removal and recovers non-conforming values in <see cref="TValue"/>.
		/// </summary>
		/// <param name="key"></param>
		#region ConcurrentDictionary Extensions

		public new void Remove( TKey key )
		{
			TValue value = default( TValue );
			// Only the caller that actually removes the value disposes it, so concurrent removes
			// never dispose it twice.
			if ( TryRemove( key, out value ) )
				(value as IDisposable)?.Dispose();
		}

		public bool TryGetValue<T>( TKey key, out T value )
		{
			TValue reference = default( TValue );
			if ( TryGetValue( key, out reference ) )
			{
				if ( reference is T )
				{
					value = ( T )( object )reference;
					return true;
				}
				else if ( Object.Equals( reference, default( T ) ) )
				{
					value = default( T );
					return true;
				}
			}
			value = default( T );
			return false;
		}

		#endregion

		#region ConcurrentDictionary<TKey, TValue> Members

		public new TValue this[TKey key]
		{
			get
			{
				disposedGuard();
				return base[key];
			}
			set
			{
				disposedGuard();
				base[key] = value;
			}
		}

		public new int Count
		{
			get
			{
				disposedGuard();
				return base.Count;
			}
		}

		public new bool IsEmpty
		{
			get
			{
				disposedGuard();
				return base.IsEmpty;
			}
		}

		public new ICollection<TKey> Keys
		{
			get
			{
				disposedGuard();
				return base.Keys;
			}
		}

		public new ICollection<TValue> Values
		{
			get
			{
				disposedGuard();
				return base.Values;
			}
		}

		public new TValue AddOrUpdate( TKey key, TValue addValue, Func<TKey, TValue, TValue> updateValueFactory )
		{
			disposedGuard();
			return base.AddOrUpdate( key, addValue, updateValueFactory );
		}

		public new TValue AddOrUpdate( TKey key, Func<TKey, TValue> addValueFactory, Func<TKey, TValue, TValue> updateValueFactory )
		{
			disposedGuard();
			return base.AddOrUpdate( key, addValueFactory, updateValueFactory );
		}

		public new void Clear()
		{
			disposedGuard();
			base.Clear();
		}

		public new bool ContainsKey( TKey key )
		{
			disposedGuard();
			return base.ContainsKey( key );
		}

		public new IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			disposedGuard();
			return base.GetEnumerator();
		}

		public new TValue GetOrAdd( TKey key, TValue value )
		{
			disposedGuard();
			return base.GetOrAdd( key, value );
		}

		public new TValue GetOrAdd( TKey key, Func<TKey, TValue> valueFactory )
		{
			disposedGuard();
			return base.GetOrAdd( key, valueFactory );
		}

		public new KeyValuePair<TKey, TValue>[] ToArray()
		{
			disposedGuard();
			return base.ToArray();
		}

		public new bool TryAdd( TKey key, TValue value )
		{
			disposedGuard();
			return base.TryAdd( key, value );
		}

		public new bool TryGetValue( TKey key, out TValue value )
		{
			disposedGuard();
			return base.TryGetValue( key, out value );
		}

		public new bool TryRemove( TKey key, out TValue value )
		{
			disposedGuard();
			return base.TryRemove( key, out value );
		}

		public new bool TryUpdate( TKey key, TValue newValue, TValue comparisonValue )
		{
			disposedGuard();
			return base.TryUpdate( key, newValue, comparisonValue );
		}

		#endregion

		/// <summary>
		/// Adds or updates an instance of a previously defined key value in this dictionary.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="newValue"></param>
		/// <param name="shouldDispose">Denotes whether an existing object should be disposed when updating.</param>
		public virtual void AddOrReplace( TKey key, TValue newValue, bool shouldDispose = true )
		{
			TValue objToDispose = default( TValue );
			// The factories can run more than once under contention, and only the value from the
			// last run is disposed.
			base.AddOrUpdate(
				key,
				k => { objToDispose = default( TValue ); return newValue; },
				( k, oldValue ) => { objToDispose = Object.ReferenceEquals( oldValue, newValue ) ? default( TValue ) : oldValue; return newValue; }
				);

			// When the key was new, objToDispose stays default and nothing is disposed. Replacing
			// a value with itself disposes nothing.
			if ( shouldDispose )
				(objToDispose as IDisposable)?.Dispose();
		}

		public override string ToString()
		{
			disposedGuard();
			return base.ToString();
		}
	}
}
