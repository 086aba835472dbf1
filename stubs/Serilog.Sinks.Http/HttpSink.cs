// Stand-in for Serilog.Sinks.Http (not served by any registry here).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Formatting.Json;
using Serilog.Sinks.Http.BatchFormatters;

namespace Serilog.Sinks.Http
{
    /// <summary>
    /// Posts events to an HTTP endpoint in batches: every two seconds, or as soon as a batch is
    /// full, the queued events are written with the batch formatter and sent as JSON.
    /// </summary>
    public class HttpSink : ILogEventSink, IDisposable
    {
        /// <summary>
        /// The batch size is fixed at 1000 here. The real sink lets the caller set it, with 1000 as
        /// its default.
        /// </summary>
        private const int BatchSizeLimit = 1000;
        private readonly HttpClient _client = new HttpClient();
        private readonly string _requestUri;
        private readonly ITextFormatter _textFormatter;
        private readonly IBatchFormatter _batchFormatter;
        private readonly ConcurrentQueue<string> _queue = new ConcurrentQueue<string>();
        private readonly Timer _timer;
        private readonly object _sendLock = new object();

        public HttpSink(string requestUri, ITextFormatter textFormatter, IBatchFormatter batchFormatter)
        {
            _requestUri = requestUri ?? throw new ArgumentNullException(nameof(requestUri));
            _textFormatter = textFormatter ?? new JsonFormatter();
            _batchFormatter = batchFormatter ?? new ArrayBatchFormatter();
            // The two-second flush period is fixed here. The real sink takes it as a period
            // argument, with two seconds as its default.
            _timer = new Timer(_ => Flush(), null, TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(2));
        }

        public void Emit(LogEvent logEvent)
        {
            var writer = new StringWriter();
            _textFormatter.Format(logEvent, writer);
            _queue.Enqueue(writer.ToString());
            if (_queue.Count >= BatchSizeLimit)
            {
                ThreadPool.QueueUserWorkItem(_ => Flush());
            }
        }

        private void Flush()
        {
            lock (_sendLock)
            {
                while (!_queue.IsEmpty)
                {
                    var batch = new List<string>();
                    while (batch.Count < BatchSizeLimit && _queue.TryDequeue(out var item))
                    {
                        batch.Add(item);
                    }

                    var body = new StringWriter();
                    _batchFormatter.Format(batch, body);
                    try
                    {
                        using (var content = new StringContent(body.ToString(), Encoding.UTF8, "application/json"))
                        {
                            _client.PostAsync(_requestUri, content).GetAwaiter().GetResult().Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Here a batch whose post fails is dropped after one SelfLog line, and a
                        // reply with an error status does not count as a failure. The real sink
                        // keeps a failed batch and retries it with back-off.
                        Serilog.Debugging.SelfLog.WriteLine("Failed to post a batch to {0}: {1}", _requestUri, ex);
                    }
                }
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
            Flush();
            _client.Dispose();
        }
    }
}
