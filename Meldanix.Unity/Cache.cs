using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Meldanix.Unity
{
    /// <summary>Represents a generic key-value cache.</summary>
    public sealed class Cache : IDisposable
    {
        #region Fields

        /// <summary>
        /// Keys are compared with their own Equals and GetHashCode; all access goes through
        /// _syncLock.
        /// </summary>
        private readonly Dictionary<object, object> _items = new Dictionary<object, object>();
        private readonly object _syncLock = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// Runs Clear from the finalizer, so cached values are disposed and released even if
        /// Dispose was never called; exceptions are swallowed because a finalizer must not throw.
        /// </summary>
        ~Cache()
        {
            try
            {
                Dispose( false );
            }
            catch
            {
                // Nothing can be done here.
            }
        }

        internal Cache()
        {

        }

        #endregion

        #region Properties

        /// <summary>Gets the object when invoked with the specified key.</summary>
        public object this[ object key ]
        {
            get
            {
                if( null == key )
                {
                    throw ArgumentExceptions.ObjectNull( "key" );
                }

                if( IsDisposed )
                {
                    throw Exceptions.ObjectDisposed( this );
                }

                return GetItem( key );
            }
            set
            {
                if( null == key )
                {
                    throw ArgumentExceptions.ObjectNull( "key" );
                }

                if( IsDisposed )
                {
                    throw Exceptions.ObjectDisposed( this );
                }

                // The indexer setter replaces an existing entry and disposes the old value, unlike
                // AddItem(key, value), which keeps the first value.
                AddItem( key, value, true );
            }
        }

        /// <summary>Gets an object used to synchronize access to the cache.</summary>
        public object SyncRoot
        {
            get
            {
                if( IsDisposed )
                {
                    throw Exceptions.ObjectDisposed( this );
                }

                return _syncLock;
            }
        }

        private bool IsDisposed { get; set; }

        private Dictionary<object, object> Items => _items;

        #endregion

        #region Methods

        /// <summary>Adds an item to the cache.</summary>
        /// <param name="key">The key of the object to hold in the cache.</param>
        /// <param name="value">The item to hold in the cache.</param>
        public void AddItem( object key, object value )
        {
            if( null == key )
            {
                throw ArgumentExceptions.ObjectNull( "key" );
            }

            if( IsDisposed )
            {
                throw Exceptions.ObjectDisposed( this );
            }

            AddItem( key, value, false );
        }

        /// <summary>Adds an item to the cache.</summary>
        /// <param name="key">The key of the object to hold in the cache.</param>
        /// <param name="value">The item to hold in the cache.</param>
        /// <param name="remove">
        /// <b>true</b> to replace the cached item associated with the specified key if it exists;
        /// otherwise, false.
        /// </param>
        public void AddItem( object key, object value, bool remove )
        {
            if( null == key )
            {
                throw ArgumentExceptions.ObjectNull( "key" );
            }

            if( IsDisposed )
            {
                throw Exceptions.ObjectDisposed( this );
            }

            // The replaced item is disposed outside the lock so a slow or reentrant Dispose cannot
            // block other threads or deadlock.
            object removedItem = null;
            try
            {
                lock( this.SyncRoot )
                {
                    // When not replacing, a duplicate key is silently ignored and the new value is
                    // neither stored nor disposed.
                    if( !remove && Items.ContainsKey( key ) )
                    {
                        return;
                    }

                    if( remove )
                    {
                        removedItem = RemoveCacheItem( key );
                        if( ReferenceEquals( removedItem, value ) )
                        {
                            removedItem = null;
                        }
                    }
                    Items.Add( key, value );
                }
            }
            finally
            {
                MaybeCleanupCacheItem( removedItem );
            }
        }

        /// <summary>Verifies if the Cache contains an item with the specified key.</summary>
        /// <param name="key">The key of interest.</param>
        /// <returns><b>true</b> if the cache contains the specified key; otherwise <b>false</b>.</returns>
        public bool ContainsKey( object key )
        {
            if( null == key )
            {
                throw ArgumentExceptions.ObjectNull( "key" );
            }

            if( IsDisposed )
            {
                throw Exceptions.ObjectDisposed( this );
            }

            lock( this.SyncRoot )
            {
                return Items.ContainsKey( key );
            }
        }

        /// <summary>Detaches an item with the specified key from the cache.</summary>
        /// <param name="key">The key of the object to detach.</param>
        /// <returns>The detached item or null if the key was not found.</returns>
        public object Detach( object key )
        {
            if( null == key )
            {
                throw ArgumentExceptions.ObjectNull( "key" );
            }

            if( IsDisposed )
            {
                throw Exceptions.ObjectDisposed( this );
            }

            lock( this.SyncRoot )
            {
                return RemoveCacheItem( key );
            }
        }

        /// <summary>Retrieves an item from the cache using the specified key.</summary>
        /// <param name="key">The key to search for in the cache.</param>
        /// <returns>The object for the specified key or null if not found.</returns>
        public object GetItem( object key )
        {
            if( null == key )
            {
                throw ArgumentExceptions.ObjectNull( "key" );
            }
            if( IsDisposed )
            {
                throw Exceptions.ObjectDisposed( this );
            }

            TryGetItem( key, out var item );
            return item;
        }

        /// <summary>Removes an item from the cache using the specified key.</summary>
        /// <param name="key">The key of the item to remove.</param>
        public void RemoveItem( object key )
        {
            if( null == key )
            {
                throw ArgumentExceptions.ObjectNull( "key" );
            }

            if( IsDisposed )
            {
                throw Exceptions.ObjectDisposed( this );
            }

            object removedItem = null;
            try
            {
                lock( this.SyncRoot )
                {
                    removedItem = RemoveCacheItem( key );
                }
            }
            finally
            {
                MaybeCleanupCacheItem( removedItem );
            }
        }

        /// <summary>Retrieves an item from the cache using the specified key.</summary>
        /// <param name="key">The key to search for in the cache.</param>
        /// <param name="item">The object for the specified key or null if not found.</param>
        public bool TryGetItem( object key, out object item )
        {
            if( null == key )
            {
                throw ArgumentExceptions.ObjectNull( "key" );
            }

            if( IsDisposed )
            {
                throw Exceptions.ObjectDisposed( this );
            }

            lock( this.SyncRoot )
            {
                return Items.TryGetValue( key, out item );
            }
        }

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        private void Dispose( bool disposing )
        {
            if( IsDisposed )
            {
                return;
            }

            Clear();
            IsDisposed = true;
        }

        /// <summary>
        /// Each removed item is both disposed and released as a COM object; a failure in either is
        /// only traced and never reaches the caller.
        /// </summary>
        private static void MaybeCleanupCacheItem( object item )
        {
            if( null == item )
            {
                return;
            }

            MaybeDisposeCacheItem( item );
            MaybeReleaseComCacheItem( item );
        }

        private static void MaybeCleanupCacheItems( IList<object> items )
        {
            if( null == items )
            {
                return;
            }

            foreach( var item in items )
            {
                MaybeCleanupCacheItem( item );
            }
        }

        private static void MaybeDisposeCacheItem( object item )
        {
            try
            {
                if( item is IDisposable )
                {
                    ( (IDisposable)item ).Dispose();
                }
            }
            catch( Exception e )
            {
                string itemName = item.GetType().FullName;
                Trace.Write( $"Failed to dispose cache object:{Environment.NewLine}{itemName}{Environment.NewLine}{e}" );
            }
        }

        private static void MaybeReleaseComCacheItem( object item )
        {
            try
            {
                Meldanix.Public.Utility.ReleaseComObject( item );
            }
            catch( Exception e )
            {
                var itemName = item.GetType().FullName;
                Trace.Write( $"Failed to release cache Com object:{Environment.NewLine}{itemName}{Environment.NewLine}{e}" );
            }
        }

        /// <summary>
        /// Values are copied and the dictionary emptied under the lock, then cleaned up after it is
        /// released; a failing item does not stop the others.
        /// </summary>
        internal void Clear()
        {
            // Each item needs to be disposed of as appropriate.
            IList<object> removedItems = null;
            try
            {
                lock( this.SyncRoot )
                {
                    // Cache the cached items
                    removedItems = new List<object>( Items.Values );
                        
                    // Remove the cached items
                    Items.Clear();
                }
            }
            finally
            {
                MaybeCleanupCacheItems(removedItems);
            }
        }

        /// <summary>
        /// Caller must hold the lock. Returns the removed value, or null when the key is absent;
        /// the caller owns cleanup of the returned value.
        /// </summary>
        private object RemoveCacheItem( object cacheKey )
        {
            object cacheItem = null;
            var removeSucceded = false;
            try
            {
                if( Items.TryGetValue( cacheKey, out cacheItem ) )
                {
                    removeSucceded = Items.Remove( cacheKey );
                }

                return cacheItem;
            }
            catch
            {
                // If removal succeeded but a later step threw, the value would be lost with no
                // owner, so it is cleaned up here before rethrowing.
                if( removeSucceded )
                {
                    MaybeCleanupCacheItem( cacheItem );
                }

                throw;
            }
        }

        #endregion

    }
}
