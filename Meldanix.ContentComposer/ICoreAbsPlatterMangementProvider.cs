/*
 * Creates the page stream access object bound to a session.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsPlatterMangementProvider
	{
		ICoreAbsPlatterManagement Create( ISession session );
	}
}
