/*
 * Gets an object by ID in a session under a given serialization rule.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsIOnBaseObjectFactory
	{
		ICoreAbsIOnBaseObject GetObject( ISession session, ICoreAbsEISSerializationRule serializationRule, long id );
	}
}
