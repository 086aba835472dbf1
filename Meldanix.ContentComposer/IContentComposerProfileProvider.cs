/*
 * Loads a profile by its ID through the given session.
 */
namespace Meldanix.ContentComposer
{
	public interface IContentComposerProfileProvider
	{
		IContentComposerProfile FromID( ISession session, long id );
	}
}
