using System.Collections;
using System.Linq;
using Meldanix.Common.Core.Repository;
using Meldanix.Core;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Shared;
using System.Collections.Generic;
using System;
using Meldanix;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Portfolios;

namespace Meldanix.Workflow.Core.Portfolios
{
	/// <summary>
	/// Represents a mechanism for querying a <see cref="IPortfolioType">portfolio type</see>.
	/// </summary>
	/// <threadsafety static="false" instance="false" />
	public class PortfolioQuery
	{
		/// <summary>
		/// Set only by GetItems(primary, substituteitems) and never cleared, so a later
		/// GetItems(primary) call on the same instance reuses the last substitute items passed in.
		/// </summary>
		private IEnumerable<IWorkItem> _substituteItems;
		/// <summary>
		/// Filled once in a constructor and not changed by this class after that; every query built
		/// from this instance runs against the same relations.
		/// </summary>
		private readonly PortfolioRelationList _portfolioRelations = new PortfolioRelationList();
		private readonly Session _session;
		private readonly RelatedItemQueryOptions _options;

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioQuery"/> class.
		/// </summary>
		/// <param name="session">The session to use to query portfolio data.</param>
		/// <param name="portfolioType">The portfolio type to query.</param>
		/// <param name="options">The options to filter the relationship query on.</param>
		/// <param name="allowedRelations">An enumeration of relation ids to allow the query to perform.</param>
		/// <exception cref="ArgumentNullException">The <paramref name="session"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="portfolioType"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="InvalidConfigurationException"><paramref name="portfolioType"/> does not have any <see cref="PortfolioType.Relations">relations</see> configured.</exception>
		/// <exception cref="InvalidConfigurationException">No valid relations found for the specified portfolio type.</exception>
		public PortfolioQuery(ISession session, PortfolioType portfolioType, RelatedItemQueryOptions options, IEnumerable<long> allowedRelations)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(portfolioType, nameof(portfolioType));
			Guard.VerifyArgumentNotNull(options, nameof(options));
			Guard.DoNotVerify(allowedRelations);

			// Checked before filtering so the error can say the portfolio type has no relations at
			// all, rather than that the filter removed them all.
			if (!portfolioType.Relations.HasItems())
			{
				throw new InvalidConfigurationException($"No relations are configured for portfolio type {portfolioType}");
			}

			// A null or empty allowedRelations means no filter, so every configured relation is
			// used. A non-empty set keeps only matching IDs; for example, IDs {3, 9} against
			// relations 3, 5 and 7 keep only relation 3.
			IEnumerable<PortfolioRelation> relations = allowedRelations != null && allowedRelations.HasItems()
				? portfolioType.Relations.Where(o => allowedRelations.Contains(o.ID))
				: portfolioType.Relations;

			_portfolioRelations.AddRange(relations);

			// Reached when allowedRelations names only IDs the portfolio type does not have, so
			// the query would have nothing to run.
			if (!_portfolioRelations.HasItems())
			{
				throw new InvalidConfigurationException($"No valid relations found for portfolio type {portfolioType}");
			}

			// The cast throws InvalidCastException for an ISession that is not an
			// Meldanix.Core.Session. It runs after the relation checks, so configuration errors are
			// reported first.
			_session = (Meldanix.Core.Session)session;
			_options = options;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortfolioQuery"/> class.
		/// </summary>
		/// <param name="session">The session to use to query portfolio data.</param>
		/// <param name="portfolioTypeIn">The portfolio type to query.</param>
		/// <param name="options">The options to filter the relationship query on.</param>
		/// <param name="allowedSourceContentTypes">An enumeration of <see cref="WorkItemType">work item types</see> to allow the
		/// query to use as source data (<see cref="PortfolioRelation.SourceWorkItemType"/>).</param>
		/// <param name="allowedTargetContentTypes">An enumeration of <see cref="WorkItemType">work item types</see> to allow the
		/// query to use as target data (<see cref="PortfolioRelation.TargetWorkItemType"/>).</param>
		/// <exception cref="ArgumentNullException">The <paramref name="session"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="portfolioTypeIn"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="options"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="allowedSourceContentTypes"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="allowedTargetContentTypes"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="InvalidConfigurationException"><paramref name="portfolioTypeIn"/> does not have any <see cref="PortfolioType.Relations">relations</see> configured.</exception>
		/// <exception cref="InvalidConfigurationException"><paramref name="portfolioTypeIn"/> does not have any <see cref="PortfolioType.Relations">relations</see>
		/// with valid source and target content types.</exception>
		public PortfolioQuery(
			ISession session,
			Meldanix.Workflow.Portfolios.IPortfolioType portfolioTypeIn,
			RelatedItemQueryOptions options,
			IEnumerable<WorkItemType> allowedSourceContentTypes,
			IEnumerable<WorkItemType> allowedTargetContentTypes
			)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(portfolioTypeIn, nameof(portfolioTypeIn));
			Guard.VerifyArgumentNotNull(options, nameof(options));
			Guard.VerifyArgumentNotNull(allowedSourceContentTypes, nameof(allowedSourceContentTypes));
			Guard.VerifyArgumentNotNull(allowedTargetContentTypes, nameof(allowedTargetContentTypes));

