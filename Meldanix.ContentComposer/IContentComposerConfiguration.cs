namespace Meldanix.ContentComposer
{
	/// <summary>
	/// The account and client the server's identity provider issues tokens to.
	/// </summary>
	public interface IContentComposerConfiguration
	{
		string ClientId { get; }

		string ClientSecret { get; }

		string Username { get; }

		string Password { get; }
	}
}
