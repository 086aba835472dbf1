/*
 * Serializer options to which related documents can be added.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsSerializerOptions
	{
		void AddRelatedDocument( IDocument document );
	}
}
