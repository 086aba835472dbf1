namespace Meldanix.ContentComposer
{
	public interface IContentComposerConfigurationService
	{
		/// <summary>
		/// The configuration, or null when there is none.
		/// </summary>
		IContentComposerConfiguration GetConfiguration();
	}
}
