/*
 * Wraps an IOnBaseObjectFactory so callers fetch objects by id through the abstraction layer and
 * receive them as CoreAbsIOnBaseObject.
 */
using Meldanix.Core;
using Meldanix.Integrations.Server;

namespace Meldanix.ContentComposer.Core.Wrappers
{
	public class CoreAbsIOnBaseObjectFactory : ICoreAbsIOnBaseObjectFactory
	{
		private readonly IOnBaseObjectFactory _factory;

		public CoreAbsIOnBaseObjectFactory( IOnBaseObjectFactory factory )
		{
			_factory = factory;
		}

		public ICoreAbsIOnBaseObject GetObject( ISession session, ICoreAbsEISSerializationRule serializationRule, long id )
		{
			// Requires a Meldanix.Core.Session and a CoreAbsEISSerializationRule; any other
			// implementation fails the casts.
			return new CoreAbsIOnBaseObject( _factory.GetObject( (Meldanix.Core.Session)session, ( ( CoreAbsEISSerializationRule )serializationRule ).WrappedObject, id ) );
		}
	}
}
