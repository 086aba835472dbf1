// Part of the CefSharp stand-in: one page (tab) of the headless Chromium that DevTools drives, and
// what the browsers ask of it: navigate and wait for its load, run a script, take a PNG screenshot,
// print to PDF, and set its view's size.
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace CefSharp
{
    internal sealed class DevToolsPage
    {
        /// <summary>How long a load may take before it counts as failed.</summary>
        private static readonly TimeSpan LoadWait = TimeSpan.FromSeconds(60);

        private readonly DevTools _chromium;
        private readonly string _targetId;
        private readonly string _sessionId;
        private TaskCompletionSource<bool> _loaded;
        private string _frameId;
        private int _status;

        private DevToolsPage(DevTools chromium, string targetId, string sessionId)
        {
            _chromium = chromium;
            _targetId = targetId;
            _sessionId = sessionId;
            chromium.Event += onEvent;
        }

        /// <summary>A new blank page that asks for <paramref name="acceptLanguage"/> (when given) in its requests.</summary>
        public static async Task<DevToolsPage> Open(DevTools chromium, string acceptLanguage)
        {
            string targetId = (string)(await chromium.Call("Target.createTarget", new { url = "about:blank" }).ConfigureAwait(false))["targetId"];
            string sessionId = (string)(await chromium.Call("Target.attachToTarget", new { targetId, flatten = true }).ConfigureAwait(false))["sessionId"];
            var page = new DevToolsPage(chromium, targetId, sessionId);
            await page.call("Page.enable").ConfigureAwait(false);
            await page.call("Network.enable").ConfigureAwait(false);
            if (!string.IsNullOrEmpty(acceptLanguage))
            {
                await page.call("Network.setExtraHTTPHeaders", new { headers = new JObject { ["Accept-Language"] = acceptLanguage } }).ConfigureAwait(false);
            }
            return page;
        }

        private Task<JObject> call(string method, object parameters = null)
        {
            return _chromium.Call(method, parameters, _sessionId);
        }

        private void onEvent(string sessionId, string method, JObject parameters)
        {
            if (sessionId != _sessionId)
            {
                return;
            }
            if (method == "Network.responseReceived" && (string)parameters["type"] == "Document" && (string)parameters["frameId"] == _frameId)
            {
                _status = (int)parameters["response"]["status"];
            }
            else if (method == "Page.loadEventFired")
            {
                _loaded?.TrySetResult(true);
            }
        }

        /// <summary>Loads <paramref name="url"/>: the main document's HTTP status, 0 when the load failed or gave none.</summary>
        public async Task<int> Navigate(string url)
        {
            _loaded = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            _status = 0;
            JObject navigation = await call("Page.navigate", new { url }).ConfigureAwait(false);
            _frameId = (string)navigation["frameId"];
            if (!string.IsNullOrEmpty((string)navigation["errorText"]) || await Task.WhenAny(_loaded.Task, Task.Delay(LoadWait)).ConfigureAwait(false) != _loaded.Task)
            {
                return 0;
            }
            return _status;
        }

        /// <summary>Sets the view's size in pixels.</summary>
        public Task Resize(int width, int height)
        {
            return call("Emulation.setDeviceMetricsOverride", new { width, height, deviceScaleFactor = 1, mobile = false });
        }

        /// <summary>
        /// Runs <paramref name="script"/>: true with its value (numbers, strings, booleans, lists and
        /// dictionaries; null for none), or false with the error it threw.
        /// </summary>
        public async Task<Tuple<bool, object>> Evaluate(string script)
        {
            JObject evaluation = await call("Runtime.evaluate", new { expression = script, returnByValue = true }).ConfigureAwait(false);
            if (evaluation["exceptionDetails"] is JObject error)
            {
                return Tuple.Create(false, (object)((string)error["exception"]?["description"] ?? (string)error["text"]));
            }
            return Tuple.Create(true, toObject(evaluation["result"]?["value"]));
        }

        private static object toObject(JToken value)
        {
            switch (value?.Type)
            {
                case JTokenType.Object:
                    return ((JObject)value).Properties().ToDictionary(p => p.Name, p => toObject(p.Value));
                case JTokenType.Array:
                    return value.Select(toObject).ToList();
                case JTokenType.Integer:
                    long number = (long)value;
                    return number >= int.MinValue && number <= int.MaxValue ? (int)number : (object)(double)number;
                case JTokenType.Float:
                    return (double)value;
                case JTokenType.String:
                case JTokenType.Boolean:
                    return ((JValue)value).Value;
                default:
                    return null;
            }
        }

        /// <summary>A PNG of the page's view.</summary>
        public async Task<byte[]> Screenshot()
        {
            return Convert.FromBase64String((string)(await call("Page.captureScreenshot", new { format = "png" }).ConfigureAwait(false))["data"]);
        }

        /// <summary>
        /// The page printed to PDF; <paramref name="margin"/> in inches, or Chromium's default (1 cm)
        /// when null.
        /// </summary>
        public async Task<byte[]> PrintToPdf(bool landscape, bool headerFooter, bool backgrounds, double? margin)
        {
            var parameters = new JObject { ["landscape"] = landscape, ["displayHeaderFooter"] = headerFooter, ["printBackground"] = backgrounds };
            if (margin.HasValue)
            {
                foreach (string side in new[] { "marginTop", "marginBottom", "marginLeft", "marginRight" })
                {
                    parameters[side] = margin.Value;
                }
            }
            return Convert.FromBase64String((string)(await call("Page.printToPDF", parameters).ConfigureAwait(false))["data"]);
        }

        public async Task Close()
        {
            _chromium.Event -= onEvent;
            await _chromium.Call("Target.closeTarget", new { targetId = _targetId }).ConfigureAwait(false);
        }
    }
}
