/*
 * An MWS system in the form GetSystems returns it: name, description and OID.
 */
namespace Meldanix.ContentComposer
{
	public interface IMWSSystem
	{
		string Name { get; }

		string Description { get; }

		string OID { get; }
	}
}
