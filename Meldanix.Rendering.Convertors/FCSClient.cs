/*
 * Sends documents to a remote File Conversion Service over HTTP, either to get a converted
 * rendition back as a temporary file or to count the document's pages. Each call copies the
 * caller's stream into memory and uploads it as a multipart form part named File; createRequest
 * resolves every endpoint against the base Uri given to the constructor. All instances share one
 * static HttpClient whose timeout is set once from ConverterFactory settings. The synchronous
 * ConvertFile and GetPageCount block on the async methods through AsyncHelper, and counting pages
 * creates a server session, queries it, then deletes it in the background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Rendering.Common;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.IO;

namespace Meldanix.Rendering.Convertors
{
    /// <summary>
    /// Blocks a synchronous caller on async work: StartNew runs the delegate on the default
    /// thread-pool scheduler, so its continuations do not need the waiting thread's synchronization
    /// context, Unwrap yields the inner task, and GetAwaiter().GetResult() rethrows its exception
    /// as-is rather than wrapped in an AggregateException.
    /// </summary>
    internal static class AsyncHelper
    {
        private static readonly TaskFactory _taskFactory = new
            TaskFactory(CancellationToken.None,
                        TaskCreationOptions.None,
                        TaskContinuationOptions.None,
                        TaskScheduler.Default);

        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
            => _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();

        public static void RunSync(Func<Task> func)
            => _taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
    }

    public sealed class FCSClient
    {
        private const string RENDITION_ENDPOINT = "api/conversion/rendition";
        private const string SESSION_ENDPOINT = "api/sessions";
        private const string SESSION_KEY = "sessionId";
        private const string CONTENT_TYPE_HEADER = "Content-Type";

        private Uri _baseUri;

        private static HttpClient _httpClient;

        /// <summary>
        /// Runs once per process before first use, so the timeout read here applies to every
        /// instance, and later changes to the setting do not reach this client.
        /// </summary>
        static FCSClient()
        {
            _httpClient = new HttpClient();
            _httpClient.Timeout = TimeSpan.FromMilliseconds(ConverterFactory.FCSSettings.HttpTimeoutInMs);
        }

        public FCSClient(Uri baseUri)
        {
            if (baseUri == null)
            {
                // A null base Uri is rejected up front because every request resolves its endpoint
                // against it.
                throw new ArgumentNullException("Base Uri for File Conversion Service required.");
            }

            _baseUri = baseUri;
        }

        public FileStream ConvertFile(Stream stream, string pages, Dictionary<string, string> options, string mimeType)
        {
            return AsyncHelper.RunSync(() => ConvertFileAsync(stream, pages, options, mimeType));
        }

        public long GetPageCount(Stream stream)
        {
            return AsyncHelper.RunSync(() => GetPageCountAsync(stream));
        }

        /// <summary>
        /// The input is copied into memory so the upload starts at position 0 wherever the caller's
        /// stream stood. The form carries the file, the page selection text under Pages and the
        /// options as a JSON object under options; mimeType becomes the Accept header naming the
        /// wanted output.
        /// </summary>
        public async Task<FileStream> ConvertFileAsync(Stream stream, string pages, Dictionary<string, string> options, string mimeType)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                ms.Position = 0;

                MultipartFormDataContent form = addStreamToFormData(ms);
                form.Add(new StringContent(pages, Encoding.UTF8), "Pages");
                form.Add(new StringContent(JsonConvert.SerializeObject(options), Encoding.UTF8), "options");

                using (var request = createRequest(HttpMethod.Post, form, RENDITION_ENDPOINT, "multipart/form-data", mimeType))
                {
                    using (var response = await _httpClient.SendAsync(request))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            using (var responseStream = await response.Content.ReadAsStreamAsync())
                            {
                                // The result goes to a unique temp file opened with DeleteOnClose,
                                // so the file is removed once the caller disposes the returned
                                // stream; after CopyTo its position sits at the end of the written
                                // data.
                                FileStream targetStream = new FileStream(Utilities.GetUniqueTempFile(), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite, 4096, FileOptions.DeleteOnClose);
                                responseStream.CopyTo(targetStream);

                                return targetStream;
                            }
                        }
                        else
                        {
                            // Any non-success status ends the call, e.g. a 500 reply gives
                            // "Conversion failed: 500 Internal Server Error" and no temp file is
                            // created.
                            throw new Exception($"Conversion failed: {(int)response.StatusCode} {response.ReasonPhrase}");
                        }
                    }
                }
            } 
        }

        /// <summary>
        /// Takes two round trips: a POST uploads the file to create a session, then a GET lists
        /// that session's pages, and the count is the number of entries in the returned JSON array,
        /// so an array of 3 items gives 3.
        /// </summary>
        public async Task<long> GetPageCountAsync(Stream stream)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                ms.Position = 0;

                var form = addStreamToFormData(ms);
                string sessionId = string.Empty;
                long numPages = 0;
                using (var request = createRequest(HttpMethod.Post, form, SESSION_ENDPOINT, "multipart/form-data", ""))
                {
                    using (var response = await _httpClient.SendAsync(request))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            //Create session
                            var objects = JsonConvert.DeserializeObject<IDictionary<string, string>>(await response.Content.ReadAsStringAsync());
                            // The reply is read as a string-to-string map; without a sessionId key
                            // the indexer throws KeyNotFoundException and no pages request is
                            // sent.
                            sessionId = objects[SESSION_KEY];

                        }
                        else
                        {
                            throw new Exception($"FCS session creation failed: {(int)response.StatusCode} {response.ReasonPhrase}");
                        }
                    }
                }

                using (var request = createRequest(HttpMethod.Get, null, $"{SESSION_ENDPOINT}/{sessionId}/pages", "text/plain", ""))
                {
                    using (var response = await _httpClient.SendAsync(request))
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            var pages = JsonConvert.DeserializeObject<IEnumerable<Object>>(await response.Content.ReadAsStringAsync());
                            numPages = pages.Count();
                        }
                        else
                        {
                            throw new Exception($"FCS 'pages' endpoint failed: {(int)response.StatusCode} {response.ReasonPhrase}");
                        }
                    }
                }

                //Don't wait for session to delete itself
                _ = Task.Run(() => tryCleanUpSession(sessionId));
                return numPages;
            }
        }

        /// <summary>
        /// Nothing awaits this task, so a non-success status or an exception is only logged and
        /// never reaches the caller of GetPageCountAsync.
        /// </summary>
        private async Task tryCleanUpSession(string session)
        {
            try
            {
                using (var request = createRequest(HttpMethod.Delete, null, $"{SESSION_ENDPOINT}/{session}", "text/plain", ""))
                {
                    using (var response = await _httpClient.SendAsync(request))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            ConverterFactory.Logger.LogInformation($"Failed to delete session {session}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ConverterFactory.Logger.LogError(ex.Message);
            }
        }

        private string getBoundary()
        {
            // Appends the current UTC tick count, so boundaries made at different moments differ.
            return $"-------------------meldanix-csp-ren-------{DateTime.UtcNow.Ticks}";
        }

        private MultipartFormDataContent addStreamToFormData(Stream stream)
        {
            var form = new MultipartFormDataContent(getBoundary());
            StreamContent content = new StreamContent(stream);
            content.Headers.Add(CONTENT_TYPE_HEADER, "application/octet-stream");
            // Part name and file name are both File, sent as application/octet-stream whatever the
            // real document type.
            form.Add(content, "File", "File");

            return form;
        }

        private HttpRequestMessage createRequest(HttpMethod method, MultipartFormDataContent formData, string endpoint, string contentType, string acceptMimeType)
        {
            return new HttpRequestMessage()
            {
                Method = method,
                RequestUri = new Uri(_baseUri, endpoint),
                Headers =
                {
                    { HttpRequestHeader.ContentType.ToString(), contentType},
                    { HttpRequestHeader.Accept.ToString(), acceptMimeType}
                },
                Content = formData
            };
        }
    }

    /// <summary>
    /// Option key strings, each equal to its constant's name, grouped by the kind of conversion
    /// they belong to.
    /// </summary>
    internal class FCSOptions
    {
        //////
        // TIFF Options
        //////
        public const string TIFF_COMPRESSION = "TIFF_COMPRESSION";

        //////
        // GRAPHICS Options
        //////
        public const string GRAPHIC_EFFECT = "GRAPHIC_EFFECT";
        public const string GRAPHICS_DITHER = "GRAPHICS_DITHER";
        public const string HTML_INLINE_IMAGES = "HTML_INLINE_IMAGES";
        public const string GRAPHIC_DPI = "GRAPHIC_DPI";

        //////
        // EMAIL Options
        //////
        public const string EMAIL_DATE_TIMEZONE_OFFSET = "EMAIL_DATE_TIMEZONE_OFFSET";

        //////
        // EXCEL Options
        //////
        public const string EXCELMODE = "EXCELMODE";

        //////
        // TEXT Options
        //////
        public const string TEXT_MARGIN_BOTTOM = "TEXT_MARGIN_BOTTOM";
        public const string TEXT_MARGIN_LEFT = "TEXT_MARGIN_LEFT";
        public const string TEXT_MARGIN_RIGHT = "TEXT_MARGIN_RIGHT";
        public const string TEXT_MARGIN_TOP = "TEXT_MARGIN_TOP";
        public const string TEXT_PAGE_ORIENTATION = "TEXT_PAGE_ORIENTATION";

        //////
        // PDF Options
        //////
        public const string PDF_VERSION = "PDF_VERSION";
    }
}
