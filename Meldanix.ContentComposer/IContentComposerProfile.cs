/*
 * A read-only profile: ID, URL, name, flags, and the SSL and REST endpoint switches.
 */
namespace Meldanix.ContentComposer
{
	public interface IContentComposerProfile
	{
		long ID { get; }

		string URL { get; }

		string Name { get; }

		long Flags { get; }

		bool UseSSL { get; }

		bool HasRestEndpoint { get; }
	}
}
