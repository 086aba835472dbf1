/*
 * Keeps a per-thread stack of object caches. Create pushes a new Cache, Current peeks at the top
 * one, and Destroy pops it and disposes it, so each Create must be paired with a Destroy on the
 * same thread. Items are keyed by type name and key. Replacing, clearing or disposing an item
 * releases the old value through IDisposable or as a COM object.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix.Services
{
	public class Cache : IDisposable
	{
		/// <summary>
		/// Represents the scope of the cache (Local, Global)
		/// </summary>
		public enum CacheScope
		{
			Local = 0,

			Global = 1,
		}

		private bool _disposed = false;
		private Dictionary<string, object> _cache = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);

		/// <summary>
		/// Because the field is ThreadStatic, each thread starts with a null stack that CacheStack
		/// creates lazily, and a Cache pushed on one thread is not Current on another.
		/// </summary>
		[ThreadStatic]
		private static Stack<Cache> _cacheStack;

		static Cache()
		{}

		private Cache()
		{
			
		}

		public static Cache Current
		{
			get
			{
				// Stays null when this thread has no outstanding Create.
				Cache current = null;
				if (CacheStack.Count > 0)
					current = CacheStack.Peek();
				return current;
			}
		}

		private static Stack<Cache> CacheStack
		{
			get
			{
				if (_cacheStack == null)
					_cacheStack = new Stack<Cache>(5);
				return _cacheStack;
			}
		}

		public static void Create()
		{
			var cache = new Cache();
			CacheStack.Push(cache);
		}

		public static void Destroy()
		{
			if (CacheStack.Count > 0)
				CacheStack.Pop().Dispose();
		}

		public object GetItem(Type type, string key)
		{
			return GetItem(type, key, CacheScope.Local);
		}

		public void SetItem(Type type, string key, object v)
		{
			SetItem(type, key, v, CacheScope.Local);
		}

		public void ClearItem(Type type, string key)
		{
			ClearItem(type, key, CacheScope.Local);
		}

		public object GetItem(Type type, string key, CacheScope scope)
		{
			var k = getCompositeKey(type, key, scope);
			object item;
			_cache.TryGetValue(k, out item);

		    return item;
		}

		public void SetItem(Type type, string key, object v, CacheScope scope)
		{
			// Setting the same reference again returns early, because otherwise ClearItem would
			// dispose the value about to be stored. A null v only clears the entry.
			if(v != null && ReferenceEquals(GetItem(type, key, scope), v))
				return;

			ClearItem(type, key, scope);

			if(v == null)
				return;

			_cache[getCompositeKey(type, key, scope)] = v;
		}

		public void ClearItem(Type type, string key, CacheScope scope)
		{
			var o = GetItem(type, key, scope);

			if(o != null)
				disposeItem(o);

			_cache.Remove(getCompositeKey(type, key, scope));
		}

		public object this[Type type, string key]
		{
			get { return GetItem(type, key); }
			set { SetItem(type, key, value); }
		}

		public object this[Type type, string key, CacheScope scope]
		{
			get { return GetItem(type, key, scope); }
			set { SetItem(type, key, value, scope); }
		}

		private string getCompositeKey(Type type, string key, CacheScope scope)
		{
			var compKey = key;

			// Local keys are prefixed with the type name, so type Foo and key "bar" give
			// "Foo\bar". Global uses "bar" alone, so every type shares it. Lookups ignore case.
			if (scope == CacheScope.Local)
				compKey = type.Name + @"\" + key;

			return compKey;
		}

		private void disposeItem(object o)
		{
			var item = o as IDisposable;
			if(item != null)
				item.Dispose();
			else if(Marshal.IsComObject(o))
				Utility.ReleaseComObject(o);
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!_disposed)
			{
				foreach (var k in _cache.Keys)
					disposeItem(_cache[k]);

				_cache.Clear();

				_disposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~Cache()
		{
			Dispose(false);
		}
	}
}
