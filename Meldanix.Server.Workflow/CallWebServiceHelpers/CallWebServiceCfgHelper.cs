/*
 * Configuration-time support for a web service call action: it fetches a WSDL, produces the XML
 * description of its generated proxy, and runs a test call. GetWebServiceDescription creates a
 * temporary AppDomain, creates AppDomainHelper inside it, passes the credentials across as plain
 * strings, and has it generate a proxy assembly for each enabled protocol. Those results are
 * handed to Assembly2WebServiceXml, and then the domain is unloaded. StatusMessageCallbackByRef
 * and CancellationTokenByRef are MarshalByRefObject wrappers, so progress reports and cancellation
 * checks cross the domain boundary by reference. TestWebServiceMethod first rewrites the config's
 * Value elements with HandleParseTokensAndIsArrayAttribute and then invokes the service, either in
 * its own domain or in the current one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security.Policy;
using System.Threading;
using System.Web.Services.Configuration;
using System.Xml;

namespace Meldanix.Server.Workflow.CallWebServiceHelpers
{
    public class CallWebServiceCfgHelper
    {
        /// <summary>
        /// Supplied by the caller to replace tokens in a value's text. It is applied only to Value
        /// elements marked parseTokens="true".
        /// </summary>
        public delegate string TextTokenExpander(string text);

        /// <summary>
        /// Replaces one Value element with one or more new Value siblings. For example,
        /// isArray="true" with text "a, b" yields two Values, "a" and "b", which are trimmed when
        /// tokens are not parsed. With parseTokens each piece goes untrimmed through the expander.
        /// When neither attribute is true the node is left unchanged. The node must have a parent,
        /// and the attribute text must parse as a Boolean or Convert.ToBoolean throws.
        /// </summary>
        public static void HandleParseTokensAndIsArrayAttribute(XmlNode xmlValue, TextTokenExpander tokenExpander)
        {
            XmlDocument xmlDoc = xmlValue.OwnerDocument;

            //Get the parseTokens attribute - Defaults to false
            bool parseTokens = false;
            XmlNode attrib = xmlValue.SelectSingleNode("@parseTokens");
            if (attrib != null)
            {
                parseTokens = Convert.ToBoolean(attrib.InnerText);
            }

            //Get the isArray attribute - Defaults to false
            bool isArray = false;
            attrib = xmlValue.SelectSingleNode("@isArray");
            if (attrib != null)
            {
                isArray = Convert.ToBoolean(attrib.InnerText);
            }

            //Check if we need to break down the xml node
            if (parseTokens || isArray)
            {
                List<string> valueTextList = new List<string>();
                if (isArray)
                {
                    // The split is on plain commas with no escaping. Empty text still yields one
                    // empty piece, and therefore one empty Value.
                    valueTextList.AddRange(xmlValue.InnerText.Split(','));
                }
                else
                {
                    valueTextList.Add(xmlValue.InnerText);
                }

                foreach (string valueText in valueTextList)
                {
                    XmlElement xmlElement = xmlDoc.CreateElement("Value");
                    // The new elements are appended at the end of the parent's children, not at
                    // the original position, and they are added before the original is removed.
                    xmlValue.ParentNode.AppendChild(xmlElement);

                    //Tokenized Text
                    if (parseTokens)
                    {
                        xmlElement.InnerText = tokenExpander(valueText);
                    }
                    else
                    {
                        xmlElement.InnerText = valueText.Trim();
                    }
                }

                xmlValue.ParentNode.RemoveChild(xmlValue);
            }
        }

        public static WsdlInfo GetWsdl(IWorkflowTraceByRef trace, string wsdlLocation, string proxyServer, string proxyUserName, string proxyPassword, string proxyDomain, string authUserName, string authPassword, string authDomain, string srvcNamespace)
        {
            ICredentials proxyCreds = null;
            // A credential object is built only when a user name is given. Otherwise null is
            // passed and the request goes out without that credential.
            if (!String.IsNullOrEmpty(proxyUserName))
            {
                proxyCreds = new NetworkCredential(proxyUserName, proxyPassword, proxyDomain);
            }

            ICredentials authCreds = null;
            if (!String.IsNullOrEmpty(authUserName))
            {
                authCreds = new NetworkCredential(authUserName, authPassword, authDomain);
            }

            // A relative or malformed location makes the Uri constructor throw before any request
            // is made.
            return Wsdl2Assembly.GetWsdl(trace, new Uri(wsdlLocation), proxyServer, proxyCreds, authCreds);
        }

        public static string GetWebServiceDescription(IWorkflowTraceByRef trace, string wsdlLocation, string proxyServer, ICredentials proxyCredentials, ICredentials authCredentials, string srvcNamespace, out bool mustRetrieveWSDLAtExecution)
        {
            // Convenience overload with no status reporting and a token that never cancels.
            return GetWebServiceDescription(trace, wsdlLocation, proxyServer, proxyCredentials, authCredentials, srvcNamespace, null, CancellationToken.None, out mustRetrieveWSDLAtExecution);
        }

        public static string GetWebServiceDescription(IWorkflowTraceByRef trace, string wsdlLocation, string proxyServer, ICredentials proxyCredentials, ICredentials authCredentials, string srvcNamespace, Action<State> statusMessageCallback, CancellationToken cancelToken, out bool mustRetrieveWSDLAtExecution)
        {
            trace.Write("Getting web service description from {0}", wsdlLocation);

            //Create App Domain for secondary step
            AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
            // The new domain copies the current domain's setup and evidence, so it resolves this
            // assembly from the same base directory.
            Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);
            // Generated proxy assemblies are loaded into this domain, and unloading the domain is
            // what discards them.
            AppDomain appDomain = AppDomain.CreateDomain(@"WFActionCallWebService_Config_AppDomain", evidence, setup);

            // The finally block unloads the domain on every path, including exceptions and
            // cancellation.
            try
            {
                //Create instance of helper in second app domain 
                string executingAssemblyCodeBase = Assembly.GetExecutingAssembly().CodeBase;
                // AppDomainHelper derives from MarshalByRefObject, so this is a proxy and every
                // call below runs inside the new domain.
                AppDomainHelper tempHelper = (AppDomainHelper)appDomain.CreateInstanceFromAndUnwrap(executingAssemblyCodeBase, typeof(AppDomainHelper).FullName);

                //Call Initialize to pass values to second app domain
                if (proxyCredentials != null)
                {
                    // Both credentials must be NetworkCredential instances, or the cast throws.
                    // The helper rebuilds them from strings on its side of the boundary.
                    NetworkCredential nc = (NetworkCredential)proxyCredentials;
                    tempHelper.SetProxyCredentials(nc.UserName, nc.Password, nc.Domain);
                }

                if (authCredentials != null)
                {
                    NetworkCredential nc = (NetworkCredential)authCredentials;
                    tempHelper.SetCredentials(nc.UserName, nc.Password, nc.Domain);
                }

                // Cancellation is checked once here, and the next call keeps checking it per
                // protocol inside the other domain. The enabled protocols come from the web
                // services configuration section, and a null callback is still wrapped, since
                // Callback ignores a null action.
                cancelToken.ThrowIfCancellationRequested();

                //Get the web service description from the temporary app domain
                string wsdlXmlDescription = tempHelper.CreateWebServiceXml(trace, new Uri(wsdlLocation), proxyServer, WebServicesSection.Current.EnabledProtocols, srvcNamespace, new StatusMessageCallbackByRef(statusMessageCallback), new CancellationTokenByRef(cancelToken), out mustRetrieveWSDLAtExecution);

                return wsdlXmlDescription;
            }
            finally
            {
                //Unload the app domain
                AppDomain.Unload(appDomain);
            }
        }

        public static string TestWebServiceMethod(IWorkflowTraceByRef trace, TextTokenExpander tokenExpander, string wsdl, string xmlConfig, bool useSeparateAppDomin, string srvcNamespace)
        {
            AppDomain callAppDomain = null;
            AppDomainHelper helper = null;
            string retValue = string.Empty;
            trace.Write("Testing web service method call...");

            try
            {
                // The separate domain isolates any generated assemblies the test call loads. The
                // in-process path avoids creating a domain, but those assemblies stay loaded.
                if (useSeparateAppDomin)
                {
                    //Create App Domain for secondary step
                    trace.Write("Creating app domain...");
                    AppDomainSetup setup = AppDomain.CurrentDomain.SetupInformation;
                    Evidence evidence = new Evidence(AppDomain.CurrentDomain.Evidence);
                    callAppDomain = AppDomain.CreateDomain(@"WFActionCallWebService_Config_AppDomain", evidence, setup);

                    //Create instance of helper in second app domain 
                    string executingAssemblyCodeBase = Assembly.GetExecutingAssembly().CodeBase;
                    helper = (AppDomainHelper)callAppDomain.CreateInstanceFromAndUnwrap(executingAssemblyCodeBase, typeof(AppDomainHelper).FullName);
                }
                else
                {
                    helper = new AppDomainHelper();
                }

                XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
                XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                // Ignoring DTDs, together with the null resolver, keeps parsing of the config from
                // fetching external content.
                xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
                using (StringReader s = new StringReader(xmlConfig))
                {
                    using (var xmlReader = XmlReader.Create(s, xmlReaderSettings))
                    {
                        xmlDoc.Load(xmlReader);
                    }
                }
                // The selected nodes are copied to a list first, so this loop is not upset when the helper
                // replaces nodes in the document.
                foreach (XmlNode xmlValue in xmlDoc.SelectNodes("//Value").Cast<XmlNode>().ToList())
                {
                    // Values created by the helper are not in the snapshot, so each original node
                    // is rewritten exactly once.
                    HandleParseTokensAndIsArrayAttribute(xmlValue, tokenExpander);
                }

                trace.Write("Starting test call...");
                // The document is passed across as an InnerXml string, and the helper parses it
                // again on its side.
                string xmlResult = helper.TestMethodCall(trace, wsdl, xmlDoc.InnerXml, srvcNamespace);

                retValue = xmlResult;

            }
            finally
            {
                // Only the separate-domain path created a domain. The in-process helper needs no
                // cleanup.
                if (callAppDomain != null)
                {
                    trace.Write("Unloading app domain...");
                    //Call App domain unload
                    AppDomain.Unload(callAppDomain);
                }
            }

            return retValue;
        }

        #region Nested Classes / Structures / Enums

        /// <summary>
        /// Created inside the temporary domain. The credential fields stay null unless the matching
        /// Set method is called before CreateWebServiceXml.
        /// </summary>
        private class AppDomainHelper : MarshalByRefObject
        {
            private ICredentials _proxyCredentials;
            private ICredentials _credentials;

            public AppDomainHelper() : base()
            {
            }

            public void SetProxyCredentials(string userName, string password, string domain)
            {
                _proxyCredentials = new NetworkCredential(userName, password, domain);
            }

            public void SetCredentials(string userName, string password, string domain)
            {
                _credentials = new NetworkCredential(userName, password, domain);
            }

            public string CreateWebServiceXml(IWorkflowTraceByRef trace, Uri wsdlUri, string proxyServer, WebServiceProtocols protocols, string nameSpace, out bool mustRetrieveWSDLAtExecution)
            {
                // Call the full signature without a status callback and without cancellation
                return CreateWebServiceXml(trace, wsdlUri, proxyServer, protocols, nameSpace, null, new CancellationTokenByRef(CancellationToken.None), out mustRetrieveWSDLAtExecution);
            }

            /// <summary>
            /// A proxy assembly is generated for each enabled protocol. mustRetrieveWSDLAtExecution
            /// becomes true if any protocol reports it, and results without an assembly are
            /// dropped. If every protocol fails, Assembly2WebServiceXml receives an empty array and
            /// returns only the root element.
            /// </summary>
            public string CreateWebServiceXml(IWorkflowTraceByRef trace, Uri wsdlUri, string proxyServer, WebServiceProtocols protocols, string nameSpace, StatusMessageCallbackByRef statusMessageCallback, CancellationTokenByRef cancelToken, out bool mustRetrieveWSDLAtExecution)
            {
                List<Wsdl2AssemblyResults> w2aResultList = new List<Wsdl2AssemblyResults>();
                mustRetrieveWSDLAtExecution = false;

                foreach (WebServiceProtocols protocol in ConvertToProtocolArray(protocols))
                {
                    // Checked before each protocol, so a cancellation takes effect between
                    // generation steps rather than in the middle of one.
                    cancelToken.ThrowIfCancellationRequested();
                    bool mustRetrieveWSDLAtExecutionLocal;
                    Wsdl2AssemblyResults w2aResults = Wsdl2Assembly.CreateAssembly(trace, wsdlUri, proxyServer, _proxyCredentials, _credentials, protocol, nameSpace, statusMessageCallback, cancelToken, out mustRetrieveWSDLAtExecutionLocal);

                    if (mustRetrieveWSDLAtExecutionLocal)
                    {
                        mustRetrieveWSDLAtExecution = true;
                    }

                    if (w2aResults.Assembly != null)
                    {
                        w2aResultList.Add(w2aResults);
                    }
                }

                if (statusMessageCallback != null)
                {
                    // Reported once, after all protocols have been generated and just before the
                    // XML is built.
                    statusMessageCallback.Callback(State.GeneratingXmlDescribingProxyClient);
                }

                return Assembly2WebServiceXml.CreateXml(w2aResultList.ToArray());
            }

            public string TestMethodCall(IWorkflowTraceByRef trace, string wsdl, string xmlConfig, string nameSpace)
            {
                //Create the call helpers
                using (CallWebServiceInvokeHelper srvcHelper = new CallWebServiceInvokeHelper(trace, null))
                {
                    //Convert the xml string to an xml document
                    XmlDocument xmlDocument = new XmlDocument { XmlResolver = null };
                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
                    xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
                    using (StringReader s = new StringReader(xmlConfig))
                    {
                        using (var xmlReader = XmlReader.Create(s, xmlReaderSettings))
                        {
                            xmlDocument.Load(xmlReader);
                        }
                    }
                    //Call the Call Web Service
                    xmlDocument = srvcHelper.Invoke(wsdl, xmlDocument, nameSpace);

                    //convert the xml document to a string
                    return xmlDocument.InnerXml;
                }
            }

            /// <summary>
            /// The flags are always expanded in the order SOAP, SOAP 1.2, GET, POST, whatever their
            /// order in configuration, and other flags are ignored. For example, HttpPost|HttpSoap
            /// gives [HttpSoap, HttpPost], which also makes SOAP the first result and so the source
            /// of the WSDL element.
            /// </summary>
            private WebServiceProtocols[] ConvertToProtocolArray(WebServiceProtocols protocols)
            {
                List<WebServiceProtocols> protoList = new List<WebServiceProtocols>();
                if ((protocols & WebServiceProtocols.HttpSoap) != 0)
                {
                    protoList.Add(WebServiceProtocols.HttpSoap);
                }
                if ((protocols & WebServiceProtocols.HttpSoap12) != 0)
                {
                    protoList.Add(WebServiceProtocols.HttpSoap12);
                }
                if ((protocols & WebServiceProtocols.HttpGet) != 0)
                {
                    protoList.Add(WebServiceProtocols.HttpGet);
                }
                if ((protocols & WebServiceProtocols.HttpPost) != 0)
                {
                    protoList.Add(WebServiceProtocols.HttpPost);
                }
                return protoList.ToArray();
            }

        }

        /// <summary>
        /// Progress stages sent through StatusMessageCallbackByRef. Within this class only
        /// GeneratingXmlDescribingProxyClient is raised, and the others are passed along with the
        /// callback wrapper to Wsdl2Assembly.CreateAssembly.
        /// </summary>
        public enum State
        {
            RetrievingMetadata,
            RetrievingMetadataSoap,
            RetrievingMetadataSoap12,
            RetrievingMetadataHttpGet,
            RetrievingMetadataHttpPost,
            CreatingProxyClient,
            CreatingProxyClientSoap,
            CreatingProxyClientSoap12,
            CreatingProxyClientHttpGet,
            CreatingProxyClientHttpPost,
            GeneratingXmlDescribingProxyClient,
        }

        /// <summary>
        /// Remains in the creating domain, so a Callback made from the temporary domain runs the
        /// action back in the caller's domain.
        /// </summary>
        public class StatusMessageCallbackByRef : MarshalByRefObject
        {
            private Action<State> _statusMessageCallback;

            public StatusMessageCallbackByRef(Action<State> statusMessageCallback) : base()
            {
                _statusMessageCallback = statusMessageCallback;
            }

            /// <summary>
            /// Sends a call back to the method in the creating app domain to update the UI.
            /// </summary>
            /// <param name="state"></param>
            public void Callback(State state)
            {
                // A null action is allowed and turns every status report into a no-op.
                if (_statusMessageCallback != null)
                {
                    _statusMessageCallback(state);
                }
            }
        }

        public class CancellationTokenByRef : MarshalByRefObject
        {
            /// <summary>
            /// The token stays in the creating domain, and remote calls check it there, so a cancel
            /// requested by the caller is seen by the helper.
            /// </summary>
            private CancellationToken _cancelToken;

            public CancellationTokenByRef(CancellationToken cancelToken) : base()
            {
                _cancelToken = cancelToken;
            }

            /// <summary>
            /// Throws an exception if cancel has been requested.
            /// </summary>
            public void ThrowIfCancellationRequested()
            {
                var cancelToken = _cancelToken;
                cancelToken.ThrowIfCancellationRequested();
            }
        }

        #endregion
    }
}