			// The cast throws InvalidCastException when portfolioTypeIn is an IPortfolioType that
			// is not a PortfolioType.
			PortfolioType portfolioType = (PortfolioType)portfolioTypeIn;
			if (!portfolioType.Relations.HasItems())
			{
				throw new InvalidConfigurationException($"No relations configured for portfolio type {portfolioType}");
			}

			// When both lists contain WorkItemType.All, every relation is taken without reading
			// its source or target type. This skips the getters, which throw
			// InvalidOperationException on a stored type the meta service rejects.
			if (allowedSourceContentTypes.Contains(WorkItemType.All) && allowedTargetContentTypes.Contains(WorkItemType.All))
			{
				_portfolioRelations.AddRange(portfolioType.Relations);
			}
			else
			{
				// A relation with an invalid stored source or target type throws
				// InvalidOperationException while this filter runs, instead of being skipped.
				_portfolioRelations.AddRange(
					portfolioType.Relations.Where(
						o => this.validPortfolioRelation(o, allowedSourceContentTypes, allowedTargetContentTypes)
						)
					);
			}

			// An empty result here means the allowed types rule out every configured relation.
			if (!_portfolioRelations.HasItems())
			{
				throw new InvalidConfigurationException($"No relations with valid source and target content type configured for portfolio type {portfolioType}");
			}

			// The cast runs after validation, as in the first constructor.
			_session = (Meldanix.Core.Session)session;
			_options = options;
		}

		/// <summary>
		///	Initializes a new instance of the <see cref="PortfolioQuery"/> class.
		/// </summary>
		/// <param name="session">Portfolio relation data.</param>
		/// <param name="portfolioRelation">The <see cref="PortfolioRelation"/> to base the query on.</param>
		/// <param name="options">The options to filter the relationship query on.</param>
		/// <param name="allowedSourceContentTypes">An enumeration of <see cref="WorkItemType">work item types</see> to allow the
		/// query to use as source data (<see cref="PortfolioRelation.SourceWorkItemType"/>).</param>
		/// <param name="allowedTargetContentTypes">An enumeration of <see cref="WorkItemType">work item types</see> to allow the
		/// query to use as target data (<see cref="PortfolioRelation.TargetWorkItemType"/>).</param>
		/// <exception cref="ArgumentNullException">The <paramref name="session"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="portfolioRelation"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="options"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="allowedSourceContentTypes"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentNullException">The <paramref name="allowedTargetContentTypes"/> parameter is <see langword="null"/>.</exception>
		/// <exception cref="InvalidConfigurationException">The <paramref name="portfolioRelation"/> parameter does not have a valid source or target content type.</exception>
		public PortfolioQuery(
			Meldanix.Core.Session session,
			PortfolioRelation portfolioRelation,
			RelatedItemQueryOptions options,
			IEnumerable<WorkItemType> allowedSourceContentTypes,
			IEnumerable<WorkItemType> allowedTargetContentTypes
			)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(portfolioRelation, nameof(portfolioRelation));
			Guard.VerifyArgumentNotNull(options, nameof(options));
			Guard.VerifyArgumentNotNull(allowedSourceContentTypes, nameof(allowedSourceContentTypes));
			Guard.VerifyArgumentNotNull(allowedTargetContentTypes, nameof(allowedTargetContentTypes));

			// A single relation is accepted only when validPortfolioRelation passes; if it fails
			// the constructor throws and does not fall back to other relations.
			if (!this.validPortfolioRelation(portfolioRelation, allowedSourceContentTypes, allowedTargetContentTypes))
			{
				throw new InvalidConfigurationException(
					$"Portfolio relation {portfolioRelation}, invalid content type (source) {portfolioRelation.SourceWorkItemType} (target) {portfolioRelation.TargetWorkItemType}"
				);
			}

