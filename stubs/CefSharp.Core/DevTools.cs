// Part of the CefSharp stand-in: one headless Chromium (Debian's /usr/bin/chromium), started with its
// command line in a fresh profile and driven over its DevTools protocol (JSON messages on the
// WebSocket that Chromium names on its standard error). Calls are answered by id; events are handed
// to Event with the session they belong to.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CefSharp
{
    internal sealed class DevTools : IDisposable
    {
        /// <summary>
        /// CefSharp runs its bundled CEF build inside the process, but here a separate Chromium
        /// must exist at this path, or starting the process throws.
        /// </summary>
        private const string ChromiumPath = "/usr/bin/chromium";
        private const string Listening = "DevTools listening on ";

        /// <summary>Headless, as root (no sandbox), with no GPU, no background traffic and no first-run pages.</summary>
        private const string ChromiumArguments = "--no-sandbox --headless --disable-gpu --disable-background-networking --disable-component-update --no-first-run --remote-debugging-port=0";

        private static readonly TimeSpan StartWait = TimeSpan.FromSeconds(30);

        private readonly Process _chromium;
        private readonly string _profile;
        private readonly ClientWebSocket _socket = new ClientWebSocket();
        private readonly ConcurrentDictionary<int, TaskCompletionSource<JObject>> _calls = new ConcurrentDictionary<int, TaskCompletionSource<JObject>>();
        private readonly SemaphoreSlim _sending = new SemaphoreSlim(1);
        private int _lastId;

        /// <summary>An event: its session (null for the browser's own), its method and its parameters.</summary>
        public event Action<string, string, JObject> Event;

        private DevTools(string profile)
        {
            _profile = profile;
            var address = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
            var startInfo = new ProcessStartInfo(ChromiumPath, ChromiumArguments + " --user-data-dir=\"" + profile + "\" about:blank")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardError = true,
            };
            _chromium = new Process { StartInfo = startInfo };
            _chromium.ErrorDataReceived += (sender, e) =>
            {
                if (e.Data != null && e.Data.StartsWith(Listening, StringComparison.Ordinal))
                {
                    address.TrySetResult(e.Data.Substring(Listening.Length).Trim());
                }
            };
            _chromium.Start();
            _chromium.BeginErrorReadLine();
            if (!address.Task.Wait(StartWait))
            {
                kill();
                throw new InvalidOperationException("Chromium (" + ChromiumPath + ") did not open its DevTools endpoint.");
            }
            _socket.ConnectAsync(new Uri(address.Task.Result), CancellationToken.None).GetAwaiter().GetResult();
            Task.Run(receive);
        }

        /// <summary>Starts Chromium with its profile in <paramref name="profile"/>.</summary>
        public static DevTools Start(string profile)
        {
            return new DevTools(profile);
        }

        /// <summary>Calls <paramref name="method"/> (in <paramref name="sessionId"/>'s page, or the browser's own): its result, or the error Chromium gives.</summary>
        public async Task<JObject> Call(string method, object parameters = null, string sessionId = null)
        {
            int id = Interlocked.Increment(ref _lastId);
            var reply = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            _calls[id] = reply;
            var message = new JObject { ["id"] = id, ["method"] = method, ["params"] = parameters == null ? new JObject() : JObject.FromObject(parameters) };
            if (sessionId != null)
            {
                message["sessionId"] = sessionId;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(message.ToString(Formatting.None));
            await _sending.WaitAsync().ConfigureAwait(false);
            try
            {
                await _socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception e) when (e is WebSocketException || e is InvalidOperationException || e is ObjectDisposedException)
            {
                _calls.TryRemove(id, out reply);
                throw new InvalidOperationException("Chromium is not reachable: " + e.Message);
            }
            finally
            {
                _sending.Release();
            }
            return await reply.Task.ConfigureAwait(false);
        }

        private async Task receive()
        {
            var buffer = new byte[64 * 1024];
            var message = new MemoryStream();
            try
            {
                while (_socket.State == WebSocketState.Open)
                {
                    WebSocketReceiveResult result = await _socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).ConfigureAwait(false);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    message.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        dispatch(JObject.Parse(Encoding.UTF8.GetString(message.GetBuffer(), 0, (int)message.Length)));
                        message.SetLength(0);
                    }
                }
            }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException || e is IOException)
            {
                // Chromium has gone: the calls still waiting fail below.
            }
            foreach (int id in _calls.Keys)
            {
                if (_calls.TryRemove(id, out TaskCompletionSource<JObject> reply))
                {
                    reply.TrySetException(new InvalidOperationException("Chromium closed its DevTools connection."));
                }
            }
        }

        private void dispatch(JObject message)
        {
            JToken id = message["id"];
            if (id == null)
            {
                Event?.Invoke((string)message["sessionId"], (string)message["method"], message["params"] as JObject ?? new JObject());
            }
            else if (_calls.TryRemove((int)id, out TaskCompletionSource<JObject> reply))
            {
                if (message["error"] is JObject error)
                {
                    reply.TrySetException(new InvalidOperationException((string)error["message"]));
                }
                else
                {
                    reply.TrySetResult(message["result"] as JObject ?? new JObject());
                }
            }
        }

        /// <summary>Closes Chromium (killing it when it does not close) and removes its profile.</summary>
        public void Dispose()
        {
            try
            {
                Call("Browser.close").Wait(TimeSpan.FromSeconds(5));
            }
            catch (AggregateException)
            {
                // Chromium closes the connection as it closes.
            }
            if (!_chromium.WaitForExit(5000))
            {
                kill();
            }
            _socket.Dispose();
            _chromium.Dispose();
            try
            {
                Directory.Delete(_profile, true);
            }
            catch (IOException)
            {
            }
        }

        private void kill()
        {
            try
            {
                _chromium.Kill();
            }
            catch (InvalidOperationException)
            {
            }
        }
    }
}
