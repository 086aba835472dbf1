using System.Collections.Generic;
using System.Threading;

namespace Meldanix.Core.ERS
{
  /// <summary>
  /// BlockingConcurrentQueue (producer-consumer style queue). No synchronization for concurrent producers outside of this queue implementation.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class MessageQueue<T>
  {
    /// <summary>
    /// Guards _queue; Read waits on it and Write and StopEnqueueing pulse it.
    /// </summary>
    private object _sync;
    private Queue<T> _queue;
    private volatile bool _isQueueing;

    public MessageQueue(int size)
    {
      _sync = new object();
      _queue = new Queue<T>(size);
      _isQueueing = true;
    }

    public void Write(IEnumerable<T> items)
    {
      lock (_sync)
      {
        // Writes after StopEnqueueing are silently dropped.
        if (items != null && items.HasItems() && _isQueueing)
        {
          foreach (T item in items)
          {
            _queue.Enqueue(item);
          }
          Monitor.PulseAll(_sync);
        }
      }
    }

    public void Write(T item)
    {
      List<T> list = new List<T>();
      list.Add(item);
      Write(list);
    }

    /// <summary>
    /// Will block until atleast [watermarklevel] # of items are in the queue. Set watermarklevel to 0 to read upon any amount of data.
    /// Allotted period will bound the amount of time waiting; regardless of outcome this method will swap queues and return every
    /// [period] milliseconds. Set to -1 for infinite wait.
    /// </summary>
    /// <param name="watermark"></param>
    /// <param name="period"></param>
    /// <returns></returns>
    public Queue<T> Read(int watermark, int period)
    {
      return Read(watermark, period, int.MaxValue);
    }

    /// <summary>
    /// Will block until atleast [watermarklevel] # of items are in the queue. Set watermarklevel to 0 to read upon any amount of data.
    /// Allotted period will bound the amount of time waiting; regardless of outcome this method will swap queues and return every
    /// [period] milliseconds. Set to -1 for infinite wait. maxRetrievalCount will limit the amount of items returned by either
    /// swapping the queue (if the queue count < maxRetrievalCount) or by forcefully dequeing off the traded queue
    /// </summary>
    /// <param name="watermark"></param>
    /// <param name="period"></param>
    /// <param name="maxRetrievalCount">The max amount of items to accept</param>
    /// <returns></returns>
    public Queue<T> Read(int watermark, int period, int maxRetrievalCount)
    {
      Queue<T> swapQ = new Queue<T>();

      lock (_sync)
      {
        // Any negative period becomes -1, Monitor.Wait's infinite timeout.
        period = period < 0 ? -1 : period;
        double dWatermark = watermark;
        while (IsQueueing && !trySwap(ref swapQ, (int)dWatermark, maxRetrievalCount))
        {
          // After each unsatisfied wait the watermark shrinks to its base-2 log, e.g. 1000 to
          // about 9.97 then 3.3 then 1.7 then 0, so a large watermark is gradually relaxed instead
          // of waiting forever.
          dWatermark = dWatermark >= 2 ? System.Math.Log(dWatermark, 2) : 0.0;
          Monitor.Wait(_sync, period);
        }
      }

      // Empty when the queue stopped or no items arrived.
      return swapQ;
    }

    /// <summary>
    /// Signals to queue that it's no longer accepting any writes. No blocking read will do anything.
    /// </summary>
    public bool IsQueueing
    {
      get { return _isQueueing; }
    }

    /// <summary>
    /// Once called, this queue will no longer accept writes and the internal queue will be cleared.
    /// </summary>
    public void StopEnqueueing()
    {
      lock (_sync)
      {
        _isQueueing = false;
        _queue.Clear(); //reclaim memory
        Monitor.PulseAll(_sync);
      }
    }

    private bool trySwap(ref Queue<T> swapQ, int watermark, int maxRetrievalCount)
    {
      // Strictly greater, so watermark 0 means at least one item.
      if (_queue.Count > watermark)
      {          
        if (_queue.Count <= maxRetrievalCount)
        {
          // Swaps the whole backing queue for the empty one; the lock is already held, so the
          // exchange is not what makes this thread safe.
          swapQ = Interlocked.Exchange(ref _queue, swapQ);
        }
        else
        {
          T item = default(T);
          int i = 0;
          // Dequeues at most maxRetrievalCount items; a null item ends the copy early and stays
          // removed.
          while (i++ < maxRetrievalCount && (item = _queue.Dequeue()) != null) //force "swap"
          {
            swapQ.Enqueue(item);
          }
        }
        return true;
      }
      return false;    
    }
  }
}
