namespace Meldanix.Services.Client
{
	using System;
	using System.Linq;
	using Meldanix.Types;
	using Meldanix.Public;
	using System.Windows.Forms;
	using Meldanix.Services.Client.ConnectionStatus;
    using System.Net;
    using System.Web.Services.Protocols;

    /// <summary>
    /// The service connection factory used for creating a  service connection. An unauthenticated service connection can 
    /// be made for one-off, actions  like pinging the server.  For authenticated  service connections,  the service  
    /// connection is actually created during  the connect process. This is done using reflection so  that the type of 
    /// service  connection  created  can  be  adjusted  through  inheritance.  Additional  methods allow for  creating 
    /// connections to  with different  soap and memory based service clients. The standard create methods, however 
    /// should normally suffice for all client implementations.
    /// </summary>
    public static class ServiceConnectionFactory
    {
        /// <summary>
        /// Creates an unauthenticated service connection, which allows a one-off process, such as pinging the server,
        /// or logging in, to interact with the services.
        /// </summary>
        /// <param name="isc">The IServiceClient instance to wrap.</param>
        /// <returns>An UnauthenticatedServiceConnection with the given IServiceClient.</returns>
        public static UnauthenticatedServiceConnection CreateUnauthenticatedConnection(IServiceClientInternal isc)
        {
            return CreateUnauthenticatedConnection(isc, true);
        }

        /// <summary>
        /// Creates an unauthenticated connection via an IServiceClient instance. By default, this verifies that 
        /// the monitoring system exists. However, this is skipped by including the flag when the monitoring system
        /// by default pings the remote server, but this is incompatible for cases where the remote server has 
        /// already been connected to.
        /// </summary>
        /// <param name="isc">The IServiceClient instance to wrap.</param>
        /// <param name="preInitialize">True to perform the remote ping, false to skip</param>
        /// <returns>An UnauthenticatedServiceConnection with the given IServiceClient.</returns>
        internal static UnauthenticatedServiceConnection CreateUnauthenticatedConnection(IServiceClientInternal isc, bool preInitialize)
        {
            return SetupConnection<UnauthenticatedServiceConnection>(isc, preInitialize);
        }

        /// <summary>
        /// Creates an authenticated connection
        /// </summary>
        /// <param name="url">The guaranteed valid service URL.</param>
        /// <param name="sessionId">The session ID to create this connection with. The service the URL points to must contain
        /// this session ID, or the implementation will work, but all requests will fail.</param>
        /// <param name="useDomain">If this connection should be accesible from other types of clients within the same installation.</param>
        /// <param name="passwordExpired">Did the client receive a password expired message prior to this</param>
        /// <returns>An authenticated ServiceConnection utilizing a SoapServiceClient.</returns>
        /// <exception cref="ArgumentException">Invalid argument passed to method.</exception>
        public static ServiceConnection CreateConnection(string url, string sessionId, bool useDomain, bool passwordExpired)
        {
            return CreateConnection(url, sessionId, null, useDomain, passwordExpired);
        }

        /// <summary>
        /// Creates an authenticated connection
        /// </summary>
        /// <param name="url">The guaranteed valid service URL.</param>
        /// <param name="sessionId">The session ID to create this connection with. The service the URL points to must contain
        /// this session ID, or the implementation will work, but all requests will fail.</param>
        /// <param name="cookies">The load balancer session cookies.</param>
        /// <param name="useDomain">If this connection should be accesible from other types of clients within the same installation.</param>
        /// <param name="passwordExpired">Did the client receive a password expired message prior to this.</param>
        /// <returns>An authenticated ServiceConnection utilizing a SoapServiceClient.</returns>
        /// <exception cref="ArgumentException">Invalid argument passed to method.</exception>
        public static ServiceConnection CreateConnection(string url, string sessionId, string cookies, bool useDomain, bool passwordExpired)
        {
            Guard.StringIsNotNullOrEmpty(url, "URL");
            // An empty OB token is passed, unlike the ConnectProcess path, which forwards the
            // login's token.
            SoapServiceClient sc = (SoapServiceClient)ServiceClientFactory.GetServiceClient(url, ServiceClientType.Soap, new DesktopClientState(), "");

            if (!string.IsNullOrEmpty(cookies))
            {
                sc.Cookie = cookies;
            }

            return CreateConnection(sc, sessionId, useDomain, passwordExpired);
        }

