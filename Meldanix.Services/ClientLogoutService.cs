namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "Logout" requests.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "Logout")]
	public class ClientLogoutService : ServiceClassBase
	{
		/// <summary>
		/// Ends the core session that the web client names; an unknown session ends nothing.
		/// </summary>
		[ServiceMethod("DisconnectSession")]
		[ServiceParameter("SessionID", true, ServiceParameterDirection.In)]
		private void DisconnectSession()
		{
			new AppServices().Disconnect(GetRequestProperty("SessionID", string.Empty));
		}
	}
}
