/*
 * Default-mode factory that creates one message generator, one data-access object and one client
 * list on first request and then reuses them. Each is built under a shared lock with a double
 * check, so concurrent callers get the same instance. Later calls ignore their arguments and
 * return the cached object.
 */
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.DefaultImpl;
using Meldanix.Core.ERS.Messaging;
using System.Collections.Generic;
using System.Threading;

namespace Meldanix.Core.ERS.MessageGenerator
{
  public class DefaultFactory : ERSFactoryBase
  {
    private MessageGenerator _generator;
    private DefaultERSData _data;
    private IList<IERSClient> _clients;
    private object _lock = new object();

    public DefaultFactory() { }

    public override IMessageGenerator GetGenerator(ERSConfig config)
    {
      if (_generator == null)
      {
        lock (_lock)
        {
          if (_generator == null)
          {
            _generator = new MessageGenerator(config);
          }
        }
      }

      return _generator;
    }

    public override ERSDataAccessBase GetDataAccess(string dsname)
    {
      if (_data == null)
      {
        lock (_lock)
        {
          if (_data == null)
          {
            _data = new DefaultERSData(dsname);
          }
        }
      }

      return _data;
    }

    /// <summary>
    /// Creates one DefaultERSClient per configured server, each given the data source and
    /// concurrency, so config.ServerInfo must already be loaded.
    /// </summary>
    public override IList<IERSClient> GetClients(ERSConfig config)
    {
      if (_clients == null)
      {
        lock (_lock)
        {
          if (_clients == null)
          {
            Thread.MemoryBarrier();
            _clients = new List<IERSClient>();

            foreach (ERSServerInfo sinfo in config.ServerInfo)
            {
              _clients.Add(new DefaultERSClient(config.DataSource, config.Concurrency, sinfo));
            }
            Thread.MemoryBarrier();
          }
        }
      }
      
      return _clients;
    }
  }
}
