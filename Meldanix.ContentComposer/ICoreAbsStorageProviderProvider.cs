/*
 * Creates a document storage provider bound to a session.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsStorageProviderProvider
	{
		ICoreAbsStorageProvider Create( ISession session );
	}
}
