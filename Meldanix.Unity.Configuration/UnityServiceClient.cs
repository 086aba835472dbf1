/*
 * Wraps a service connection. A session is attached either from a URL, by building a SOAP client
 * with optional cookies, or from an existing client. Both paths hook the connection's events
 * through initializeConnection. Connect only stores credentials, which getServiceLoginInformation
 * turns into login details for location requests and reconnects. Execute, Disconnect and SessionId
 * use the connection directly, so AttachSession must come first; Dispose releases the connection.
 */
using System;
using Meldanix.Services.Client;
using Meldanix.Types;

namespace Meldanix.Unity.Configuration
{
  public sealed partial class UnityServiceClient : IDisposable
  {
    public UnityServiceClient()
    {
    }

    /// <summary>
    /// Null until a session is attached; IsConnected reports false in that state.
    /// </summary>
    private ServiceConnection _connection = null;

    private string _username;
    private string _password;
    private string _datasource;
    private string _url;
    private IServiceClientInternal _ssc = null;
    private bool _sessionLost = false;

    /// <summary>
    /// The cookie is set only for a non-empty string, and the connection's handlers are hooked
    /// before the client is stored.
    /// </summary>
    public void AttachSession(string url, string sessionID, string cookies)
    {
      Guard.StringIsNotNullOrEmpty(url, "URL");

      _url = url;
      SoapServiceClient client =
        (SoapServiceClient)ServiceClientFactory.GetServiceClient(url, Meldanix.Services.Client.ServiceClientType.Soap, new DesktopClientState(), "");

      if(!String.IsNullOrEmpty(cookies))
      {
        client.Cookie = cookies;
      }

      _connection = ServiceConnectionFactory.CreateConnection(client, sessionID, false, false);
      initializeConnection();
      _ssc = client;
    }

    public void AttachSession(IServiceClientInternal serviceClient, string sessionID)
    {
      _connection = ServiceConnectionFactory.CreateConnection(serviceClient, sessionID, false, false);

      // Only a SOAP client exposes a URL; with any other client _url keeps its previous value.
      SoapServiceClient soapClient = serviceClient as SoapServiceClient;
      if (soapClient != null)
      {
        _url = ((SoapServiceClient)serviceClient).Url;
      }

      initializeConnection();
      _ssc = serviceClient;
    }

    public IServiceClientInternal ServiceClient { get { return _ssc; } }

    /// <summary>
    /// Makes no call; the values are read later by getServiceLoginInformation.
    /// </summary>
    public void Connect(string username, string password, string datasource, string url)
    {
      _username = username;
      _password = password;
      _datasource = datasource;
      _url = url;
    }

    public bool SessionLost => _sessionLost;

    public void ServiceLocationRequired(
      object sender, ServiceLocationRequiredEventArgs args)
    {
      args.ServiceLoginInformation = getServiceLoginInformation();
    }

    /// <summary>
    /// Builds fresh login details on every call from the stored fields, using standard
    /// authentication; before Connect these fields are null.
    /// </summary>
    private ServiceLoginInformation getServiceLoginInformation()
    {
      ServiceLocation serviceLocation = new ServiceLocation("name",
          _datasource, _url,
          ServiceLoginInformation.AuthUsed.Standard,
          false,
          null,
          null,
          null);

      return new ServiceLoginInformation
      {
        UserName = _username,
        Password = _password,
        ServiceLocation = serviceLocation,
      };
    }

    /// <summary>
    /// Sets Abort for every exception it is given.
    /// </summary>
    public void ConnectProcessServiceExceptionOccured(object sender, ServiceExceptionEventArgs e)
    {
      e.Action = ResponseAction.Abort;
    }

    public void Disconnect()
    {
      DisconnectionProcess disconnectionProcess = new DisconnectionProcess(_connection);
      disconnectionProcess.Disconnect();
    }

    public string SessionId
    {
      get { return _connection.SessionID; }
    }

    public bool IsConnected
    {
      get
      {
        if (_connection == null)
        {
          return false;
        }
        return _connection.IsConnected;
      }
    }

