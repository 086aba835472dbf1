/*
 * Wires the relay together. The constructor stores the factory and config in static members that
 * the producer and poller read, so it must run before either is created. Start loads the target
 * servers, opens the session pool, runs a cleanup, starts the consumer on a shared queue, lets the
 * factory host, and then starts the poller that fills the queue.
 */
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.Messaging;
using Meldanix.Logging;
using System;
using System.Collections.Specialized;
using System.Linq;



namespace Meldanix.Core.ERS
{
  public class EventRelayService
  {
    private Poller _poller;
    private MessageProducer _consumer;
    private NameValueCollection _configPairCollection;

    public static Meldanix.Services.Pool<Session> SessionPool;
    public static ERSFactoryBase Factory { get; private set; }
    public static ERSConfig Config { get; private set; }

    public EventRelayService(NameValueCollection config)
    {
      _configPairCollection = config;
      Factory = ERSFactoryBase.GetFactory(_configPairCollection);
      Config = Factory.Config;     
    }

    [Obsolete("Do not use the default constructor.")]
    private EventRelayService() { }

    public void Start(string[] args)
    {
      try
      {
        // This must come before MessageProducer is created, because its constructor builds one
        // client per server.
        Config.ServerInfo = Factory.GetDataAccess(Config.DataSource).GetConfigInfo().ToList();

        AuthenticationProperties login = new AuthenticationProperties();
        login.Datasource = Config.DataSource;
        login.Username = Config.ServiceUser;
        login.Password = Config.ServicePassword;
        login.SignedProperties.ServiceLogin = true;
        login.SignedProperties.SkipLicenseChecks = true;
        login.SignedProperties.ConsumeLicense = false;        

        // The session pool starts with an initial size of 1.
        int maxSize = Config.Mode == ERSServerMode.ThirdPartyEcm ? (Config.Concurrency * 2) : Config.Concurrency + 1;
        // Example: a concurrency of 4 allows up to 8 sessions in ThirdPartyEcm mode and 5 in the
        // other modes.
        SessionPool = new Meldanix.Services.Pool<Session>(new Meldanix.Services.SessionPoolResourceManager(login), 1, maxSize);
        SessionPool.Initialize();

        Factory.GetDataAccess(Config.DataSource).Cleanup();

        MessageQueue<ERSData> queue = new MessageQueue<ERSData>(100);

        _consumer = new MessageProducer();
        if (!_consumer.Start(queue))
        {
          throw new InvalidOperationException(string.Format("No URL target configuration information specified. {0} will shutdown.", Config.ServiceName));
        }

        Factory.HostService(Config);

        _poller = new Poller(Config.DataSource, Config.PollingInterval, Config.CleanupSchedule);
        _poller.Start(queue);
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(-1, "Failed to start due to an unrecoverable error.", Microsoft.Extensions.Logging.LogLevel.Error);
        ErrorViewerWriter.Write(e);
        throw;
      }
    }

    /// <summary>
    /// Order matters: stopping the poller closes the queue, which lets the consumer thread leave
    /// its loop during the join, and the pool is disposed only after that wait.
    /// </summary>
    public void Stop()
    {
      _poller.Stop();
      _consumer.Stop();
      SessionPool.Dispose();
    }
  }
}
