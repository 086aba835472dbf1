namespace Meldanix.WorkView.XmlDataMapping
{
	/// <summary>
	/// Creates a lob data manager.
	/// </summary>
	public interface ILobDataManagerFactory
	{
		/// <summary>
		/// Creates an instance.
		/// </summary>
		/// <param name="session">A valid <see cref="Session"/>.</param>
		/// <param name="wvClass">A <see cref="Class"/>.</param>
		/// <returns>A <see cref="LobDataManager"/>.</returns>
		ILobDataManager GetLobDataManager(ISession session, IClass wvClass);
	}
}
