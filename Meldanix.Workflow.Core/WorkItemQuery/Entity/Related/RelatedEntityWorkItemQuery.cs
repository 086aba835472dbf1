using System.Collections.Generic;
using Meldanix.Entity;
using Meldanix.Workflow.CoreAbstractions.Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.WorkItemQuery.Query;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Portfolios;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.Related
{
	/// <summary>
	/// Thin wrapper that builds the related-entity query once and runs it for each primary item.
	/// </summary>
	internal class RelatedEntityWorkItemQuery : IRelatedWorkItemQuery
	{
		private readonly RelatedEntityQuery _relatedEntityQuery;

		#region Constructors

		/// <summary>
		/// Constructs an instance of a RelatedEntityWorkItemQuery Object.
		/// </summary>
		/// <param name="session">ISession object.  Can't be null.</param>
		/// <param name="relation">IPortfolioRelation object.  Can't be null.</param>
		/// <param name="options">IRelatedItemQueryOptions object.  Can't be null.</param>
		public RelatedEntityWorkItemQuery(ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(relation, nameof(relation));
			Guard.VerifyArgumentNotNull(options, nameof(options));
			// The query is built once here from the session, relation and options and reused by
			// every GetWorkItems call.
			_relatedEntityQuery = new RelatedEntityQuery(session, relation, options);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the related work items result according to the related entity type query definition.
		/// </summary>
		/// <param name="primary">Primary work item to find the related items.</param>
		/// <param name="substituteItems">An enumerable collection of <see cref="IWorkItem"/> that will be a substitute work items,
		/// if any one of these work items is same as the related items results. </param>
		/// <returns>An <see cref="IRelatedWorkItemResults"/> object that contains the instances of related entities.</returns>
		public IRelatedWorkItemResults GetWorkItems(IWorkItem primary, IEnumerable<IWorkItem> substituteItems)
		{
			Guard.DoNotVerify(primary);
			Guard.DoNotVerify(substituteItems);
			return _relatedEntityQuery.Execute(primary, substituteItems);
		}

		/// <summary>
		/// Returns the related work items result according to the related entity type query definition.
		/// </summary>
		/// <param name="primary">Primary work item to find the related items.</param>
		/// <returns>An <see cref="IRelatedWorkItemResults"/> object that contains the instances of related entities.</returns>
		public IRelatedWorkItemResults GetWorkItems(IWorkItem primary)
		{
			Guard.DoNotVerify(primary);
			// An empty sequence, not null, is passed, so every row is returned unchanged.
			return _relatedEntityQuery.Execute(primary, System.Linq.Enumerable.Empty<IWorkItem>());
		}

		#endregion
	}
}
