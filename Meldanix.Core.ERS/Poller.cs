/*
 * Periodically queries the data source for changes and writes them into the shared queue, and runs
 * history cleanup on a second timer. Both timer callbacks and disposal take one lock, so a poll, a
 * cleanup and disposal never overlap. Failures in either callback are logged and swallowed so the
 * timers keep running.
 */
using Meldanix.Core.ERS.Data;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Meldanix.Core.ERS
{  
  public class Poller : IDisposable
  {   
    private readonly int _pollingInterval;
    private readonly int _cleanupInterval;
    private Timer _timer;
    private Timer _cleanup;
    private object _sync;
    private ERSDataAccessBase _data;
    private bool _disposed;
    private bool _isfirst;
    MessageQueue<ERSData> _queue;

    public Poller(string dsname, int pollingInterval, int cleanupInterval)
    {
      // Example: a polling interval of 5 becomes 10000 ms and 30 becomes 30000 ms; a cleanup
      // interval of 0 becomes 60000 ms and 15 becomes 900000 ms.
      _pollingInterval = pollingInterval < 10 ? 10 * 1000 : pollingInterval * 1000; //10s or greater, convert to ms
      _cleanupInterval = cleanupInterval < 1 ? 1 * 60 * 1000 : cleanupInterval * 60 * 1000; //1m or greater, convert to ms
      _isfirst = true; //will not call any procedures until after first poll
      _sync = new object();
      _data = EventRelayService.Factory.GetDataAccess(dsname);
    }

    public void Start(MessageQueue<ERSData> outputQueue)
    {
      _queue = outputQueue;
      // Polling starts immediately, while cleanup first runs one full interval after Start.
      _timer = new Timer(poll, null, 0, _pollingInterval);
      _cleanup = new Timer(cleanup, null, _cleanupInterval, _cleanupInterval);
    }

    public void Stop()
    {
      // Closing the queue first means writes from a poll still running are dropped, and the
      // blocked consumer wakes.
      _queue.StopEnqueueing();
      Dispose(true);
    }

    internal void poll(object state)
    {
      try
      {
        lock(_sync)
        { 
          // QueryChanges gets true only on the first call that returns, because the flag is
          // cleared right afterwards.
          IEnumerable<ERSData> data = _data.QueryChanges(_isfirst);
          _isfirst = false;
          _queue.Write(data);
        }
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(-1, "Failed database polling attempt.", Microsoft.Extensions.Logging.LogLevel.Error);
        ErrorViewerWriter.Write(e);
      }
    }

    public void cleanup(object state)
    {
      try
      {
        lock (_sync)
        {
          _data.Cleanup();
        }
      }
      catch (Exception e)
      {
        ErrorViewerWriter.Write(-1, "Failed database cleanup attempt.", Microsoft.Extensions.Logging.LogLevel.Error);
        ErrorViewerWriter.Write(e);
      }
    }

    #region IDisposable

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
      lock (_sync)
      {
        if (!_disposed)
        {
          if (disposing)
          {
            if (_timer != null)
            {
              _timer.Dispose();
            }
            if (_cleanup != null)
            {
              _cleanup.Dispose();
            }

            _timer = null;
            _cleanup = null;
          }

          _disposed = true;
        }
      }
    }

    #endregion
  }
}
