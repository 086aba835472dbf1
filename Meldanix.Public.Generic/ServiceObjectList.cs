/*
 * Keeps items in a private List<T> exposed through both IList<T> and non-generic IList. Add,
 * Insert, Remove, RemoveAt, Clear and the indexer setter change the list first, then call the
 * matching virtual On...Complete hook, which is empty here; AddFast skips hooks. Non-generic IList
 * members cast and forward to the generic ones. ListChanged fires only through FireListChanged,
 * which no list method calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Meldanix.Types;

namespace Meldanix.Public.Generic
{
	/// <summary>
	/// Typed base class for a list of items that can be serialized as a service object. As in
	/// ServiceObjectList, the On...Complete hooks run after each change made through the list.
	/// </summary>
	[Serializable]
	public abstract class ServiceObjectList<T> : EncryptedServiceObject, IList<T>, IList
	{
		private readonly List<T> _items = new List<T>();

		/// <summary>
		/// NonSerialized keeps subscribers out of the serialized object.
		/// </summary>
		[field: NonSerialized]
		public event ListChangedEventHandler ListChanged;

		/// <summary>
		/// The live list; changes made through it bypass the On...Complete hooks.
		/// </summary>
		protected List<T> Items
		{
			get { return _items; }
		}

		protected void FireListChanged(ListChangedType listChangedType, int index)
		{
			ListChanged?.Invoke(this, new ListChangedEventArgs(listChangedType, index));
		}

		public T this[int index]
		{
			get { return _items[index]; }
			set
			{
				// Read before overwriting so the hook gets both values; a bad index throws before
				// anything changes.
				T oldValue = _items[index];
				_items[index] = value;
				OnSetComplete(index, oldValue, value);
			}
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsFixedSize
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return ((ICollection)_items).SyncRoot; }
		}

		public virtual void Add(T item)
		{
			_items.Add(item);
			// The appended item sits at Count - 1, the index the hook receives.
			OnInsertComplete(_items.Count - 1, item);
		}

		/// <summary>
		/// Adds the item without running the insert hook.
		/// </summary>
		internal virtual void AddFast(T item)
		{
			_items.Add(item);
		}

		internal void AddFast(object item)
		{
			// A value not of type T throws InvalidCastException.
			AddFast((T)item);
		}

		public virtual void Clear()
		{
			_items.Clear();
			OnClearComplete();
		}

		public bool Contains(T item)
		{
			return _items.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			_items.CopyTo(array, arrayIndex);
		}

		public int IndexOf(T item)
		{
			return _items.IndexOf(item);
		}

		public virtual void Insert(int index, T item)
		{
			_items.Insert(index, item);
			OnInsertComplete(index, item);
		}

		public virtual bool Remove(T item)
		{
			// Only the first equal item is removed; a missing item returns false and skips the
			// hook.
			int index = _items.IndexOf(item);
			if (index < 0)
			{
				return false;
			}
			_items.RemoveAt(index);
			OnRemoveComplete(index, item);
			return true;
		}

		public virtual void RemoveAt(int index)
		{
			T oldValue = _items[index];
			_items.RemoveAt(index);
			OnRemoveComplete(index, oldValue);
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _items.GetEnumerator();
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (T)value; }
		}

		public int Add(object value)
		{
			Add((T)value);
			// Count is read after the virtual Add, so this is the new item's index only if Add
			// appended exactly one.
			return _items.Count - 1;
		}

		bool IList.Contains(object value)
		{
			// Wrong-typed values and null give false instead of throwing.
			return value is T && Contains((T)value);
		}

		int IList.IndexOf(object value)
		{
			return value is T ? IndexOf((T)value) : -1;
		}

		public void Insert(int index, object value)
		{
			Insert(index, (T)value);
		}

		void IList.Remove(object value)
		{
			// Values not of type T are ignored silently.
			if (value is T)
			{
				Remove((T)value);
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)_items).CopyTo(array, index);
		}

		/// <summary>
		/// Runs after the change is already in the list; empty unless overridden.
		/// </summary>
		protected virtual void OnInsertComplete(int index, T value)
		{
		}

		protected virtual void OnClearComplete()
		{
		}

		protected virtual void OnSetComplete(int index, T oldValue, T newValue)
		{
		}

		protected virtual void OnRemoveComplete(int index, T value)
		{
		}
	}
}
