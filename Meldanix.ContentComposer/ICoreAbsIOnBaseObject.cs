/*
 * An object that builds its message content from a serialization rule and serializer options.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsIOnBaseObject
	{
		ICoreAbsIMessageContent GetMessageContent( ISession session, ICoreAbsEISSerializationRule serializationRule, ICoreAbsSerializerOptions serializerOptions );
	}
}
