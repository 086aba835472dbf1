/*
 * Holds a lazily paged sequence of UnityObject items. A subclass's LoadPageItems fetches one page
 * into CachedItems, and GetEnumerator yields the cached items, loading the next page whenever it
 * reaches the end of the cache. Loading stops once CheckEndOfPages decides no pages remain.
 * CachedItems and _noMorePages persist across enumerations, and CacheQueryResults chooses between
 * keeping every page for replay and holding one page at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Meldanix.Unity
{
    public abstract class BasePagingEnumerable<T> : IEnumerable<T>, IDisposable where T : UnityObject
    {
        #region Fields

        /// <summary>
        /// CheckEndOfPages treats any page shorter than PageSize as the last one, so this size also
        /// sets what counts as a short page.
        /// </summary>
        internal const int DefaultPageSize = 100;

        private bool _isDisposed;
        /// <summary>
        /// -1 means no limit; otherwise paging stops when NumberOfItemsRetrieved equals this value
        /// exactly.
        /// </summary>
        private long _maximumItemCount = -1;
        private bool _noMorePages;

        /// <summary>
        /// Nothing here advances it; CheckEndOfPages only reads it, so the maximum takes effect
        /// only if subclasses add each page's count.
        /// </summary>
        internal long NumberOfItemsRetrieved;

        #endregion

        #region Constructors

        internal BasePagingEnumerable( Application app, string pagingGuid )
        {
            this.Application = app;
            this.PagingGuid = pagingGuid;
        }

        internal BasePagingEnumerable( Application app, string pagingGuid, long pageSize )
            : this( app, pagingGuid )
        {
            this.PageSize = pageSize;
        }

        internal BasePagingEnumerable( Application app, string pagingGuid, long pageSize, long maximumItemCount )
            : this( app, pagingGuid, pageSize )
        {
            _maximumItemCount = maximumItemCount;
        }
        #endregion

        #region Properties

        protected List<T> CachedItems { get; } = new List<T>();

        protected Application Application { get; }

        protected abstract string EnumerableName { get; }

        protected string PagingGuid { get; }

        protected long PageSize { get; } = DefaultPageSize;

        /// <summary>
        /// When false, each page replaces the previous one and everything is dropped after the last
        /// page, so a second enumeration yields nothing. When true, pages accumulate and a later
        /// enumeration replays them without loading.
        /// </summary>
        internal bool CacheQueryResults = true;

        #endregion

        #region Dispose Functionality

        private void Dispose( bool disposing )
        {
            // Runs on every call, even after disposal; only the clearing of the cache is guarded.
            ClearPagingInstance();

            if( !_isDisposed )
            {
                CachedItems.Clear();
                // Clean up managed stuff.
                _isDisposed = true;
            }
        }
        #endregion

        #region Functions

        protected abstract void ClearPagingInstance();

        protected virtual void Initialize()
        {
            LoadItems();
        }

        protected abstract int LoadPageItems();

        protected virtual void PostEnumeration()
        {
            if( !CacheQueryResults )
            {
                ClearPagingInstance();
                CachedItems.Clear();
            }
        }

        protected void SetMaximumItemCount( long maximumItemCount )
        {
            _maximumItemCount = maximumItemCount;
        }

        #endregion

        #region Public Functions

        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        #endregion

        #region IEnumerable<T> Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<T> GetEnumerator()
        {
            if( _isDisposed )
            {
                throw Exceptions.ObjectDisposed( EnumerableName );
            }

            // Only items already in CachedItems are walked, so a first page must be loaded, for
            // example by Initialize, or nothing is yielded.
            int cacheItemIndex = 0;
            while( cacheItemIndex < CachedItems.Count )
            {
                yield return CachedItems[cacheItemIndex++];

                // With caching on, the index keeps counting, so items that LoadPageItems appends
                // are yielded next. Without caching, the cache is emptied and the index reset
                // before loading.
                if( cacheItemIndex >= CachedItems.Count )
                {
                    if( !_noMorePages )
                    {
                        if( !CacheQueryResults )
                        {
                            CachedItems.Clear();
                            cacheItemIndex = 0;
                        }
                        
                        LoadItems();
                    }
                    else
                    {
                        PostEnumeration();
                    }
                }
            }
        }

        #endregion

        #region Private Functions

        private void CheckEndOfPages( int resultCount )
        {
            // Example: with PageSize 100, a page of 37 is the last one. A full page of 100 may be
            // followed by more, so another load happens, and that load may return zero.
            if( resultCount < PageSize )
            {
                _noMorePages = true;
            }
            else if( _maximumItemCount != -1 && NumberOfItemsRetrieved == _maximumItemCount )
            {
                _noMorePages = true;
            }
            else
            {
                _noMorePages = false;
            }

            if( _noMorePages )
            {
                // The paging instance is released as soon as the end is known, not only at
                // disposal.
                ClearPagingInstance();
            }
        }

        private void LoadItems()
        {
            CheckEndOfPages( LoadPageItems() );
        }

        #endregion
    }
}
