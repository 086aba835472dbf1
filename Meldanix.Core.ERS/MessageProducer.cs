/*
 * Relays polled change data from the shared queue to every configured client. A background thread
 * drains the queue, splits what it gets into chunks of 100 and processes them one at a time. Each
 * chunk borrows a pooled session, the generator prepares the data and yields message batches, and
 * each batch is posted to all clients. A five-minute timer pings the clients, and closing the
 * queue ends the work.
 */
using Meldanix.Core.ERS.Data;
using Meldanix.Core.ERS.Messaging;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;

namespace Meldanix.Core.ERS
{  
  public class MessageProducer : IDisposable
  {
    private MessageQueue<ERSData> _queue;
    private IMessageGenerator _generator;
    private Thread _consumerThread;
    private Timer _wakeTimer;
    private IList<IERSClient> _clients;
    private bool _isDisposed;

    /// <summary>
    /// EventRelayService must already have set Factory and Config, with ServerInfo loaded, because
    /// the clients are fetched here; the ping timer also starts here.
    /// </summary>
    public MessageProducer()
    {
      _isDisposed = false;
      _wakeTimer = new Timer(wakeup, null, (5 * 60 * 1000), (5 * 60 * 1000));
      _clients = EventRelayService.Factory.GetClients(EventRelayService.Config);
    }

    /// <summary>
    /// Returns false and starts nothing when no servers are configured; EventRelayService.Start
    /// treats that as a startup failure.
    /// </summary>
    public bool Start(MessageQueue<ERSData> queue)
    {
      bool started = false;
      ////If there are no urls configured to receive data, don't bother.
      if (EventRelayService.Config.ServerInfo.Count > 0)
      {
        _queue = queue;
        _generator = EventRelayService.Factory.GetGenerator(EventRelayService.Config);
        _consumerThread = new Thread(new ThreadStart(consume));
        _consumerThread.IsBackground = true;
        _consumerThread.Start();
        started = true;
      }

      return started;
    }

    public void Stop()
    {
      _consumerThread.Join(10 * 1000);
    }

    private void wakeup(object o)
    {
      if (EventRelayService.Config.ServerInfo.Count > 0)
      {
        IERSMessage msg = EventRelayService.Factory.GetGenerator(EventRelayService.Config).GeneratePingMessage();
        foreach (IERSClient ersClient in _clients)
        {
          ersClient.Ping(msg);
          try
          {
            (msg as IDisposable)?.Dispose();
          }
          catch
          {
          }
        }
      }
    }
    
    private void consume()
    {
      while (keepWorking())
      {
        ////Split the work into 100 item chunks, dispatch each chunk and wait for it, and then go back for more. Loop forever until directed to stop.
        Queue<ERSData> receivedItems = _queue.Read(0, 1000);
        // A read with watermark 0 returns once any item is queued, or returns empty once the queue
        // stops queueing. For example, 250 items become chunks of 100, 100 and 50.
        foreach (List<ERSData> items in receivedItems.Split<ERSData>(100)) //NOT Parallelized
        {
          Task processTask = Task.Factory.StartNew(process, items.ToQueue());
          Task.WaitAll(processTask);
        }
      }
    }

    /// <summary>
    /// Rechecks keepWorking between steps so that a closed queue cuts the work short. Errors are
    /// logged and the chunk is dropped, and any acquired session goes back to the pool.
    /// </summary>
    private void process(object o)
    {
      Session session = null;

      try
      {
        Queue<ERSData> data = o as Queue<ERSData>;

        if (!keepWorking())
        {
          return;
        }

        session = EventRelayService.SessionPool.Acquire();

        if (session != null) //can be null if the pool was disposed
        {
          IERSPreparedData prepared = _generator.PrepareData(session, data);

          if (!keepWorking())
          {
            return;
          }

          foreach (List<IERSMessage> toSend in _generator.GenerateMessages(session, prepared))
          {
            if (!keepWorking())
            {
              return;
            }

            foreach (IERSClient ersClient in _clients)
            {
              ersClient.Post(toSend);
            }
          }
        }
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(-1, "Message processing thread encountered an error", Microsoft.Extensions.Logging.LogLevel.Error);
        ErrorViewerWriter.Write(e);
        return;
      }
      finally
      {
        if (session != null) //can be null if the pool was disposed
        {
          EventRelayService.SessionPool.Release(session);
        }
      }
    }


    /// <summary>
    /// Closing the queue, which Poller.Stop does, is what ends the consume loop.
    /// </summary>
    private bool keepWorking()
    {
      return _queue.IsQueueing;
    }

    #region IDisposable

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Stops the ping timer and closes each client the first time; repeat calls do nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!_isDisposed)
      {
        if (disposing)
        {
          if (_wakeTimer != null)
          {
            _wakeTimer.Dispose();
          }

          foreach (IERSClient ersClient in _clients)
          {
            ersClient.Close();
          }
        }

        _isDisposed = true;
      }
    }

    #endregion
  }
}
