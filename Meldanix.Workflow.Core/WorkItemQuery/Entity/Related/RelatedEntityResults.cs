/*
 * Presents entity query results as related work items, acting as both the enumerable and its own
 * enumerator. Each GetEnumerator call replaces the shared enumerator field. After that, MoveNext,
 * Current and Reset on this object follow the enumerator created most recently. The display and
 * sort members change nothing and return fixed values.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Versioning;

using Meldanix.Common.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Entity;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Results = Meldanix.Entity.Results;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.Related
{
	internal class RelatedEntityResults : IRelatedWorkItemResults, IEnumerator<IWorkItem>, IWorkItemDisplay
	{
		#region Private fields

		/// <summary>
		/// Static and shared by every instance; DisplayItems returns this same empty list every
		/// time.
		/// </summary>
		private static readonly ICoreObjectList<ICoreAbsQueryDisplayItem> _emptyDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>();
		private readonly List<RoutableEntityItem> _entities;
		private readonly IEnumerable<RoutableEntityItem> _substituteItems;
		private RelatedEntityResultsEnumerator _enumerator;
		#endregion

		#region Constructor(s)

		public RelatedEntityResults(Meldanix.Entity.Results results, IEnumerable<IWorkItem> substituteItems)
		{
			Guard.DoNotVerify(results);
			Guard.DoNotVerify(substituteItems);

			_entities = results.ToRoutableItemList();
			// Only substitutes that are RoutableEntityItem are kept. A null argument leaves the
			// field null, which the enumerator treats as no substitution.
			_substituteItems = substituteItems?.OfType<RoutableEntityItem>();
			// Created here so MoveNext and Current work even before GetEnumerator is called.
			_enumerator = new RelatedEntityResultsEnumerator(_entities, _substituteItems);
		}

		#endregion

		#region Public methods

		public void Dispose()
		{
			_enumerator.Dispose();
		}

		public IEnumerator<IWorkItem> GetEnumerator()
		{
			// A fresh enumerator starts before the first item each time, and it also becomes the
			// one this object's own MoveNext uses.
			_enumerator = new RelatedEntityResultsEnumerator(_entities, _substituteItems);
			return _enumerator;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public bool MoveNext()
		{
			return _enumerator.MoveNext();
		}

		public void Reset()
		{
			_enumerator.Reset();
		}

		#endregion

		#region IEnumerator<IWorkItem> Members

		public IWorkItem Current
		{
			get
			{
				return _enumerator.Current;
			}
		}

		object IEnumerator.Current
		{
			get
			{
				return _enumerator.Current;
			}
		}

		#endregion

		#region IWorkItemDisplay Members

		public bool HasWorkItems
		{
			get
			{
				// Looks only at the query results, not at the substitutes.
				return _entities.Any();
			}
		}

		public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
		{
			get
			{
				return _emptyDisplayItems;
			}
		}

		public void SaveDisplayColumns(ISession session, long sequenceNum, long width, long groupSequenceNum)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(sequenceNum);
			Guard.DoNotVerify(width);
			Guard.DoNotVerify(groupSequenceNum);
			//nothing to do, this is a related results so no side effects are needed
		}

		public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
		{
			Guard.DoNotVerify(item);
			//We assume that the results we are being passed are already sorted.  So we do nothing.
		}
		#endregion
	}
}
