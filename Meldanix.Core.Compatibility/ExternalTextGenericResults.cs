/*
 * Adapts ExternalTextQueryResults to IGenericResults. MoveNext advances the search results and
 * raises CreateElement to turn each hit into a Telement. The display columns are the fixed set
 * from ExternalTextDisplayColumns. Refresh and SortResults do nothing, and RefreshCount reports
 * -1. Only the first Dispose call disposes the wrapped results.
 */
using System;
using Meldanix.Core.Text;

namespace Meldanix.Core.Compatibility
{
	internal class ExternalTextGenericResults<Telement, TelementList> :
		IGenericResults<Telement,TelementList>, IDisposable
		where Telement : class, ICompatibleElement, new()
		where TelementList : class, ICompatibleElementList, new()
	{
		private Session _session;
		private Meldanix.Core.Text.ExternalTextQueryResults _results;
		private Telement _current;
		internal event CreateElementEvent<ITextSearchItem, Telement> CreateElement;
		private bool _isDisposed;

		internal ExternalTextGenericResults(Session session, Meldanix.Core.Text.ExternalTextQueryResults results)
		{
			_session = session;
			_results = results;
		}

		#region IResults<Telement,TelementList> Implementation

		public Telement Current
		{
			get { return _current; }
		}

		public bool MoveNext()
		{
			// At the end, Current keeps the last element rather than being cleared.
			if ( !_results.MoveNext() )
				return false;

			ExternalTextQueryItem xTextItem = _results.Current as ExternalTextQueryItem;
			// CreateElement must have a handler, as ExternalTextGenericQuery.Execute attaches;
			// invoking the event with none throws NullReferenceException. A hit that is not an
			// ExternalTextQueryItem reaches the handler as null.
			_current = CreateElement(_session, xTextItem);

			return true;
		}

		public QueryDisplayItemList DisplayItems
		{
			get
			{
				return ExternalTextDisplayColumns.ExternalTextDisplayItemList;
			}
		}

		public Session Session
		{
			get { return _session; }
		}

		public void Refresh()
		{
		}

		public long RefreshCount()
		{
			// Reports -1 instead of a count.
			return -1;
		}

		public void SortResults(QueryDisplayItem item, DisplayItemOrder order)
		{
		}

		#endregion

		#region IDisposable Pattern

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool isDisposing)
		{
			if ( !_isDisposed )
			{
				if ( isDisposing )
				{
					_results.Dispose();
				}
				_isDisposed = true;
			}
		}

		#endregion
	}
}
