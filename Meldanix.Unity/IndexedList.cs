using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// A collection of <see cref="UnityObject"/> that derived from <see cref="IList&lt;T&gt;"/>
    /// </summary>
    /// <typeparam name="T">A <see cref="UnityObject"/> that be contained in the collection</typeparam>
    public abstract class IndexedList<T> : IList<T>
    {
        /// <summary>
        /// Read-only view over WritableList: outside callers see changes but cannot make them.
        /// </summary>
        private readonly IList<T> _readonlyList;

        /// <summary>
        /// Gets the item in the Indexed List at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index of the item to get.
        ///                     This index is guaranteed to target a valid item in the List.</param>
        /// <returns>Item in the List at the specified index.</returns>
        public virtual T this[int index]
        {
            get { return ( this._readonlyList )[index]; }
            // Internal setter for subclasses; the public interface setter below always throws.
            internal set { this.WritableList[index] = value; }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public virtual int Count
        {
            get { return _readonlyList.Count; }
        }

        /// <summary>
        /// Gets whether the collection is read-only
        /// </summary>
        public bool IsReadOnly
        {
            // Always true for callers, even though internal code still changes the contents.
            get { return true; }
        }

        #region IList<T> Members

        // IList<T> interface 'this' property

        T IList<T>.this[int index]
        {
            get { return this[index]; }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        internal IList<T> WritableList { get; }

        internal IndexedList()
        {
            WritableList = new List<T>();
            _readonlyList = new ReadOnlyCollection<T>( WritableList );
        }

        /// <summary>
        /// The count only presizes the list; the list starts empty.
        /// </summary>
        internal IndexedList( int count )
        {
            WritableList = new List<T>( count );
            _readonlyList = new ReadOnlyCollection<T>( WritableList );
        }

        public T Find( Predicate<T> predicate )
        {
            if ( predicate == null ) throw ArgumentExceptions.ObjectNull( "predicate" );

            foreach ( T obj in this ) if ( predicate( obj ) ) return obj;

            // Returns null for reference types, or the default value otherwise, when nothing
            // matches.
            return default( T );
        }

        public IEnumerable<T> FindAll( Predicate<T> predicate )
        {
            if ( predicate == null ) throw ArgumentExceptions.ObjectNull( "predicate" );

            // Lazy: the predicate runs during enumeration and sees the contents at that time.
            return this.Where( item => predicate( item ) );
        }

        #region IList<T> Members

        // Explicit interface implementations for IList<T>

        void ICollection<T>.Add( T item )
        {
            // Unlike the other interface mutators, this one is not blocked: it forwards to the
            // internal Add, so a cast to ICollection can add items.
            Add( item );
        }

        void ICollection<T>.Clear()
        {
            throw new NotSupportedException();
        }

        public virtual bool Contains( T item )
        {
            return _readonlyList.Contains( item );
        }

        public virtual void CopyTo( T[] array, int arrayIndex )
        {
            _readonlyList.CopyTo( array, arrayIndex );
        }

        bool ICollection<T>.Remove( T item )
        {
            throw new NotSupportedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ( (IEnumerable)_readonlyList ).GetEnumerator();
        }

        public virtual IEnumerator<T> GetEnumerator()
        {
            return _readonlyList.GetEnumerator();
        }

        public int IndexOf( T item )
        {
            return _readonlyList.IndexOf( item );
        }

        void IList<T>.Insert( int index, T item )
        {
            throw new NotSupportedException();
        }

        void IList<T>.RemoveAt( int index )
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Write Methods

        internal virtual void Add( T item )
        {
            WritableList.Add( item );
        }

        internal virtual void Clear()
        {
            WritableList.Clear();
        }

        internal virtual void Insert( int index, T item )
        {
            WritableList.Insert( index, item );
        }

        internal virtual bool Remove( T item )
        {
            return WritableList.Remove( item );
        }

        internal virtual void RemoveAt( int index )
        {
            WritableList.RemoveAt( index );
        }

        #endregion
    }
}
