namespace Meldanix.Integrations.Messaging.LOBBroker
{
	/// <summary>
	/// Factory Methods for creating LOBBroker access objects
	/// </summary>
	public class LOBBrokerAPIFactory
	{
		/// <summary>
		/// Get a local LOB Broker in-process
		/// </summary>
		/// <returns>brokers object</returns>
		public static ILOBBrokerAPI GetLocalLOBBroker()
		{
			// Each call creates a new instance, and with it a new call to LOBBroker.Initialize.
			return new LocalLOBBroker();
		}

		/// <summary>
		/// Get an object to access a remote LOBBroker to use an existing session
		/// </summary>
		/// <param name="lobbURi">base uri of LOBB instance</param>
		/// <param name="session">session to use</param>
		/// <returns></returns>
		public static ILOBBrokerAPI GetRemoteLOBBrokerWithExistingSession(string lobbURi, object session)
		{
			// If session is not an ISession, the remote calls go out with an empty session ID and
			// datasource.
			return new ExternalLOBBrokerAPI(lobbURi, session);
		}

		/// <summary>
		/// Get an object to access a remote LOBBroker to use an existing session
		/// </summary>
		/// <param name="lobbURi">base uri of LOBB instance</param>
		/// <param name="sessionID">session to use</param>
		/// <param name="dataSourceName">datasource to use</param>

		/// <returns></returns>
		public static ILOBBrokerAPI GetRemoteLOBBrokerWithNewSession(string lobbURi, string sessionID, string dataSourceName)
		{
			// The session ID and datasource are used as given; nothing is checked here.
			return new ExternalLOBBrokerAPI(lobbURi, sessionID, dataSourceName);
		}
	}
}
