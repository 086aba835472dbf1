namespace Meldanix.Services
{
	/// <summary>
	/// The "ServerControls" request, addressed by method name alone ("ServerControls\CreateNewSession").
	/// </summary>
	[ServiceClass(typeof(ServerControlsServiceProvider), "")]
	public class ServerControlsService : ServiceClassBase
	{
		/// <summary>
		/// The session of the domain user that the request's authentication token names, signed in
		/// by ServerControlsAuthenticator (aspsession, the web client's own session, is not used).
		/// </summary>
		[ServiceMethod("CreateNewSession")]
		[ServiceParameter("sessionID", true, ServiceParameterDirection.Output)]
		private void CreateNewSession()
		{
			SoaResponse.AddParameter("sessionID", Session.ID);
		}
	}
}
