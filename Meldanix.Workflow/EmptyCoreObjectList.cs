/*
 * Supplies one shared, always-empty ICoreObjectList for each T through Instance. Count is 0, both
 * Find overloads return the type's default, IndexOf returns -1 and the indexer throws for every
 * index. Every enumeration gets the same enumerator, whose MoveNext always returns false.
 */
using System.Collections;
using System.Collections.Generic;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
	/// <summary>
	/// Implementation of ICoreObjectList which contains no entries.
	/// </summary>
	/// <typeparam name="T">The item type.</typeparam>
	internal class EmptyCoreObjectList<T> : ICoreObjectList<T>
	{
		public static readonly ICoreObjectList<T> Instance = new EmptyCoreObjectList<T>();

		/// <summary>
		/// One enumerator can be handed out for every enumeration because it holds no state, and
		/// its Reset and Dispose do nothing.
		/// </summary>
		private static readonly IEnumerator<T> _enumerator = new Enumerator<T>();

		private EmptyCoreObjectList() { }

		#region ICoreObjectList<T> Members

		public int Count { get { return 0; } }

		public T this[int index] { get { throw new System.IndexOutOfRangeException(); } }

		public T Find(long id)
		{
			Guard.DoNotVerify(id);
			return default!;
		}

		public T Find(string name)
		{
			Guard.DoNotVerify(name);
			return default!;
		}

		public int IndexOf(T item)
		{
			Guard.DoNotVerify(item);
			return -1;
		}

		public IEnumerator<T> GetEnumerator()
		{
			return _enumerator;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _enumerator;
		}

		#endregion

		private class Enumerator<T1> : IEnumerator<T1>
		{
			public Enumerator() { }

			public T1 Current { get { return default!; } }

			object IEnumerator.Current { get { return null!; } }

			public void Dispose() { }

			public bool MoveNext() { return false; }

			public void Reset() { }
		}
	}
}
