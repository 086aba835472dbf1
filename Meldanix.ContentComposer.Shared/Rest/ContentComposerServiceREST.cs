/*
 * Wraps a REST service reached at Url in blocking calls that return true or false, with results
 * handed back through out parameters. Each public method builds one HttpRequestMessage, sends it
 * through the injected HttpClient and waits for the reply. If sending throws, the exception is
 * logged and the method returns false. Only status 200 counts as success, so 201 or 204 give
 * false. Any other status logs the response body and returns false. The id from
 * CreateCommunication goes into the path of the start, close, document and delete routes, and
 * start and close share one helper that builds the state request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Meldanix.ContentComposer.Shared.Rest.Models;
using Meldanix.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Meldanix.ContentComposer.Shared.Rest
{
    public class ContentComposerServiceREST : IContentComposerService
    {
        /// <summary>
        /// Each route is appended after a slash, e.g. "/systems" follows Url directly, so Url is
        /// expected without a trailing slash. It is the only mutable state and is read at every
        /// request.
        /// </summary>
        public string Url { get; set; } = string.Empty;

        /// <summary>
        /// Filter code sent in the folders query and used to pick the bundle out of a start
        /// response.
        /// </summary>
        private const string OBJECT_TYPE_BUNDLE = "P";
        /// <summary>
        /// Filter code used to pick the document objects out of a start response.
        /// </summary>
        private const string OBJECT_TYPE_DOCUMENT = "D";

        /// <summary>
        /// One static, mutable instance is shared by every request and every service object, so
        /// changing its properties changes all later create bodies. It serializes as
        /// {"mwsaction":{"name":"DATASELECTION","configured":1}}.
        /// </summary>
        private static readonly MWSActionOption DATA_SELECTION = new MWSActionOption
        {
            MWSAction = new MWSActionRequest
            {
                Name = "DATASELECTION",
                Configured = 1,
            },
        };
        
        /// <summary>
        /// Injected by the caller and never disposed here, so the caller owns its lifetime, timeout
        /// and handlers.
        /// </summary>
        private readonly HttpClient _http;
        public ContentComposerServiceREST(HttpClient httpClient)
        {
            _http = httpClient;
        }

        /// <summary>
        /// Translates the enum into the command strings the service expects. Looking up a
        /// StartCommand value not listed here throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<StartCommand, string> _commandMap = new Dictionary<StartCommand, string>
        {
            { StartCommand.setParameters, "SET_PARAMETERS" },
            { StartCommand.selectTemplate, "SELECT_OBJECT" },
            { StartCommand.selectData, "SELECT_DATA" },
            { StartCommand.completeStructure, "COMPLETE_STRUCTURE" },
            { StartCommand.createDocuments, "CREATE_DOCUMENTS" },
            { StartCommand.forwardDocuments, "FORWARD_DOCUMENTS" },
            { StartCommand.printDocument, "PRINT_DOCUMENTS" },
            { StartCommand.printAndArchive, "PRINT_AND_ARCHIVE" },
            { StartCommand.continueLastAction, "CONTINUE_LAST_ACTION" },
        };

        /// <summary>
        /// Lowercase wire names for state changes. The indexer throws for any action not listed.
        /// </summary>
        private static readonly Dictionary<CommunicationStateAction, string> _stateMap = new Dictionary<CommunicationStateAction, string>
        {
            { CommunicationStateAction.open, "open" },
            { CommunicationStateAction.start, "start" },
            { CommunicationStateAction.close, "close" },
        };

        /// <summary>
        /// Sends an unauthenticated GET to the health route and treats only 200 as reachable.
        /// </summary>
        public bool Ping()
        {
            var request = new HttpRequestMessage()
            {
                RequestUri = new Uri($"{Url}/health"),
                Method = HttpMethod.Get
            };

            HttpResponseMessage response;
            try
            {
                // Task.Run plus Result blocks the calling thread until the reply arrives. Failures
                // come out wrapped in AggregateException, which the general catch handles like any
                // other exception.
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, "Failed to ping mws rest api");
                return false;
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request} returned 200OK");
                return true;
            }
            // Content may be null, so the null-conditional call falls back to an empty string and
            // the log line can still be written.
            var contents = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            // Interpolating the response uses HttpResponseMessage.ToString, which includes the
            // status and headers alongside the body text.
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"GET {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {contents}");
            return false;
        }

        /// <summary>
        /// Systems is set to an empty sequence first, so callers never see null even when the
        /// method returns false.
        /// </summary>
        public bool GetSystems(string token, out IEnumerable<IMWSSystem> systems)
        {
            systems = Enumerable.Empty<IMWSSystem>();
            
            var request = new HttpRequestMessage()
            {
                RequestUri = new Uri($"{Url}/systems"),
                Method = HttpMethod.Get
            };
            // The token is sent as-is after the "Bearer" scheme, and the same pattern is repeated
            // in each authenticated method.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"{request.Method} {request.RequestUri} threw an exception");
                return false;
            }
            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request.Method} {request.RequestUri} returned 200OK");
                var contents = Task.Run(() => response.Content.ReadAsStringAsync()).Result;
                // Turning the JSON into system objects is left entirely to
                // MWSSystem.GetSystemsFromJson.
                systems = MWSSystem.GetSystemsFromJson(contents);
                return true;
            }
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"GET {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// SystemOID is put into the path without escaping, so it must be a single path segment.
        /// The query asks the folders route for entries of type OBJECT_TYPE_BUNDLE only.
        /// </summary>
        public bool GetAllBundles(string token, string systemOID, out IEnumerable<IMWSFolder> bundles)
        {
            bundles = Enumerable.Empty<IMWSFolder>();
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri($"{Url}/systems/{systemOID}/folders?filter={OBJECT_TYPE_BUNDLE}"),
                Method = HttpMethod.Get
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"{request.Method} {request.RequestUri} threw an exception");
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request.Method} {request.RequestUri} returned 200OK");
                var contents = Task.Run(() => response.Content.ReadAsStringAsync()).Result;
                // The folder JSON is parsed by MWSFolder.GetFoldersFromJson, and that result
                // becomes the bundles.
                bundles = MWSFolder.GetFoldersFromJson(contents);
                return true;
            }
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"GET {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// POSTs a create body and, on 200, returns the new id read from the reply.
        /// </summary>
        public bool CreateCommunication(string token, string systemOID, string bundleName, string type, string title, string xml, out string communicationId)
        {
            communicationId = string.Empty;
            
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri($"{Url}/communications"),
                Method = HttpMethod.Post
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // The DATASELECTION action is added only when xml is non-empty. For null or empty xml,
            // default Newtonsoft settings send "options":null together with the given objectdata
            // value.
            var model = new CreateCommunicationModel
            {
                BundleSystemOid = systemOID,
                BundleName = bundleName,
                Type = type,
                Title = title,
                ObjectData = xml,
                Options = string.IsNullOrEmpty(xml) ? null : new CreateCommunicationOptions
                {
                    Items = new List<MWSActionOption>
                    {
                        DATA_SELECTION,
                    }
                }
            };
            string json = JsonConvert.SerializeObject(model);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"{request.Method} {request.RequestUri} threw an exception");
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request.Method} {request.RequestUri} returned 200OK");
                var contents = Task.Run(() => response.Content.ReadAsStringAsync()).Result;
                // The reply is expected to be shaped like {"mws":{"process":{"id":...}}}, and the
                // id token is cast to string.
                JObject responseJson = JObject.Parse(contents);
                communicationId = (string) responseJson["mws"]["process"]["id"];
                return true;
            }
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"POST {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// On false, documents stays null rather than empty, unlike GetSystems and GetAllBundles.
        /// Callers must therefore check the return value before enumerating it.
        /// </summary>
        public bool StartCommunication(string token, string communicationId, StartCommand command, out IEnumerable<IMWSObject> documents, out IMWSObject? bundle)
        {
            documents = null;
            bundle = null;
            
            // The helper builds a PUT to the state route with action "start" and the mapped
            // command string.
            var request = CreateCommunicationChangeRequest(token, communicationId, CommunicationStateAction.start,
                command);
            
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"{request.Method} {request.RequestUri} threw an exception");
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request.Method} {request.RequestUri} returned 200OK");
                var contents = Task.Run(() => response.Content.ReadAsStringAsync()).Result;
                // The same reply body is parsed twice: once keeping the objects of type "D" as
                // documents, and once keeping type "P".
                documents = MWSObject.GetObjectsFromJson(contents, OBJECT_TYPE_DOCUMENT);
                // Only the first bundle object is kept. If there is none, FirstOrDefault leaves
                // bundle null.
                bundle = MWSObject.GetObjectsFromJson(contents, OBJECT_TYPE_BUNDLE).FirstOrDefault();
                return true;
            }
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"PUT {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// Fetches one named file of a communication as raw bytes. Both communicationId and
        /// fileName go into the path unescaped.
        /// </summary>
        public bool DownloadDocument(string token, string communicationId, string fileName, out byte[]? documentBytes)
        {
            documentBytes = null;
            
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri($"{Url}/communications/{communicationId}/docs/{fileName}"),
                Method = HttpMethod.Get
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"{request.Method} {request.RequestUri} threw an exception");
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request.Method} {request.RequestUri} returned 200OK");
                // The body is read as bytes rather than text, so binary documents arrive
                // unchanged.
                documentBytes = Task.Run(() => response.Content.ReadAsByteArrayAsync()).Result;
                return true;
            }
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"GET {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// PUTs raw bytes to the same docs route that DownloadDocument reads. Unlike the other
        /// methods, it logs nothing on success, and on an exception it logs only the exception.
        /// </summary>
        public bool UploadDocument(string token, string communicationId, string fileName, byte[] documentBytes)
        {
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri($"{Url}/communications/{communicationId}/docs/{fileName}"),
                Method = HttpMethod.Put
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            // DocumentBytes must not be null, because ByteArrayContent throws
            // ArgumentNullException before the try is reached.
            request.Content = new ByteArrayContent(documentBytes);
            // The octet-stream type tells the service the body is opaque bytes rather than JSON.
            request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/octet-stream");
            
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"PUT {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// Sends the "close" state change. The named status argument skips command, so the body
        /// carries "command":null and the status number as processState.
        /// </summary>
        public bool CloseCommunication(string token, string communicationId, CommunicationStatus status)
        {
            var request = CreateCommunicationChangeRequest(token, communicationId, CommunicationStateAction.close,
                status: status);
            
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"{request.Method} {request.RequestUri} threw an exception");
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request.Method} {request.RequestUri} returned 200OK");
                return true;
            }
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"PUT {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// Removes the whole communication by its id with an authenticated DELETE that has no body.
        /// </summary>
        public bool DeleteCommunication(string token, string communicationId)
        {
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri($"{Url}/communications/{communicationId}"),
                Method = HttpMethod.Delete
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            
            HttpResponseMessage response;
            try
            {
                response = Task.Run(() => _http.SendAsync(request)).Result;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"{request.Method} {request.RequestUri} threw an exception");
                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Trace, $"{request.Method} {request.RequestUri} returned 200OK");
                return true;
            }
            
            var content = Task.Run(() => response.Content?.ReadAsStringAsync() ?? Task.FromResult(string.Empty)).Result;
            ErrorViewerWriter.WriteMessage(Microsoft.Extensions.Logging.LogLevel.Error, $"DELETE {request.RequestUri} returned {response.StatusCode}. Response: {response}, Content: {content}");
            return false;
        }

        /// <summary>
        /// Shared by start and close. It builds an authenticated PUT to /communications/{id}/state
        /// with a JSON body. For example, a start with createDocuments serializes to
        /// {"action":"start","command":"CREATE_DOCUMENTS","options":{},"processState":null}.
        /// </summary>
        private HttpRequestMessage CreateCommunicationChangeRequest(string token, string communicationId, CommunicationStateAction action, StartCommand? command = null, CommunicationStatus? status = null)
        {
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri($"{Url}/communications/{communicationId}/state"),
                Method = HttpMethod.Put,
                Headers =
                {
                    Authorization = new AuthenticationHeaderValue("Bearer", token),
                }
            };

            var model = new StartCommunicationModel
            {
                Action = _stateMap[action],
                Options = new StartCommunicationOptions(),
            };
            if (command is not null)
            {
                model.Command = _commandMap[command.Value];
            }

            if (status is not null)
            {
                // The status is sent as its numeric value in string form, e.g. an enum value of 2
                // becomes "2".
                model.ProcessState = Convert.ToString((int) status.Value);
            }
            
            string json = JsonConvert.SerializeObject(model);

            request.Content = new StringContent(json, Encoding.UTF8, "application/json");

            return request;
        }
    }
}
