/*
 * Picks the object factory that handles a given numeric object type.
 */
namespace Meldanix.ContentComposer
{
	public interface ICoreAbsOnbaseObjectFactoryProvider
	{
		ICoreAbsIOnBaseObjectFactory GetOnBaseObjectFactory( long objectType );
	}
}
