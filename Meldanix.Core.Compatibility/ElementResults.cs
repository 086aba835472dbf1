/*
 * Wraps an IGenericResults and exposes it as a forward-only IEnumerator of elements, with two
 * flags deciding whether its members may still be used. Every member that reads the wrapped
 * results first calls checkAllowAccess, which throws ObjectDisposedException after Dispose.
 * SortResults sorts the shared underlying results in place and returns a new wrapper over them.
 * After that, this wrapper stays readable but no longer disposes the results.
 */
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common;

namespace Meldanix.Core.Compatibility
{
	public sealed class ElementResults<Telement, TelementList> : IEnumerator<Telement>
		where Telement : class, ICompatibleElement, new()
		where TelementList : class, ICompatibleElementList, new()
	{
		private IGenericResults<Telement, TelementList> _results;
		private bool _isInaccessible;
		private bool _overrideAllowAccess;

		internal ElementResults(IGenericResults<Telement, TelementList> results)
		{
			_results = results;
			_overrideAllowAccess = false;
		}

		public IGenericResults<Telement, TelementList> Results
		{
			get
			{
				checkAllowAccess();
				return _results;
			}
		}

		#region IEnumerator<Telement> Members

		public Telement Current
		{
			get
			{
				checkAllowAccess();
				return _results.Current;
			}
		}

		void System.Collections.IEnumerator.Reset()
		{
			throw new NotImplementedException();
		}

        object System.Collections.IEnumerator.Current
		{
			get
			{
				checkAllowAccess();
				return _results.Current;
			}
		}

		public bool MoveNext()
		{
			checkAllowAccess();
			return _results.MoveNext();
		}

		public TList MoveNext<TList>(long count) where TList : IList<Telement>, new()
		{
			// The count is checked before advancing, so no item is consumed beyond the limit. For
			// example, count 3 with two items left returns two, and a count of 0 or less returns
			// an empty list without advancing.
			TList list = new TList();
			for (int i = 0; i < count && this.MoveNext(); i++ )
			{
				list.Add(this.Current);
			}
			return list;
		}

		#endregion

		public QueryDisplayItemList DisplayColumns
		{
			get
			{
				checkAllowAccess();
				return _results.DisplayItems;
			}
		}

		public void SaveDisplayColumns(Session session, long sequenceNum, long width)
		{
			// Convert throws for result types other than document or cross-reference results. It
			// also reads Results, so this call throws after Dispose.
			DocumentResults docResults = ElementQueryUtility.Convert<Telement, TelementList>(this);
			if (docResults != null)
			{
				// -1 keeps the column's configured group sequence.
				docResults.SaveDisplayColumns(session, sequenceNum, width, -1);
			}
		}

		public void Refresh()
		{
			checkAllowAccess();
			_results.Refresh();
		}

		public long RefreshCount()
		{
			checkAllowAccess();
			return _results.RefreshCount();
		}

		public ElementResults<Telement, TelementList> SortResults(QueryDisplayItem item, DisplayItemOrder order)
		{
			checkAllowAccess();
			_results.SortResults(item, order);

			// Setting both flags keeps this wrapper usable but turns its Dispose into a no-op,
			// leaving disposal of the shared results to the returned wrapper.
			_isInaccessible = true;
			_overrideAllowAccess = true;

			return new ElementResults<Telement,TelementList>(_results);
		}

		private void checkAllowAccess()
		{
			if (_isInaccessible && !_overrideAllowAccess)
				throw new ObjectDisposedException("ElementResults", "ElementsResults has been sorted or disposed");
		}

		#region IDisposable Members

		public void Dispose()
		{
			// Only the first Dispose, on a wrapper that was never sorted, disposes the results.
			// Afterwards the cleared override makes every guarded member throw.
			if (!_isInaccessible)
			{
				_results.Dispose();
				_isInaccessible = true;
				_overrideAllowAccess = false;
			}
		}

		#endregion
	
		#region IEnumerable<Telement> Members

		public IEnumerator<Telement> GetEnumerator()
		{
			throw new NotImplementedException();
		}

		#endregion
	}
}
