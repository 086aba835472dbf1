/*
 * Steps an index over a fixed result list. On each read of Current it swaps in a substitute with
 * the same ID when one exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.Related
{
	internal class RelatedEntityResultsEnumerator : IEnumerator<RoutableEntityItem>
	{
		#region Private fields

		private readonly List<RoutableEntityItem> _results;
		private readonly IEnumerable<RoutableEntityItem> _substituteItems;
		/// <summary>
		/// -1 means before the first item; MoveNext raises the index first, then compares it with
		/// the count.
		/// </summary>
		private int _cursorIndex = -1;

		#endregion

		#region Constructor(s)

		public RelatedEntityResultsEnumerator(List<RoutableEntityItem> results, IEnumerable<RoutableEntityItem> substituteItems)
		{
			Guard.DoNotVerify(results);
			Guard.DoNotVerify(substituteItems);
			_results = results;
			_substituteItems = substituteItems;
		}

		#endregion

		#region Public methods

		public void Dispose()
		{
			// Not needed for our purposes.  No resources to free.
		}

		public bool MoveNext()
		{
			_cursorIndex++;
			// With 2 results, three calls return true, true, false. Each later call keeps raising
			// the index and returning false.
			return _cursorIndex < _results.Count;
		}

		public void Reset()
		{
			_cursorIndex = -1;
		}

		#endregion

		#region IEnumerator<RoutableEntityItem> Members

		public RoutableEntityItem Current
		{
			get
			{
				return getCurrentAsRoutableProxy();
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return getCurrentAsRoutableProxy();
			}
		}

		private RoutableEntityItem getCurrentAsRoutableProxy()
		{
			// Reading past the end throws InvalidOperationException; reading before the first
			// MoveNext returns null.
			if (_cursorIndex >= _results.Count)
			{
				throw new InvalidOperationException();
			}
			if (_cursorIndex < 0)
			{
				return null;
			}
			var item = _results[_cursorIndex];
			if (_substituteItems != null)
			{
				var proxy = item;
				// A linear scan on every read: the first substitute with a matching ID wins,
				// otherwise the original item is returned.
				item = _substituteItems.FirstOrDefault(e => e.ID == proxy.ID) ?? proxy;
			}
			return item;
		}
		#endregion
	}
}
