using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Portfolios
{
    /// <summary>
    /// The work items a primary item reaches through a set of portfolio relations. Each relation
    /// whose source is the primary's type (and class, when the relation names one) is queried
    /// through the work item meta service of its target type; the results are read one relation
    /// after another.
    /// </summary>
    internal class PortfolioResults : IPortfolioResults
    {
        private readonly Session _session;
        private readonly IWorkItem _primary;
        private readonly PortfolioRelationList _relations;
        private readonly RelatedItemQueryOptions _options;
        private readonly IWorkItemMetaService _workItemMetaService;
        private readonly List<IRelatedWorkItemResults> _results = new List<IRelatedWorkItemResults>();
        private static readonly ICoreObjectList<ICoreAbsQueryDisplayItem> _emptyDisplayItems = new CoreObjectList<ICoreAbsQueryDisplayItem>();
        private int _resultIndex;
        private bool _isDisposed;

        public PortfolioResults(Session session, IWorkItem primary, PortfolioRelationList relations, RelatedItemQueryOptions options)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(primary, nameof(primary));
            Guard.VerifyArgumentNotNull(relations, nameof(relations));
            Guard.VerifyArgumentNotNull(options, nameof(options));

            _session = session;
            _primary = primary;
            _relations = relations;
            _options = options;
            _workItemMetaService = ServiceProvider.GetRequiredService<IWorkItemMetaService>();
        }

        /// <summary>
        /// Runs every relation that applies to the primary item and returns this object over all
        /// their results. Of the substitute items, each relation gets those of its source type and
        /// class; with none given, the primary alone is used.
        /// </summary>
        public IRelatedWorkItemResults GetItems(IEnumerable<IWorkItem> substituteItems)
        {
            Guard.DoNotVerify(substituteItems);

            _results.Clear();
            foreach (PortfolioRelation relation in _relations.Where(o => IsSource(o, _primary)))
            {
                _results.Add(Query(relation, substituteItems));
            }
            Reset();
            return this;
        }

        /// <summary>
        /// The results of each relation by its ID; a relation that does not apply to the primary
        /// item has an empty result.
        /// </summary>
        public Dictionary<long, IRelatedWorkItemResults> GetAllItems()
        {
            var allItems = new Dictionary<long, IRelatedWorkItemResults>();
            foreach (PortfolioRelation relation in _relations)
            {
                allItems[relation.ID] = IsSource(relation, _primary)
                    ? Query(relation, null)
                    : new EmptyRelatedWorkItemResults();
            }
            return allItems;
        }

        private IRelatedWorkItemResults Query(PortfolioRelation relation, IEnumerable<IWorkItem> substituteItems)
        {
            var query = _workItemMetaService.CreateRelatedItemsQuery(_session, relation, _options);
            List<IWorkItem> substitutes = substituteItems?.Where(o => o != null && IsSource(relation, o)).ToList();
            return substitutes != null && substitutes.Count > 0
                ? query.GetWorkItems(_primary, substitutes)
                : query.GetWorkItems(_primary);
        }

        private static bool IsSource(PortfolioRelation relation, IWorkItem item)
        {
            return (relation.SourceWorkItemType == WorkItemType.All || relation.SourceWorkItemType == item.WorkItemType)
                && (relation.SourceWorkItemClassID == 0L || relation.SourceWorkItemClassID == item.ClassID);
        }

        public bool HasItems
        {
            get { return _results.Any(o => o.HasWorkItems); }
        }

        public bool HasWorkItems
        {
            get { return HasItems; }
        }

        public IWorkItem Current
        {
            get { return _resultIndex < _results.Count ? _results[_resultIndex].Current : null; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        /// <summary>
        /// Moves through the current relation's results, then on to the next relation's.
        /// </summary>
        public bool MoveNext()
        {
            while (_resultIndex < _results.Count)
            {
                if (_results[_resultIndex].MoveNext())
                {
                    return true;
                }
                _resultIndex++;
            }
            return false;
        }

        public void Reset()
        {
            _resultIndex = 0;
            foreach (IRelatedWorkItemResults results in _results)
            {
                results.Reset();
            }
        }

        /// <summary>
        /// The object is its own enumerator, as the other related results are.
        /// </summary>
        public IEnumerator<IWorkItem> GetEnumerator()
        {
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this;
        }

        /// <summary>
        /// The columns of the first relation's results; none when no relation applied.
        /// </summary>
        public ICoreObjectList<ICoreAbsQueryDisplayItem> DisplayItems
        {
            get { return _results.Count > 0 ? _results[0].DisplayItems : _emptyDisplayItems; }
        }

        public void SaveDisplayColumns(ISession session, long seqNumber, long width, long groupSequenceNumber)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(seqNumber);
            Guard.DoNotVerify(width);
            Guard.DoNotVerify(groupSequenceNumber);

            // Results of several relations share no single set of columns to save.
            throw new NotSupportedException();
        }

        public void SortResults(ICoreAbsQueryDisplayItem item, DisplayItemOrder order)
        {
            Guard.DoNotVerify(item);
            Guard.DoNotVerify(order);

            foreach (IRelatedWorkItemResults results in _results)
            {
                results.SortResults(item, order);
            }
        }

        public void Dispose()
        {
            if (!_isDisposed)
            {
                _isDisposed = true;
                foreach (IRelatedWorkItemResults results in _results)
                {
                    results.Dispose();
                }
            }
        }
    }
}
