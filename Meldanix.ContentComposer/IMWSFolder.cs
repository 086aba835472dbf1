/*
 * An MWS folder with a name, an OID and a type. GetAllBundles returns bundles in this form.
 */
namespace Meldanix.ContentComposer
{
	public interface IMWSFolder
	{
		string Name { get; }

		string OID { get; }

		string Type { get; }
	}
}
