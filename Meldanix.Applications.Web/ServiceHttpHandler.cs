/*
 * Relays web service calls from browser clients to the application server, choosing a path by the
 * factory's configured client type. For Local it hands the request to ASP.NET's web-service
 * handler in process. For Soap it forwards the raw HTTP request to the service URL and copies the
 * reply back, status code included. For Remoting it buffers the body and tells a form-posted
 * "strXML=" payload from a SOAP envelope. It then deserializes the request list with a
 * serialization context chosen from the server's minimum validation version, executes it, and
 * writes the result as XML.
 */
using System;
using Meldanix.Applications.Web.Handlers;
using System.Web;
using System.Net;
using System.Web.Services.Protocols;
using System.IO;
using Meldanix.Services.Client;
using Meldanix.Types;
using Meldanix.Public;
using System.Xml;
using Meldanix.Logging;
using ServiceClientType = Meldanix.Services.Client.ServiceClientType;

namespace Meldanix.Applications.Web
{
    public class ServiceHttpHandler : MeldanixBaseHandler
    {
        public ServiceHttpHandler()
        {
        }

        /// <summary>
        /// Reported reusable; this class declares no fields, and each request obtains its clients
        /// from the factory.
        /// </summary>
        public override bool IsReusable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Not cached: every read calls the factory again with forwarding on and a new
        /// WebClientState.
        /// </summary>
        Meldanix.Public.IServiceClient ServiceClient
        {
            get
            {
                return Meldanix.Services.Client.ServiceClientFactory.GetServiceClient(true, new WebClientState());
            }
        }

        protected override void ProcessHandlerRequest(System.Web.HttpContext context)
        {
            // A client type matching none of the three cases falls through and writes nothing to
            // the response.
            switch (ServiceClientFactory.ServiceClientType)
            {
                case ServiceClientType.Local:
                    ProcessMeldanixServiceRequestLocally(context);
                    break;
                case ServiceClientType.Soap:
                    this.RedirectRequestSoap(context);
                    break;
                case ServiceClientType.Remoting:
                    this.RedirectRequestRemoting(context);
                    break;
            }
        }

        private static void ProcessMeldanixServiceRequestLocally(System.Web.HttpContext context)
        {
            System.Web.Services.Protocols.WebServiceHandlerFactory factory = new System.Web.Services.Protocols.WebServiceHandlerFactory();
            // The factory resolves the handler from the request's verb and paths; releasing it
            // after ProcessRequest hands it back to the factory.
            System.Web.IHttpHandler handler = factory.GetHandler(context, context.Request.RequestType, context.Request.FilePath, context.Request.PhysicalPath);

            handler.ProcessRequest(context);
            factory.ReleaseHandler(handler);
        }