        /// <summary>
        /// Creates an authenticated connection
        /// </summary>
        /// <param name="isc">The service client program used to send the requests to the services.</param>
        /// <param name="sessionId">The session ID to create this connection with. The service the URL points to must contain
        /// this session ID, or the implementation will work, but all requests will fail.</param>
        /// <param name="useDomain">If this connection should be accesible from other types of clients within the same installation.</param>
        /// <param name="passwordExpired">Did the client receive a password expired message prior to this</param>
        /// <returns>An authenticated ServiceConnection utilizing an IServiceClient.</returns>
        public static ServiceConnection CreateConnection(IServiceClientInternal isc, string sessionId, bool useDomain, bool passwordExpired)
        {
            return CreateConnection<ServiceConnection>(isc, sessionId, useDomain, passwordExpired);
        }

        /// <summary>
        /// Creates a connection within the local memory space. This is only usable in a client/server installation. Shared-memory
        /// applications cannot interact with such a connection, though remote SOAP and memory based applications can.
        /// </summary>
        /// <param name="sessionId">The session ID to create this connection with. In this case there it is expected
        /// that the session ID passed in exists and is valid.</param>
        /// <param name="useDomain">If this connection should be accesible from other types of clients within the same installation.</param>
        /// <param name="passwordExpired">Did the client receive a password expired message prior to this</param>
        /// <returns>An authenticated ServiceConnection utilizing an IServiceClient.</returns>
        public static ServiceConnection CreateConnection(string sessionId, bool useDomain, bool passwordExpired)
        {
            return CreateConnection(ServiceClientFactory.GetServiceClient(new DesktopClientState(), ""), sessionId, useDomain, passwordExpired);
        }

        /// <summary>
        /// Creates a service connection without a session ID. If 
        /// monitoring the remote connection, pertinent items might not be obtained synchronously, so this method
        /// waits to ensure that we are already connected.
        /// </summary>
        /// <param name="sc">The IServiceClient instance to wrap.</param>
        /// <returns>A ServiceConnection with the given IServiceClient.</returns>
        public static ServiceConnection CreateConnection(IServiceClientInternal sc)
        {
            Guard.VerifyArgumentNotNull(sc, "IServiceClient");
            // Waits for monitor initialization, which may ping the server, before returning.
            return SetupConnection<ServiceConnection>(sc, true);
        }

		/// <summary>
		/// Creates an authenticated connection with the default ServiceConnection as TServiceConnection.
		/// </summary>
		/// <typeparam name="TServiceConnection">The serviceconnection to create, used for extension.</typeparam>
		/// <param name="sc">The service client program used to send the requests to the services.</param>
		/// <param name="sessionId">The session ID to create this connection with. In this case there it is expected
		/// that the session ID passed in exists and is valid.</param>
		/// <param name="useDomain">If this connection should be accesible from other types of clients within the same installation.</param>
		/// <param name="passwordExpired">Did the client receive a password expired message prior to this</param>
		/// <returns>An authenticated ServiceConnection utilizing an IServiceClient.</returns>
		public static TServiceConnection CreateConnection<TServiceConnection>(IServiceClientInternal sc, string sessionId, bool useDomain, bool passwordExpired)
            where TServiceConnection : ServiceConnection, new()
		{
            Guard.VerifyArgumentNotNull(sc, "IServiceClient");
            // Setting SessionID after setup means a request queued during initialization goes out
            // before the session exists.
            TServiceConnection connection = SetupConnection<TServiceConnection>(sc, true);
			connection.DomainAware = useDomain;
			connection.SessionID = sessionId;
			connection.PasswordExpired = passwordExpired;
			// Copied from the client, so the connection's OBToken matches whatever token the
			// client was created with.
			connection.OBToken = sc.OB_Token;
			return connection;
		}

        #region Setup
        private static TserviceConnection SetupConnection<TserviceConnection>(IServiceClientInternal sc, bool preInitialize)
            where TserviceConnection : ServiceConnectionBase, new()
        {
            // The shared RequestManager is set up lazily, once, by the first connection created.
            SetupMonitor();
            TserviceConnection connection =  new TserviceConnection();
            connection.InitializeServiceClient(sc);
            if (preInitialize)
            {
                // Blocks until the monitor reaches its initial state; skipped for login
                // connections.
                connection.EndInitialize(connection.BeginInitialize(null, null));
            }
            return connection;
        }


        private static void SetupMonitor()
        {
            // The first call wires a dispatcher and two in-memory queues; later calls reuse them.
            if (RequestManager.Instance.ConnectionMonitor == null)
            {
                ConnectionMonitorAdapter monitorAdapter = new ConnectionMonitorAdapter(
                    new Meldanix.Services.Client.ConnectionStatus.ConnectionMonitor());
                RequestManager.Instance.Initialize<ServiceDispatcher>(
                    new MemoryRequestQueue(), new MemoryRequestQueue(), monitorAdapter);
            }
        }
        #endregion
    }
}
