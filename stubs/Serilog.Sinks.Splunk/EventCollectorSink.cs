// Stand-in for Serilog.Sinks.Splunk (not served by any registry here).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;

namespace Serilog.Sinks.Splunk
{
    /// <summary>
    /// Sends events to a Splunk HTTP Event Collector in batches: every batch interval, or as soon as
    /// a batch is full, the queued events are posted with the collector token.
    /// </summary>
    public class EventCollectorSink : ILogEventSink, IDisposable
    {
        private readonly HttpClient _client;
        private readonly Uri _uri;
        private readonly int _batchSizeLimit;
        private readonly ITextFormatter _formatter;
        private readonly ConcurrentQueue<string> _queue = new ConcurrentQueue<string>();
        private readonly Timer _timer;
        private readonly object _sendLock = new object();

        public EventCollectorSink(string splunkHost, string eventCollectorToken, string uriPath, int batchIntervalInSeconds, int batchSizeLimit, ITextFormatter formatter, HttpMessageHandler messageHandler = null)
        {
            _client = messageHandler != null ? new HttpClient(messageHandler) : new HttpClient();
            _client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "Splunk " + eventCollectorToken);
            _uri = new Uri(new Uri(splunkHost.TrimEnd('/') + "/"), uriPath ?? string.Empty);
            _batchSizeLimit = batchSizeLimit > 0 ? batchSizeLimit : 100;
            _formatter = formatter ?? new CompactSplunkJsonFormatter();
            var interval = TimeSpan.FromSeconds(batchIntervalInSeconds > 0 ? batchIntervalInSeconds : 2);
            _timer = new Timer(_ => Flush(), null, interval, interval);
        }

        public void Emit(LogEvent logEvent)
        {
            var writer = new StringWriter();
            _formatter.Format(logEvent, writer);
            _queue.Enqueue(writer.ToString());
            if (_queue.Count >= _batchSizeLimit)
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
                    var body = new StringBuilder();
                    for (var i = 0; i < _batchSizeLimit && _queue.TryDequeue(out var item); i++)
                    {
                        body.Append(item);
                    }

                    try
                    {
                        using (var content = new StringContent(body.ToString(), Encoding.UTF8, "application/json"))
                        {
                            _client.PostAsync(_uri, content).GetAwaiter().GetResult().Dispose();
                        }
                    }
                    catch (Exception ex)
                    {
                        Serilog.Debugging.SelfLog.WriteLine("Failed to send a batch to Splunk: {0}", ex);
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
