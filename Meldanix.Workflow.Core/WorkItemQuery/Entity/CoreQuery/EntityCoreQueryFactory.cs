using Meldanix.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
	/// <summary>
	/// Class for generating a query based on a document type id.  This factory encapsulates the logic
	/// about how and why to generate the query.
	/// </summary>
	internal static class EntityCoreQueryFactory
	{
		/// <summary>
		/// Tries to create a query for the specified session and entity type id.  If successful, returns true and puts query in the out param.
		/// Successful == at least one of the registries knows about the entity type id.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="entityTypeId">The entity type id</param>
		/// <param name="query">out param of the query, could be null if there was not a query found for entityTypeID.</param>
		/// <returns>True if a query element is present, false o w.</returns>
		internal static bool TryCreateQuery(ISession session, long entityTypeId, out EntityCoreQuery query)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(entityTypeId);
			EntityCoreQueryState state;
			if (TryCreateQueryState(session, entityTypeId, out state))
			{
				// The cast assumes the session is the concrete Session type; any other ISession
				// implementation throws here.
				query = new EntityCoreQuery((Session)session, state);
				return true;
			}

			query = null;
			return false;
		}

		/// <summary>
		/// Tries to create a query state for the specified session and entity type id.  If successful, returns true and puts query state in the out param.
		/// Successful == at least one of the registries knows about the entity type id.
		/// </summary>
		/// <param name="session">The session</param>
		/// <param name="entityTypeId">The entity type id</param>
		/// <param name="state">out param of the query state, could be null if there was not a query state found for dtID.</param>
		/// <returns>True if a query element is present, false o w.</returns>
		internal static bool TryCreateQueryState(ISession session, long entityTypeId, out EntityCoreQueryState state)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(entityTypeId);
			// Null means the entity type is not registered, which is the only false path.
			var element = Registrar.Instance.GenerateQueryElement((Session)session, entityTypeId);
			if (element != null)
			{
				state = new EntityCoreQueryState(element);
				return true;
			}

			state = null;
			return false;
		}
	}
}