    /// <summary>
    /// BeginExecute is ended at once, so this call blocks until the responses arrive.
    /// </summary>
    public ResponseList Execute(RequestList requestList)
    {
      Guard.VerifyArgumentNotNull(requestList, "requestList");

      IAsyncResult result = _connection.BeginExecute(requestList, executeCallback, null);
      return _connection.EndExecute(result);
    }

    /// <summary>
    /// Sends one request as a one-element list and returns the first response. It returns null when
    /// the list is null or that entry is not a Response.
    /// </summary>
    public Response Execute(Request request)
    {
      Guard.VerifyArgumentNotNull(request, "request");

      RequestList reqList = new RequestList();
      reqList.Add(request);

      ResponseList resList = this.Execute(reqList);

      if (resList == null)
      {
        return null;
      }

      return resList[0] as Response;
    }

    public void Execute(ClientProcess process)
    {
      IAsyncResult result = _connection.BeginClientProcess(process, null, null);
      _connection.EndClientProcess(result);
    }

    public event EventHandler SessionReconnectExceptionOccurred;

    /// <summary>
    /// GetBaseException unwraps nested exceptions, so a wrapped SessionReconnectException is still
    /// caught; any other exception leaves the action unchanged.
    /// </summary>
    private void OnServiceException(object sender, ServiceExceptionEventArgs args)
    {
      Exception baseException = args.Exception.GetBaseException();

      if (baseException is SessionReconnectException)
      {
        args.Action = ResponseAction.Abort;

        SessionReconnectExceptionOccurred?.Invoke(this, new EventArgs());
      }
    }

    /// <summary>
    /// On success it fills args with the new session id, the login details and the results; the
    /// ReconnectProcess is disposed either way.
    /// </summary>
    private void OnSessionReconnect(object sender, ReconnectSessionEventArgs args)
    {
      using (ReconnectProcess process = new ReconnectProcess())
      {
        ServiceLoginInformation slInfo = getServiceLoginInformation();

        // With no data source, which is the case until Connect supplies one, no reconnect is
        // tried.
        if ((slInfo == null) || (slInfo.ServiceLocation == null) || (string.IsNullOrEmpty(slInfo.ServiceLocation.DataSource)))
        {
          _sessionLost = true;
          throw new SessionReconnectException();
        }

        // A refused login flags the session lost and raises the failure into OnServiceException
        // instead of trying again.
        ConnectProcessResults results = process.Connect(slInfo, true);
        if (process.ConnectSuccess == false)
        {
          _sessionLost = true;
          throw new SessionReconnectException();
        }
        args.NewSessionId = results.SessionId;
        args.ServiceLoginInformation = slInfo;
        args.ConnectProcessResults = results;
      }
    }

    /// <summary>
    /// Always asks for the session to be terminated.
    /// </summary>
    private void OnSessionLost(object sender, SessionLostEventArgs e)
    {
      e.Action = SessionAction.Terminate;
    }

    /// <summary>
    /// Replaces the connection with one built from the results' service URL and session id, passes
    /// the password-expired flag, then rehooks the handlers.
    /// </summary>
    private void processResults(ConnectProcessResults results)
    {
      ServiceLoginInformation slInfo = results.ServiceLoginInformation;
      _connection = ServiceConnectionFactory.CreateConnection(slInfo.ServiceLocation.ServiceUrl, results.SessionId, false, results.PasswordExpired);
      initializeConnection();
    }

    private void executeCallback(IAsyncResult result)
    {
    }

    /// <summary>
    /// Each new connection needs this before use; otherwise its exceptions, reconnect requests and
    /// session loss go unhandled here.
    /// </summary>
    private void initializeConnection()
    {
      _connection.ServiceExceptionOccured += OnServiceException;
      _connection.ReconnectSession += OnSessionReconnect;
      _connection.SessionLost += OnSessionLost;
      _connection.ChangePassword += OnChangePassword;
      _connection.PasswordChanged += OnPasswordChanged;
    }

    private bool disposed = false;
    /// <summary>
    /// Disposes the connection on the first call only; later calls do nothing more.
    /// </summary>
    private void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          _connection?.Dispose();
        }
      }
      this.disposed = true;
    }

    public void Dispose()
    {
      this.Dispose(true);
    }
  }
}
