/*
 * Wraps one entity query element as the query state's primary element. The instance built by the
 * factory is handed back whenever the query asks for it.
 */
using Meldanix.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
	/// <summary>
	/// A core query state for doing core queries on entities.
	/// </summary>
	internal class EntityCoreQueryState : QueryState
	{
		private readonly EntityCoreQueryElement _queryElement;

		#region Internal constructors

		/// <summary>
		/// Stores the element twice: as PrimaryElement for the base QueryState, and in a typed
		/// field for QueryElement.
		/// </summary>
		internal EntityCoreQueryState(EntityCoreQueryElement queryElement)
		{
			Guard.DoNotVerify(queryElement);
			_queryElement = queryElement;
			PrimaryElement = queryElement;
		}

		#endregion

		#region Properties

		internal EntityCoreQueryElement QueryElement
		{
			get
			{
				return _queryElement;
			}
		}

		#endregion

		#region Overrides

		public override IQueryElement CreatePrimaryQueryElement(Session session, QueryClauseDescription qcd)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(qcd);
			// Ignores session and qcd and returns the stored instance, so every call yields the
			// same object.
			return _queryElement;
		}

		#endregion
	}
}
