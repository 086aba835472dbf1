#region Using directives

using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

#endregion

namespace Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery
{
	/// <summary>
	/// Singleton that maps entity type ids to the query element handling them.
	/// </summary>
	public class Registrar
	{
		private static readonly Registrar _instance = new Registrar();

		/// <summary>
		/// Dict[entity type id, query element].  Maps each supported entity type to the query element that handles it.
		/// </summary>
		private static readonly IDictionary<long, EntityCoreQueryElement> _entityTypeId2QueryElement;

		static Registrar()
		{
			// Entity types not listed here get no query, and TryCreateQuery returns false for
			// them.
			_entityTypeId2QueryElement = new Dictionary<long, EntityCoreQueryElement>
			{
				{ 25957, new AgendaItemQueryElement() },
				{ 38348, new PlanReviewProjectQueryElement() }
			};
		}

		private Registrar()
		{
			//empty constructor to block external users from being able to create an instance of this class
		}

		public static Registrar Instance
		{
			get
			{
				return _instance;
			}
		}

		/// <summary>
		/// Attempts to get the IProxyManager object that corresponds to the defined entity type.
		/// </summary>
		/// <param name="entityTypeId">The unique long ID assigned to a Registered Datatype</param>
		/// <returns>an instance of a proxy manager class, or null if the entity type is not registered</returns>
		public IProxyManager this[long entityTypeId]
		{
			get
			{
				EntityCoreQueryElement retVal;
				// Returns the shared registered instance, and null for unknown ids.
				_entityTypeId2QueryElement.TryGetValue(entityTypeId, out retVal);
				return retVal;
			}
		}

		internal EntityCoreQueryElement GenerateQueryElement(Session session, long entityTypeId)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(entityTypeId);
			EntityCoreQueryElement element;
			if(_entityTypeId2QueryElement.TryGetValue(entityTypeId, out element))
			{
				// This also sets the session on the shared template instance, which runs its
				// setter and any work in it.
				element.Session = session;
				// A fresh instance per call keeps per-session state from leaking between queries;
				// a parameterless constructor is required.
				var toReturn = System.Activator.CreateInstance(element.GetType()) as EntityCoreQueryElement;
				toReturn.Session = session;
				return toReturn;
			}

			return null;
		}
	}
}
