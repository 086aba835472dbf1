using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Security.Cryptography.X509Certificates;

namespace Meldanix.Integrations.Messaging.LOBBroker
{
	/// <summary>
	/// Access to a remote LOBBroker instance
	/// </summary>
	public partial class ExternalLOBBrokerAPI : ILOBBrokerAPI
	{
		private Meldanix.ISession _session;

		private Meldanix.Types.IServiceClientInternal _serviceClient;

		private string _extLOBBUri = string.Empty;
		private string _sessionID = string.Empty;
		private string _obDataSourceName = string.Empty;
		private string _lobDataSourceName = string.Empty;

		/// <summary>
		/// ExternalLOBBrokerAPI constructor
		/// </summary>
		/// <param name="session">session to use to access remote lobb</param>
		/// <param name="externalUri">uri to access remote lobb.</param>
		public ExternalLOBBrokerAPI(string externalUri, object session)
		{
			_extLOBBUri = externalUri;

			// If session is not an ISession, the session ID and datasource stay empty.
			_session = session as Meldanix.ISession;

			if (_session != null)
			{
				_sessionID = _session.ID;
				_obDataSourceName = _session.DataSourceName;
			}

			initializeServiceClient();
		}

		/// <summary>
		/// ExternalLOBBrokerAPI constructor
		/// </summary>
		/// <param name="externalUri">uri to access remote lobb.</param>
		/// <param name="sessionID">id of the session to use to access remote lobb</param>
		/// <param name="obDataSourceName">datasource of the session</param>
		public ExternalLOBBrokerAPI(string externalUri, string sessionID, string obDataSourceName)
		{
			_extLOBBUri = externalUri;

			_sessionID = sessionID;
			_obDataSourceName = obDataSourceName;

			initializeServiceClient();
		}

		private void initializeServiceClient()
		{
			// The client is created once, in the constructor, and reused for every call.
			_serviceClient = Meldanix.Services.Client.ServiceClientFactory.GetServiceClient(_extLOBBUri, Meldanix.Services.Client.ServiceClientType.ConfigWcf, new Meldanix.Types.StatelessClientState(), "");
		}

		#region ILOBBrokerAPI implementation

		string ILOBBrokerAPI.GetRequestXsdForOperation(string lobDataSource, string operationName)
		{
			string operationID = "GetOperationRequestXsd";
			// Here the operation name is passed where the request message normally goes.
			return this.performOperation(operationID, operationName, lobDataSource);
		}

		string ILOBBrokerAPI.GetResponseXsdForOperation(string lobDataSource, string operationName)
		{
			string operationID = "GetOperationResponseXsd";
			return this.performOperation(operationID, operationName, lobDataSource);
		}

		string ILOBBrokerAPI.PerformOperation(string lobDataSource, string operationID, string requestMessage)
		{
			// The argument order of the private helper differs from this method: operation, then
			// message, then datasource.
			return this.performOperation(operationID, requestMessage, lobDataSource);
		}

		private Meldanix.Types.AuthenticationToken createAuthToken()
		{
			// Each token carries the session ID and the Meldanix datasource name, which stay empty
			// when no session was given.
			Meldanix.Types.AuthenticationToken token = new Meldanix.Types.AuthenticationToken();
			token.AddParameter("sessionId", _sessionID);
			token.AddParameter("datasource", _obDataSourceName);

			return token;
		}
		#endregion
	}
}