        private void RedirectRequestRemoting(HttpContext context)
        {
            // The whole body is copied into memory so it can be read twice: once to sniff the
            // first seven characters, and again from the start to parse it as XML.
            using (MemoryStream ms = new MemoryStream())
            {
                using (context.Request.InputStream)
                {
                    StreamUtils.CopyStreamToStream(context.Request.InputStream, ms);
                }
                ms.Seek(0, SeekOrigin.Begin);

                //need to determine if this is from an ActiveXMessage...if so, it will look entirely different
                //use this approach since we want to maintain the stream for sending to the webservice below (if needed)
                using (StreamReader sr = new StreamReader(ms))
                {
                    // Seven is the length of "strXML=", the prefix of a form-encoded post; the
                    // loop stops at seven characters or at the end of the stream.
                    char[] checkForActiveX = new char[7];
                    int actualLength = 0;

                    int read;
                    do
                    {
                        read = sr.ReadBlock(checkForActiveX, actualLength, checkForActiveX.Length - actualLength);
                        actualLength += read;
                    } while (actualLength < 7 && read > 0);

                    context.Response.ContentType = "text/xml; charset=utf-8";
                    // An empty body gets only the content type and no payload.
                    if (actualLength > 0)
                    {
                        // A body shorter than seven characters leaves '\0' characters in the
                        // buffer, so it cannot match and goes to the XML path.
                        if (string.Equals(new string(checkForActiveX), "strXML=", StringComparison.InvariantCulture))
                        {
                            //this is an ActiveXMessage
                            this.SendActiveXMessageViaRemoting(sr.ReadToEnd(), context.Response.OutputStream);
                        }
                        else
                        {
                            // The reader has already consumed the sniffed characters and possibly
                            // more into its buffer, so the memory stream is rewound before it is
                            // parsed again.
                            ms.Seek(0, SeekOrigin.Begin);
                            SendMessageViaRemoting(ms, context.Response.OutputStream);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Both context builders work the same way. A positive minimum version from the server
        /// means the client's request headers decide the context, and a client below the lowest
        /// validation version causes a throw. Zero or less falls back to a default context, which
        /// here is SerializationFlags.None.
        /// </summary>
        public void getActiveXSerializationContextViaConfig(out SerializationContext context,
                                                            out int minVersion)
        {
            minVersion = GetValidationFromServer();

            if (minVersion > 0)
            {
                context = SerializationContext.GetClientSerializationContext(System.Web.HttpContext.Current.Request.Headers);
                ThrowIfNotMinimumValidationVersion(context);
            }
            else
            {
                context = new SerializationContext(SerializationFlags.None);
            }
        }
        /// <summary>
        /// Same rule as the strXML= builder, but the fallback default here is
        /// SerializationFlags.Columns.
        /// </summary>
        public void getExecuteSerializationContextViaConfig(out SerializationContext context,
                                                            out int minVersion)
        {
            minVersion = GetValidationFromServer();

            if (minVersion > 0)
            {
                context = SerializationContext.GetClientSerializationContext(System.Web.HttpContext.Current.Request.Headers);
                ThrowIfNotMinimumValidationVersion(context);
            }
            else
            {
                context = new SerializationContext(SerializationFlags.Columns);
            }
        }
        /// <summary>
        /// The payload after the "strXML=" prefix is URL-encoded, so it is decoded before ReadXml;
        /// an empty request list or a result that is not a ResponseList writes nothing.
        /// </summary>
        private void SendActiveXMessageViaRemoting(string incomingXML,
                                                    Stream outputStream)
        {
            SerializationContext context;
            int minVersion;
            getActiveXSerializationContextViaConfig(out context, out minVersion);

            incomingXML = HttpUtility.UrlDecode(incomingXML);
            RequestList reqs = new RequestList();
            reqs.ReadXml(incomingXML, context);

            if (reqs.Count > 0)
            {
                ResponseList resps = ServiceClient.Execute(reqs) as ResponseList;

                if (resps != null)
                {
                    string activeXResponse = Meldanix.Public.Utility.ServiceObjectToXml(resps, context);

                    // The whole response XML becomes escaped text inside one "string" element.
                    // Disposing the writer also disposes the StreamWriter, which flushes and
                    // closes the response output stream.
                    using (XmlTextWriter xtw = new XmlTextWriter(new StreamWriter(outputStream)))
                    {
                        xtw.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""utf-8""");

                        xtw.WriteStartElement("string");
                        xtw.WriteAttributeString("xmlns", "http://tempuri.org/");
                        xtw.WriteString(activeXResponse);
                        xtw.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the posted XML node by node, acts on the first node named strXML or Ping, and then
        /// stops; a body with neither writes nothing.
        /// </summary>
        private void SendMessageViaRemoting(Stream stream, Stream outputStream)
        {
            using (XmlTextReader xtr = new XmlTextReader(new StreamReader(stream)))
            {
                // A DTD in the posted body is skipped rather than processed or rejected.
                xtr.DtdProcessing = DtdProcessing.Ignore;

                while (xtr.Read())
                {
                    string elementName = xtr.Name;

                    switch (elementName)
                    {
                        case "strXML":
                            // ReadInnerXml returns the element's content with its entities still
                            // escaped, which SendExecuteViaRemoting HTML-decodes before parsing.
                            string innerXml = xtr.ReadInnerXml();
                            this.SendExecuteViaRemoting(innerXml, outputStream);
                            return;
                        case "Ping":
                            this.SendPingViaRemoting(outputStream);
                            return;
                    }
                }
            }
        }

        private void SendExecuteViaRemoting(string xml, Stream outputStream)
        {
            RequestList reqs = new RequestList();
            SerializationContext context;
            int minVersion;
            // The context is built and the XML read before the try, so a failed version check or
            // unreadable XML propagates instead of being returned as a ServiceError.
            getExecuteSerializationContextViaConfig(out context, out minVersion);

            reqs.ReadXml(HttpUtility.HtmlDecode(xml), context);

            try
            {
                ResponseList resps = ServiceClient.Execute(reqs) as ResponseList;

                if (resps != null)
                {
                    LoadExecuteResponse(resps, outputStream);
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                // Execution errors are logged and then sent back as a serialized ServiceError
                // inside the same SOAP envelope a successful reply uses.
                LoadExecuteResponse(new ServiceError(ex.Message, ex.Source, ex.StackTrace, ex.TargetSite.Name), outputStream);
            }
        }

        /// <summary>
        /// Serializes with a context taken freshly from the client's headers, not the one used to
        /// read the request. The result is written as escaped text in an
        /// Envelope/Body/ExecuteResponse/ExecuteResult chain.
        /// </summary>
        private void LoadExecuteResponse(Meldanix.Public.ServiceObject so, Stream outputStream)
        {
            string rspXml = Meldanix.Public.Utility.ServiceObjectToXml(
                                so,
                                SerializationContext.GetClientSerializationContext(System.Web.HttpContext.Current.Request.Headers));

            using (XmlTextWriter xtw = new XmlTextWriter(new StreamWriter(outputStream)))
            {
                xtw.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""utf-8""");

                xtw.WriteStartElement("soap:" + "Envelope");
                xtw.WriteAttributeString("xmlns:soap", "http://schemas.xmlsoap.org/soap/envelope/");
                xtw.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                xtw.WriteAttributeString("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
                xtw.WriteStartElement("soap:" + "Body");
                xtw.WriteStartElement("ExecuteResponse");
                xtw.WriteAttributeString("xmlns", "http://tempuri.org/");
                xtw.WriteStartElement("ExecuteResult");
                xtw.WriteString(rspXml);
                // Four closes, for ExecuteResult, ExecuteResponse, Body and Envelope in that
                // order.
                xtw.WriteEndElement();
                xtw.WriteEndElement();
                xtw.WriteEndElement();
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// A failed ping is logged and answered with the text FAILURE inside the usual PingResponse
        /// envelope, not with an error status.
        /// </summary>
        private void SendPingViaRemoting(Stream outputStream)
        {
            string pingAck;

            try
            {
                // The cast needs the factory's client to implement IServiceClientInternal; if it
                // does not, the InvalidCastException is caught like any other error and reported
                // as FAILURE.
                pingAck = ((IServiceClientInternal)ServiceClient).Ping();
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                pingAck = "FAILURE";
            }

            using (XmlTextWriter xtw = new XmlTextWriter(new StreamWriter(outputStream)))
            {
                xtw.WriteProcessingInstruction("xml", @"version=""1.0"" encoding=""utf-8""");

                xtw.WriteStartElement("soap:" + "Envelope");
                xtw.WriteAttributeString("xmlns:soap", "http://schemas.xmlsoap.org/soap/envelope/");
                xtw.WriteAttributeString("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                xtw.WriteAttributeString("xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
                xtw.WriteStartElement("soap:" + "Body");
                xtw.WriteStartElement("PingResponse");
                xtw.WriteAttributeString("xmlns", "http://tempuri.org/");
                xtw.WriteStartElement("PingResult");
                xtw.WriteString(pingAck);
                xtw.WriteEndElement();
                xtw.WriteEndElement();
                xtw.WriteEndElement();
                xtw.WriteEndElement();
            }
        }

        private void ThrowIfNotMinimumValidationVersion(SerializationContext context)
        {
            if (!context.ValidationContext.IsAtLeast(SerializationContext.LowestValidationVersion))
                throw new Exception("Client does not support minimum request validation version level.");
        }

        /// <summary>
        /// Makes a round trip to the Utility provider on every remoting execute or strXML= call and
        /// reads minVersion from the first response; that value picks the context in the two
        /// get...ViaConfig methods.
        /// </summary>
        private int GetValidationFromServer()
        {
            RequestList reqs = new RequestList();
            Request req = new Request();

            req.Name = "GetSerializationContext";
            req.ServiceProvider = "Utility";
            reqs.Add(req);
            ResponseList resps = ServiceClient.Execute(reqs) as ResponseList;

            return (Convert.ToInt32(resps[0].Parameters.Values["minVersion"]));
        }

        /// <summary>
        /// Forwards the request as received. GET passes through, a POST without a SOAPAction header
        /// goes to the service URL plus "/Execute", and any other verb throws. An upstream error
        /// that carries an HTTP reply is relayed with its status code, while one without a reply is
        /// rethrown.
        /// </summary>
        private void RedirectRequestSoap(System.Web.HttpContext context)
        {
            bool isSoapRequest = context.Request.Headers["SOAPAction"] != null;
            string url = ServiceClientFactory.Url;
            SoapServiceClient serviceClient = Meldanix.Services.Client.ServiceClientFactory.GetServiceClient(url,
                                                                   ServiceClientType.Soap,
                                                                   new WebClientState()) as SoapServiceClient;
            HttpWebRequest request = null;

            switch (context.Request.HttpMethod)
            {
                case "GET":
                    request = setupRedirectRequest(url, context, serviceClient.CookieContainer);
                    break;
                case "POST":
                    if (!isSoapRequest)
                    {
                        if (context.Request.HttpMethod == "POST")
                            url += @"/Execute";
                    }

                    request = setupRedirectRequest(url, context, serviceClient.CookieContainer);
                    // Only a body with positive length is copied; disposing the upstream request
                    // stream completes the body before GetResponse is called.
                    if (context.Request.ContentLength > 0)
                    {
                        using (Stream requestStream = context.Request.InputStream)
                        {
                            using (Stream outputStream = request.GetRequestStream())
                            {
                                StreamUtils.CopyStreamToStream(requestStream, outputStream);
                            }
                        }
                    }

                    break;
                default:
                    throw new InvalidOperationException("Verb [" + context.Request.HttpMethod + "] is not supported.");
            }

            WebResponse requestResponse;
            try
            {
                requestResponse = request.GetResponse();
            }
            catch (WebException ex)
            {
                if (ex.Response == null)
                    throw;
                requestResponse = ex.Response;
                HttpWebResponse errorResponse = ex.Response as HttpWebResponse;
                if (errorResponse != null)
                    context.Response.StatusCode = (int)errorResponse.StatusCode;
            }

            using (requestResponse)
            {
                context.Response.ContentType = requestResponse.ContentType;

                // WebResponse reports -1 when no length is known, so only a declared empty body
                // (0) skips the copy.
                if (requestResponse.ContentLength != 0)
                {
                    using (Stream outputStream = context.Response.OutputStream)
                    {
                        using (Stream responseStream = requestResponse.GetResponseStream())
                        {
                            StreamUtils.CopyStreamToStream(responseStream, outputStream);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends the client's query string unchanged: a RawUrl ending in "?op=x" adds "?op=x" to
        /// url, and a RawUrl with no '?' leaves url as it is.
        /// </summary>
        private HttpWebRequest setupRedirectRequest(string url,
                                                    HttpContext context,
                                                    CookieContainer cookies)
        {
            int queryStringIndex = context.Request.RawUrl.IndexOf('?');

            if (queryStringIndex >= 0)
            {
                url += context.Request.RawUrl.Substring(queryStringIndex);
            }

            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

            // The whole-request and read/write timeouts get the same configured value in
            // milliseconds; when none is configured, the HttpWebRequest defaults stay.
            if (ServiceClientConfiguration.Instance.ExecutionTimeout.HasValue)
            {
                int timeout = ServiceClientConfiguration.Instance.ExecutionTimeout.Value;
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
            }

            request.CookieContainer = cookies;
            Web.Utilities.Utility.CopyHeaders(context.Request, request);
            // Set after CopyHeaders, so this marker replaces any copied header of the same name.
            request.Headers.Set("Meldanix_IsForwarded", "true");
            // User-Agent and Content-Type are restricted headers that HttpWebRequest accepts only
            // through its properties, so they are set explicitly here.
            request.UserAgent = context.Request.UserAgent;
            request.ContentType = context.Request.ContentType;
            request.Method = context.Request.HttpMethod;
            // The forwarded call authenticates with the process's default credentials, not with
            // anything the browser sent.
            request.UseDefaultCredentials = true;

            return request;
        }
    }
}
