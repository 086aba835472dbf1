using System;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// Signs in the domain user that an authentication token names (parameters datasource, domain
	/// and username) through the core's directory service login without a password: the core
	/// signs the user in only when the name is the one this server's request was authenticated
	/// as (AuthenticationProperties.SetVerifiedUserName), and takes the licence. The session stays
	/// in the application server's store for the client that asked for it.
	/// </summary>
	public class ServerControlsAuthenticator : IAuthenticator
	{
		private readonly AuthenticationToken _token;
		private Session _session;

		public ServerControlsAuthenticator(object authToken)
		{
			_token = (AuthenticationToken)authToken;
		}

		public object Authenticate()
		{
			return Authenticate(new object[0]);
		}

		public object Authenticate(params object[] extra)
		{
			if (_session == null)
			{
				var props = new AuthenticationProperties
				{
					Datasource = TokenValue("datasource"),
					AuthenticationMethod = Meldanix.Authentication.AuthenticationMethod.DirectoryService,
					Domain = TokenValue("domain"),
					Username = TokenValue("username"),
					ClientType = LoginClientType.WebClientHtml
				};
				props.SetVerifiedUserName();
				var appServices = new AppServices();
				_session = appServices.GetSession(appServices.Connect(props));
			}
			return _session;
		}

		/// <summary>The session is the client's: it stays connected.</summary>
		public void Close()
		{
		}

		private string TokenValue(string name)
		{
			string value = Convert.ToString(_token.Parameters.Values[name]);
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentException("Required authentication token parameter '" + name + "' is missing.");
			}
			return value;
		}
	}
}
