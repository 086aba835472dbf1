namespace Meldanix.ContentComposer.Core
{
	/// <summary>
	/// The bits of a Content Composer profile's flags column (the configuration repository's
	/// profile item reads the same bits).
	/// </summary>
	public enum ContentComposerProfileFlags : long
	{
		ConnectionTypeHttps = 1,
		HasRestEndpoint = 2,
	}
}