			// This constructor takes a Session directly, so no cast is needed.
			_portfolioRelations.Add(portfolioRelation);
			_session = session;
			_options = options;
		}

		/// <summary>
		/// Gets the list of <see cref="PortfolioRelation">portfolio type relations</see>
		/// that have been configured for this query.
		/// </summary>
		public PortfolioRelationList PortfolioRelations
		{
			get
			{
				return _portfolioRelations;
			}
		}

		/// <summary>
		/// Returns a collection of <see cref="IRelatedWorkItem"/> objects based on the
		/// specified <see cref="IWorkItem">primary work item</see> and associated with the 
		/// <see cref="PortfolioRelation">relation configurations</see> and
		/// <see cref="PortfolioRelation.Mappings">mappings</see>.
		/// </summary>
		/// <param name="primary">The primary <see cref="IWorkItem"/> that relationships will be
		/// based on.</param>
		/// <param name="substituteitems">A collection of <see cref="IWorkItem"/> objects to use to modify the related
		/// item query. The primary item relationships will be substituted with information from
		/// the specified work items if for each specified work item the primary content type 
		/// matches <see cref="PortfolioRelation.SourceWorkItemType"/> and the class ID
		/// is either not required or matches <see cref="PortfolioRelation.SourceWorkItemClassID"/>.</param>
		/// <returns>An <see cref="IEnumerable{T}"/> object.</returns>
		public IRelatedWorkItemResults GetItems(IWorkItem primary, IEnumerable<IWorkItem> substituteitems)
		{
			// A null primary is not rejected here; the overload it calls throws
			// ArgumentNullException for it.
			Guard.DoNotVerify(primary);
			Guard.DoNotVerify(substituteitems);

			// The substitute items are stored on the instance, so they stay in effect for later
			// calls to GetItems(primary).
			_substituteItems = substituteitems;
			return GetItems(primary);
		}

		/// <summary>
		/// Returns a collection of <see cref="IRelatedWorkItem"/> objects based on the
		/// specified <see cref="IWorkItem">primary work item</see> and associated with the 
		/// <see cref="PortfolioRelation">relation configurations</see> and
		/// <see cref="PortfolioRelation.Mappings">mappings</see>.
		/// </summary>
		/// <param name="primary">The primary <see cref="IWorkItem"/> that relationships will be
		/// based on.</param>
		/// <returns>An <see cref="IEnumerable{T}"/> object.</returns>
		/// <exception cref="ArgumentNullException">The <paramref name="primary"/> parameter is <see langword="null"/>.</exception>
		public IRelatedWorkItemResults GetItems(IWorkItem primary)
		{
			Guard.VerifyArgumentNotNull(primary, nameof(primary));

			// A new PortfolioResults is built for each call, so no results carry over between
			// primaries except through _substituteItems.
			PortfolioResults results = new PortfolioResults(_session, primary, _portfolioRelations, _options);
			return results.GetItems(_substituteItems);
		}

		/// <summary>
		/// Returns a dictionary of results where each key is a unique id associated with
		/// the work item field or alias mapping id and the value is a results object that
		/// can be enumerated to determine the specific work item types.
		/// </summary>
		public Dictionary<long, IRelatedWorkItemResults> GetAllItems(IWorkItem primary)
		{
			Guard.VerifyArgumentNotNull(primary, nameof(primary));

			// Substitute items are not passed here; GetAllItems always works from the primary item
			// alone.
			PortfolioResults results = new PortfolioResults(_session, primary, _portfolioRelations, _options);
			return results.GetAllItems();
		}

		/// <summary>
		/// WorkItemType.All in one list means that side is not checked. For example, source {All}
		/// and target {Case} accepts any relation whose target is Case, whatever its source.
		/// </summary>
		private bool validPortfolioRelation(PortfolioRelation relation, IEnumerable<WorkItemType> allowedSourceContentTypes, IEnumerable<WorkItemType> allowedTargetContentTypes)
		{
			Guard.VerifyArgumentNotNull(relation, "relation");
			Guard.VerifyArgumentNotNull(allowedSourceContentTypes, "allowedSourceContentTypes");
			Guard.VerifyArgumentNotNull(allowedTargetContentTypes, "allowedTargetContentTypes");

			// Both lists holding All accepts any relation without reading its type getters.
			bool valid = allowedSourceContentTypes.Contains(WorkItemType.All) && allowedTargetContentTypes.Contains(WorkItemType.All);
			if (!valid)
			{
				if (allowedSourceContentTypes.Contains(WorkItemType.All))
				{
					valid = allowedTargetContentTypes.Contains(relation.TargetWorkItemType);
				}
				else if (allowedTargetContentTypes.Contains(WorkItemType.All))
				{
					valid = allowedSourceContentTypes.Contains(relation.SourceWorkItemType);
				}
				else
				{
					// With no All on either side, the relation's source and target must each
					// appear in their own list. An empty list therefore rejects every relation.
					valid = allowedSourceContentTypes.Contains(relation.SourceWorkItemType) && allowedTargetContentTypes.Contains(relation.TargetWorkItemType);
				}
			}

			return valid;
		}
	}
}
