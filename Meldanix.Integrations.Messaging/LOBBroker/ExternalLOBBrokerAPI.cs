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

		object ILOBBrokerAPI.PerformOperation(string lobDataSource, string operationID, object requestMessage)
		{
			// The remote service carries text only: a typed request goes out as its XML, and the
			// response comes back as the XML text the remote broker wrote.
			string requestXml = requestMessage as string;
			if (requestXml == null && requestMessage != null)
			{
				requestXml = Meldanix.Integrations.LOBBroker.Utilities.ConvertObjectToXml(requestMessage);
			}
			return this.performOperation(operationID, requestXml, lobDataSource);
		}

		System.Collections.Generic.IEnumerable<string> ILOBBrokerAPI.GetOperationList(string lobDataSource)
		{
			Meldanix.Types.Request request = createRequest("GetOperationsForDatasource");
			request.AddParameter("datasource", lobDataSource);
			return readNames(execute(request), "operationList");
		}

		System.Collections.Generic.IEnumerable<string> ILOBBrokerAPI.GetDataSourceNameList()
		{
			return readNames(execute(createRequest("GetConfiguredDatasources")), "datasources");
		}

		System.Type ILOBBrokerAPI.GetOperationRequestType(string lobDataSource, string operationID)
		{
			// The types live in the remote broker's process; only their schemas cross the wire
			// (GetRequestXsdForOperation).
			throw new System.NotSupportedException("The request type of a remote LOB broker operation is not available; use GetRequestXsdForOperation.");
		}

		System.Type ILOBBrokerAPI.GetOperationResponseType(string lobDataSource, string operationID)
		{
			throw new System.NotSupportedException("The response type of a remote LOB broker operation is not available; use GetResponseXsdForOperation.");
		}

		/// <summary>
		/// Runs one operation through the remote service's ExecuteOperation and returns its response
		/// text.
		/// </summary>
		private string performOperation(string operationID, string requestMessage, string lobDataSource)
		{
			Meldanix.Types.Request request = createRequest("ExecuteOperation");
			request.AddParameter("datasource", lobDataSource);
			request.AddParameter("operationid", operationID);
			request.AddParameter("request", requestMessage ?? string.Empty);

			return execute(request)["response"] as string;
		}

		/// <summary>
		/// A request to a method of the remote "LOBBroker" service class, under the "LOBBroker"
		/// service provider, carrying this session's token.
		/// </summary>
		private Meldanix.Types.Request createRequest(string methodName)
		{
			Meldanix.Types.Request request = new Meldanix.Types.Request();
			request.ServiceProvider = "LOBBroker";
			request.Name = "LOBBroker\\" + methodName;
			request.AuthenticationToken = createAuthToken();
			return request;
		}

		private Meldanix.Types.Response execute(Meldanix.Types.Request request)
		{
			Meldanix.Types.RequestList requestList = new Meldanix.Types.RequestList();
			requestList.Add(request);

			Meldanix.Types.ResponseList responseList = _serviceClient.Execute(requestList);
			if (responseList == null || responseList.Count == 0)
			{
				throw new System.InvalidOperationException(string.Format("LOB broker at '{0}': no response to '{1}'.", _extLOBBUri, request.Name));
			}

			// A service error on the remote side is thrown here.
			Meldanix.Types.Response response = (Meldanix.Types.Response)responseList[0];
			response.Validate();
			return response;
		}

		/// <summary>
		/// The "name" of each element of the list the service returned under parameterName.
		/// </summary>
		private static System.Collections.Generic.List<string> readNames(Meldanix.Types.Response response, string parameterName)
		{
			System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
			Meldanix.Types.ElementList list = response[parameterName] as Meldanix.Types.ElementList;
			if (list != null)
			{
				foreach (Meldanix.Types.Element element in list)
				{
					names.Add(element["name"] as string);
				}
			}
			return names;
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
