using System;
using System.Collections.Generic;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// A list of <see cref="IIndexed"/> objects which can be searched by name, but not ID.
	/// </summary>
	public abstract class NameOnlySearchableIndexedList<T> : IndexedList<T>, IGenericIndexedList
	{
		/// <summary>
		/// Class constructor
		/// </summary>
		internal NameOnlySearchableIndexedList()
		{
		}
		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="count">How many <see cref="IIndexed"/> items this collection wraps.</param>
		internal NameOnlySearchableIndexedList(int count)
			: base(count)
		{
		}

		/// <summary>
		/// Both flags are set once per closed generic type in the static constructor and are the
		/// same for every instance.
		/// </summary>
		private static readonly bool _indexedById;
		private static readonly bool _indexedByName;

		/// <summary>
		/// Gets the <see cref="IIndexed"/> at the index specified.
		/// </summary>
		/// <param name="index">The 0-based index of the item in the list.</param>
		/// <returns>The <see cref="IIndexed"/>.</returns>
		/// <exception cref="IndexedListException">The item is not substitutable.</exception>
		public override T this[int index]
		{
			// The setter is internal, so outside callers can read by index but never replace an
			// item.
			get { return base[index]; }
			internal set
			{
				// When an item is replaced, the old item's ID and name entries are taken out of
				// the maps before the new item is mapped.
				removeFromMap( base[index] );
				base[index] = value;
				map(value);
			}
		}

		/// <summary>
		/// Finds the first item matching the given name in the list.
		/// </summary>
		/// <param name="name">The name to search for.</param>
		/// <returns>null if not found, the <see cref="IIndexed"/> item otherwise.</returns>
		/// <exception cref="IndexedListException">The items being searched for cannot
		/// be searched by name.</exception>
		public virtual T Find( string name )
		{
			// Search by name fails loudly for types that do not implement IIndexedByName, instead
			// of silently returning null.
			if( !_indexedByName )
			{
				throw new IndexedListException( string.Format(
					"Type {0} does not implement IIndexedByName.", typeof( T ) ) );
			}

			T result;

			// A name that is not found leaves result at default(T), which is null for reference
			// types.
			NameToItem.TryGetValue( name, out result );
			
			return result;
		}
		
		#region Mapping

		/// <summary>
		/// The lookup maps are created on first use, so lists never searched or mapped allocate
		/// nothing.
		/// </summary>
		private Dictionary<long, T> _idToItem;

		private Dictionary<string, T> _nameToItem;

		private Dictionary<long, T> IdToItem
		{
			get { return _idToItem ?? ( _idToItem = new Dictionary<long, T>() ); }
		}

		private Dictionary<string, T> NameToItem
		{
			// Names match regardless of case under the current culture, so "Invoice" and "invoice"
			// are the same key.
			get { return _nameToItem ?? ( _nameToItem = new Dictionary<string, T>( StringComparer.CurrentCultureIgnoreCase ) ); }
		}

		#endregion

		#region GenericIndexedList overrides

		/// <summary>
		/// Adds the item to the list.
		/// </summary>
		/// <param name="item">The <see cref="IIndexed"/> to add.</param>
		internal override void Add( T item )
		{
			base.Add( item );
			// The list is updated first and the maps after, so a failed base add never leaves a
			// map entry behind.
			map( item );
		}

		internal override void Clear()
		{
			base.Clear();
			clearMaps();
		}

		/// <summary>
		/// Inserts an item at the specified index.
		/// </summary>
		/// <param name="index">The 0-based index of the item in the list.</param>
		/// <param name="item">The <see cref="IIndexed"/> to insert.</param>
		internal override void Insert( int index, T item )
		{
			base.Insert( index, item );
			// Later duplicates overwrite earlier map entries, so lookups return the item mapped
			// last, not the first in list order.
			map( item );
		}

		/// <summary>
		/// Removes the specified item from the list.
		/// </summary>
		/// <param name="item">The <see cref="IIndexed"/> to remove.</param>
		/// <returns>True if the item was removed; otherwise, false.</returns>
		internal override bool Remove( T item )
		{
			if (base.Remove(item))
			{
				// The maps are changed only when the base list really removed the item, which
				// keeps the list and the maps in step.
				removeFromMap(item);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes the item at the specified index from the list.
		/// </summary>
		/// <param name="index">The 0-based index of the item to remove.</param>
		internal override void RemoveAt( int index )
		{
			// The item must be read before removal, because afterwards the index points at a
			// different item.
			T item = this[index];
			removeFromMap( item );
			base.RemoveAt( index );
		}

		#endregion

		#region GenericIndexedList implementations

		void IGenericIndexedList.Clear()
		{
			Clear();
		}

		/// <summary>
		/// Returns the first item matching the given ID in the list.
		/// </summary>
		/// <param name="id">The ID to search for.</param>
		/// <returns>null if not found, the <see cref="IIndexed"/> item otherwise.</returns>
		/// <exception cref="IndexedListException">The items being searched for cannot be searched by ID.</exception>
		object IGenericIndexedList.Find(long id)
		{
			return Find(id);
		}

		/// <summary>
		/// Returns the first item matching the given name in the list.
		/// </summary>
		/// <param name="name">The name to search for.</param>
		/// <returns>null if not found, the object otherwise.</returns>
		/// <exception cref="IndexedListException">The items being searched for cannot be searched by name.</exception>
		object IGenericIndexedList.Find(string name)
		{
			return Find(name);
		}

		#endregion

		/// <summary>
		/// Returns the first item matching the given ID in the list.
		/// </summary>
		/// <param name="id">The ID to search for.</param>
		/// <returns>null if not found, the <see cref="IIndexed"/> otherwise.</returns>
		/// <exception cref="IndexedListException">The items being searched for cannot
		/// be searched by ID.</exception>
		internal virtual T Find(long id)
		{
			// Search by ID fails loudly for types that do not implement IIndexedByID, instead of
			// silently returning null.
			if (!_indexedById)
			{
				throw new IndexedListException(string.Format(
					"Type {0} does not implement IIndexedByID.", typeof(T)));
			}

			T result;

			IdToItem.TryGetValue(id, out result);
			return result;
		}

		#region Mapping helpers
		static NameOnlySearchableIndexedList()
		{
			Type itemType = typeof(T);
			// Interfaces are found by simple name, so any interface with that name matches,
			// whatever its namespace.
			_indexedById = itemType.GetInterface("IIndexedByID") != null;
			_indexedByName = itemType.GetInterface("IIndexedByName") != null;
		}

		private void clearMaps()
		{
			if (_indexedById)
				IdToItem.Clear();

			if (_indexedByName)
				NameToItem.Clear();
		}

		private void map( T item )
		{
			if( _indexedById )
				IdToItem[( (IIndexedByID)item ).ID] = item;

			if( _indexedByName )
				NameToItem[( (IIndexedByName)item ).Name] = item;
		}

		private void removeFromMap( T item )
		{
			if( _indexedById )
				IdToItem.Remove( ( (IIndexedByID)item ).ID );

			// Removing by name drops the entry only when it points at the item being removed.
			T mapped;
			if( _indexedByName && NameToItem.TryGetValue( ( (IIndexedByName)item ).Name, out mapped )
				&& EqualityComparer<T>.Default.Equals( mapped, item ) )
				NameToItem.Remove( ( (IIndexedByName)item ).Name );
		}

		#endregion
	}
}
