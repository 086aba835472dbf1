/*
 * Keeps the IndexedList order and adds lookup by ID and by name, using two dictionaries that every
 * write method keeps in step with the list. The static constructor decides once per element type
 * which of the two indexes apply, and each map step checks those flags before casting an item.
 * Add, Insert, Remove, RemoveAt, Clear and the indexer setter each change the list first or last
 * and then update the maps. Find by id or name returns default(T) when nothing matches and throws
 * IndexedListException when the type lacks the matching interface.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Unity
{
    /// <summary>
    ///     A collection of <see cref="UnityObject" /> that derived from <see cref="IList&lt;T&gt;" />, which implements
    ///     <see cref="IIndexedByName" /> and/or <see cref="IIndexedByID" />
    /// </summary>
    /// <typeparam name="T">
    ///     Must be a class that implements <see cref="UnityObject" /> and at least one of
    ///     the following interfaces: <see cref="IIndexedByID" />;<see cref="IIndexedByName" />
    /// </typeparam>
    public abstract class SearchableIndexedList<T> : IndexedList<T>, IGenericIndexedList
    {
        /// <summary>
        /// These flags are set once per closed generic type, and every map and lookup step reads
        /// them before casting.
        /// </summary>
        private static readonly bool IndexedById;
        private static readonly bool IndexedByName;
        /// <summary>
        /// Both maps are created on first use through IdToItem and NameToItem.
        /// </summary>
        private Dictionary<long, T> _idToItem;
        private Dictionary<string, T> _nameToItem;

        public override T this[int index]
        {
            get { return base[index]; }
            internal set
            {
                // The old item is unmapped before its slot is overwritten, because afterwards
                // base[index] no longer returns it.
                RemoveFromMap( base[index] );
                base[index] = value;
                // Unmaps the replaced item and maps the new one.
                Map( value );
            }
        }

        private Dictionary<long, T> IdToItem
        {
            get { return _idToItem ?? ( _idToItem = new Dictionary<long, T>() ); }
        }

        private Dictionary<string, T> NameToItem
        {
            get
            {
                // Name lookups ignore case under the current culture, so 'Report' and 'REPORT'
                // share one entry.
                return _nameToItem ?? ( _nameToItem =
                    new Dictionary<string, T>( StringComparer.CurrentCultureIgnoreCase ) );
            }
        }

        static SearchableIndexedList()
        {
            var type = typeof( T );

            // The interfaces are found by reflection using their names only.
            IndexedById = type.GetInterface( "IIndexedByID" ) != null;
            IndexedByName = type.GetInterface( "IIndexedByName" ) != null;
        }

        internal SearchableIndexedList()
        {
        }

        internal SearchableIndexedList( int count ) : base( count )
        {
        }

        public virtual T Find( long id )
        {
            if ( !IndexedById )
                throw new IndexedListException( string.Format( "Type {0} does not implement IIndexedByID.", typeof( T ) ) );

            T obj;
            IdToItem.TryGetValue( id, out obj );
            return obj;
        }

        public virtual T Find( string name )
        {
            if ( !IndexedByName )
                throw new IndexedListException( string.Format( "Type {0} does not implement IIndexedByName.",
                    typeof( T ) ) );

            T obj;
            // A null name makes the dictionary throw ArgumentNullException.
            NameToItem.TryGetValue( name, out obj );
            return obj;
        }

        internal override void Add( T item )
        {
            base.Add( item );
            Map( item );
        }

        internal override void Clear()
        {
            base.Clear();
            ClearMaps();
        }

        internal override void Insert( int index, T item )
        {
            base.Insert( index, item );
            Map( item );
        }

        internal override bool Remove( T item )
        {
            // The maps change only when the list actually held the item, so removing an unknown
            // item leaves both maps as they were.
            if ( base.Remove( item ) )
            {
                RemoveFromMap( item );
                return true;
            }

            return false;
        }

        internal override void RemoveAt( int index )
        {
            // The item is read before removal because after it the index points at a different
            // item.
            var item = this[index];
            RemoveFromMap( item );
            base.RemoveAt( index );
        }

        void IGenericIndexedList.Clear()
        {
            Clear();
        }

        object IGenericIndexedList.Find( long id )
        {
            return Find( id );
        }

        object IGenericIndexedList.Find( string name )
        {
            return Find( name );
        }

        private void ClearMaps()
        {
            // The flags keep an index the type does not use from being created just to be cleared.
            if ( IndexedById )
                IdToItem.Clear();

            if ( IndexedByName )
                NameToItem.Clear();
        }

        private void Map( T item )
        {
            // Index assignment overwrites, so with duplicate IDs or names Find returns the item
            // mapped last. A null item casts to null, and reading its ID or Name then throws
            // NullReferenceException.
            if ( IndexedById )
                IdToItem[( (IIndexedByID)item ).ID] = item;

            if ( IndexedByName )
                NameToItem[( (IIndexedByName)item ).Name] = item;
        }

        private void RemoveFromMap( T item )
        {
            // The ID entry is removed whichever item it currently points to.
            if ( IndexedById )
                IdToItem.Remove( ( (IIndexedByID)item ).ID );

            // The name entry is dropped only when it points at the item being removed.
            T mapped;
            if ( IndexedByName && NameToItem.TryGetValue( ( (IIndexedByName)item ).Name, out mapped )
                && EqualityComparer<T>.Default.Equals( mapped, item ) )
                NameToItem.Remove( ( (IIndexedByName)item ).Name );
        }
    }
}
