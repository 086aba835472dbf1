/*
 * Builds and caches the WSDL document for a published web service. GenerateWSDL finds the project
 * and service by their virtual directory names, then returns the cached document for that pair or
 * builds one. createWSDL parses a template that holds the security policies and an array schema.
 * It then adds a port type with one operation, a message pair and a schema pair for each service
 * operation, plus SOAP 1.1 and/or SOAP 1.2 bindings as the service requests. The binding helpers
 * read the current HTTP request to build endpoint addresses. The SOAP 1.2 helper reuses the
 * service element made by the SOAP 1.1 helper, so calling them in that order puts both ports in
 * one service.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Services.Description;
using System.Xml;
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.Logging;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    public static class WSDLGenerator
    {
        /// <summary>
        /// Name given to the WSDL service element that holds the endpoint ports.
        /// </summary>
        private const string ServiceName = "WebServicesPublishing";
        /// <summary>
        /// Port type name; both bindings refer to it as "tns:MeldanixOutBoundContract", and the
        /// policy reference URIs are built from it.
        /// </summary>
        private const string MeldanixOutboundContract = "MeldanixOutBoundContract";
        /// <summary>
        /// Used both as the SOAP 1.1 binding name and as its port name; the port points at the
        /// binding through "tns:" plus this name.
        /// </summary>
        private const string SOAP11BindingName = "BasicHttpBinding_MeldanixOutBoundContract";
        /// <summary>
        /// Same role for SOAP 1.2, and also the key used to look up an existing SOAP 1.2 port or
        /// binding by name.
        /// </summary>
        private const string SOAP12BindingName = "WSHttpBinding_MeldanixOutBoundContract";

        /*
         * The wsdl is returned as a string template. A service description object is created from message string.
         * The service description object is then tweaked to add enhancements like adding types, bindings, etc.
         */
        public static string GenerateWSDL(Session session, string projectVirtualDirectoryName,
            string serviceVirtualDirectoryName, string soapEndpoint)
        {
            // Only projects already published to the application server are searched, so an
            // unpublished project ends in the exception below even when its name matches.
            var eisProjWithPublishedOperations =
                EISGatewayWebProject.GetEISWebProjects(session).FindAll(proj => proj.IsPublishedToApplicationServer);
            // Names are compared ignoring case, so "Sales" and "SALES" find the same project; if
            // several match, the first one wins.
            var eisProj =
                eisProjWithPublishedOperations.FirstOrDefault(prj =>
                    string.Compare(prj.VirtualDirectoryName, projectVirtualDirectoryName,
                        StringComparison.OrdinalIgnoreCase) == 0);
            EISGatewayWebService eisSvc = null;
            if (eisProj != null)
            {
                // The service is matched within the found project in the same case-insensitive
                // way.
                eisSvc = eisProj.WebServices.Find(svc =>
                    string.Compare(svc.VirtualDirectoryName, serviceVirtualDirectoryName,
                        StringComparison.OrdinalIgnoreCase) == 0);
                if (eisSvc == null)
                {
                    throw new Exception("Unable to find the service with virtualdirectory name " +
                                        serviceVirtualDirectoryName);
                }
            }
            else
            {
                // The message suggests checking publication because unpublished projects were
                // filtered out above.
                throw new Exception("Unable to retrieve the project with virtualdirectory name " +
                                    projectVirtualDirectoryName + ". Please verify if the project is published.");
            }

            // Project "Sales" and service "Orders" give the key "Sales_Orders". The key holds only
            // the two names as passed, so "sales_orders" is a separate entry, and a document built
            // for one endpoint and request host is returned unchanged for later calls with the
            // same pair.
            var cacheKey = projectVirtualDirectoryName + "_" + serviceVirtualDirectoryName;
            var returnValue = string.Empty;
            var serverCache = DataSource.GetCache(session.DataSourceName);
            // If this data source already has the WSDL map, GetOrAdd builds the document only for
            // a key it lacks; otherwise the document is built here and a new map holding it is
            // registered.
            if (serverCache.TryGetItem(WSPCacheKeys.WSDL, out CacheMap wsdlCache))
            {
                // ToString turns the stored cache value back into the WSDL text.
                returnValue = wsdlCache.GetOrAdd(cacheKey, wsdl => createWSDL(session, eisProj, eisSvc, soapEndpoint)).ToString();
            }
            else
            {
                returnValue = createWSDL(session, eisProj, eisSvc, soapEndpoint);
                wsdlCache = new CacheMap();
                wsdlCache.Add(cacheKey, returnValue);
                serverCache.AddItem(WSPCacheKeys.WSDL, wsdlCache);
            }
            return returnValue;
        }

        /// <summary>
        /// Builds the WSDL text for one service. The template provides the root definitions,
        /// policies and array schema; each operation adds schemas, two messages and a port type
        /// operation. Bindings are attached after that, and the description is serialized to a
        /// string.
        /// </summary>
        private static string createWSDL(Session session, EISGatewayWebProject eisProj, EISGatewayWebService eisSvc, string soapEndpoint)
        {
            // The template's only placeholder is {0}, which is filled with the project namespace
            // for tns, ns1 and targetNamespace; any literal brace added to the template would have
            // to be doubled for string.Format.
            var myMsg = string.Format(WsdlTemplate, eisProj.Namespace);
            ServiceDescription myServiceDescription = null;
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTD content is ignored rather than processed while the template is parsed.
            settings.DtdProcessing = DtdProcessing.Ignore;
            using (var reader = new StringReader(myMsg))
            {
                using (var xmlReader = XmlReader.Create(reader, settings))
                {
                    // CanRead checks that the reader is on a WSDL definitions element; Read with
                    // true validates the document while parsing it.
                    if (ServiceDescription.CanRead(xmlReader))
                    {
                        myServiceDescription = ServiceDescription.Read(xmlReader, true);
                    }
                }
            }

            // A single port type collects every operation of the service, and both bindings point
            // at it by name.
            var portType = new PortType()
            {
                Name = MeldanixOutboundContract
            };
            foreach (var op in eisSvc.Operations)
            {
                // Project "Sales", service "Orders" and operation "SubmitOrder" give
                // "WebServicesPublishing/Sales/Orders/SubmitOrder". The same string selects the
                // handler, becomes the input wsaw:Action and is repeated as the SOAP action in the
                // bindings.
                var actionname = "WebServicesPublishing/" + eisProj.VirtualDirectoryName + "/" + eisSvc.VirtualDirectoryName + "/" + op.CanonicalName;
                var nameSpace = eisProj.Namespace;
                var baseHandler = WSPFactory.GetHandlerBase(session, actionname);
                // The handler supplies the request and response element schemas, which sit in the
                // types section next to the template's array schema.
                myServiceDescription.Types.Schemas.Add(baseHandler.GetRequestSchema());
                myServiceDescription.Types.Schemas.Add(baseHandler.GetResponseSchema());
                // Complete-action operations take their message element namespace from the message
                // item type instead of the project namespace. The operation's message references
                // below stay in the project namespace, because that is where the messages
                // themselves are declared.
                if (op.ActionType == EISActionType.CompleteAction)
                {
                    nameSpace =
                        WSPWFMessagingUtility.RetrieveMessageItemTypeNamespace(session, op);
                }
                // Message names follow the pattern
                // "MeldanixOutBoundContract_<operation>_InputMessage" and "..._OutputMessage"; the
                // operation input and output refer to them by these names.
                var InputName = "MeldanixOutBoundContract_" + op.CanonicalName + "_InputMessage";
                var inputMessage = new Message()
                {
                    Name = InputName
                };
                // The single "parameters" part points at the request element named after the
                // operation, for example "SubmitOrder".
                inputMessage.Parts.Add(new MessagePart()
                {
                    Name = "parameters",
                    Element = new XmlQualifiedName(op.CanonicalName, nameSpace)
                });

                var outputName = "MeldanixOutBoundContract_" + op.CanonicalName +
                                 "_OutputMessage";
                var outputMessage = new Message()
                {
                    Name = outputName
                };
                // The response element is the operation name plus "Response", for example
                // "SubmitOrderResponse", in the same namespace as the request.
                outputMessage.Parts.Add(new MessagePart()
                {
                    Name = "parameters",
                    Element = new XmlQualifiedName(op.CanonicalName + "Response", nameSpace)
                });

                // Both messages must be in the description so that the operation input and output
                // can resolve them by name.
                myServiceDescription.Messages.Add(inputMessage);
                myServiceDescription.Messages.Add(outputMessage);
                var operation = new Operation()
                {
                    Name = op.CanonicalName
                };
                OperationMessage operInput = new OperationInput();
                // Refers to the message added above through the project namespace, which the
                // template makes the target namespace.
                operInput.Message = new XmlQualifiedName(InputName, eisProj.Namespace);
                operInput.ExtensibleAttributes = new XmlAttribute[1];
                // One XmlDocument creates both wsaw:Action attributes; their namespace matches the
                // wsaw prefix declared in the template.
                XmlDocument xmldoc = new XmlDocument();
                XmlAttribute attrInput = xmldoc.CreateAttribute("wsaw", "Action", "http://www.w3.org/2006/05/addressing/wsdl");
                attrInput.Value = actionname;
                operInput.ExtensibleAttributes[0] = attrInput;

                OperationMessage operOutput = new OperationOutput();
                operOutput.Message = new XmlQualifiedName(outputName, eisProj.Namespace);
                operOutput.ExtensibleAttributes = new XmlAttribute[1];
                XmlAttribute attrOutput = xmldoc.CreateAttribute("wsaw", "Action", "http://www.w3.org/2006/05/addressing/wsdl");
                // The output action is the input action plus "/response", for example
                // ".../SubmitOrder/response".
                attrOutput.Value = actionname + "/response";
                operOutput.ExtensibleAttributes[0] = attrOutput;

                operation.Messages.Add(operInput);
                operation.Messages.Add(operOutput);
                portType.Operations.Add(operation);
            }
            // The port type is added once, after every operation has been put on it.
            myServiceDescription.PortTypes.Add(portType);
            // Each flag adds its own binding. With both set, the SOAP 1.1 call runs first and
            // creates the service element that the SOAP 1.2 call then reuses; with neither set,
            // the WSDL has no service or binding.
            if (eisSvc.IsSOAP11Set)
            {
                AddSOAP11Binding(eisSvc, eisProj.VirtualDirectoryName, myServiceDescription, soapEndpoint);
            }

            if (eisSvc.IsSOAP12Set)
            {
                AddSOAP12Binding(eisSvc, eisProj.VirtualDirectoryName, myServiceDescription, soapEndpoint);

            }
            // The finished description is written out as text, and that text is the value
            // GenerateWSDL caches.
            StringBuilder sb = new StringBuilder();
            using (var sw = new UTF8Writer(sb))
            {
                myServiceDescription.Write(sw);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Adds a new service element with a SOAP 1.1 port, plus a matching document/literal
        /// binding with one operation binding per service operation.
        /// </summary>
        private static void AddSOAP11Binding(EISGatewayWebService webservice, string projectName, ServiceDescription myServiceDescription, string soapEndpoint)
        {
            // The address is built from the current HTTP request, so this method needs a request
            // context.
            var request = HttpContext.Current?.Request;
            var serviceCollection = myServiceDescription.Services;
            var wsdlService = new Service()
            {
                Name = ServiceName
            };
            var soap11BindingRef = new XmlQualifiedName("tns:" + SOAP11BindingName);
            var soap11Port = new Port();
            soap11Port.Name = SOAP11BindingName;
            soap11Port.Binding = soap11BindingRef;
            var soap11Address = new SoapAddressBinding();
            // Address is scheme, host, application path, endpoint and "/SOAP11"; the port of the
            // incoming request is included when it is not the default one.
            soap11Address.Location = request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath + "/" + soapEndpoint + "/SOAP11";
            soap11Port.Extensions.Add(soap11Address);
            wsdlService.Ports.Add(soap11Port);
            // This method always adds a new service rather than reusing an existing one, which is
            // why it has to run before the SOAP 1.2 helper.
            serviceCollection.Add(wsdlService);


            var soap11Binding = new Binding();
            soap11Binding.Name = SOAP11BindingName;
            // The binding's type refers to the port type built in createWSDL through the tns
            // prefix.
            soap11Binding.Type = new XmlQualifiedName("tns:" + MeldanixOutboundContract);
            var soapBinding = new SoapBinding();
            soapBinding.Transport = "http://schemas.xmlsoap.org/soap/http";
            soap11Binding.Extensions.Add(soapBinding);

            var soap11Doc = new XmlDocument();
            var e1 = soap11Doc.CreateElement("PolicyReference", "http://schemas.xmlsoap.org/ws/2004/09/policy");
            // "#BasicHttpBinding_MeldanixOutBoundContract_policy" refers to the SOAP 1.1 policy by
            // its wsu:Id in the template.
            e1.SetAttribute("URI", "#BasicHttpBinding_" + MeldanixOutboundContract + "_policy");
            soap11Binding.Extensions.Add(e1);


            foreach (var op in webservice.Operations)
            {
                var opBinding = new OperationBinding();
                opBinding.Name = op.CanonicalName;
                var sapOpBinding = new SoapOperationBinding();
                // This matches the wsaw:Action set on the operation input in createWSDL, so the
                // SOAP action and the addressing action agree.
                sapOpBinding.SoapAction = "WebServicesPublishing/" + projectName + "/" + webservice.VirtualDirectoryName + "/" + op.CanonicalName;
                sapOpBinding.Style = SoapBindingStyle.Document;
                opBinding.Extensions.Add(sapOpBinding);

                var input = new InputBinding();
                // One literal body binding object serves as both the input body and the output
                // body.
                var sapInput = new SoapBodyBinding();
                sapInput.Use = SoapBindingUse.Literal;
                input.Extensions.Add(sapInput);

                var output = new OutputBinding();
                output.Extensions.Add(sapInput);
                opBinding.Input = input;
                opBinding.Output = output;
                soap11Binding.Operations.Add(opBinding);
            }
            // The binding is added after all of its operation bindings have been filled in.
            myServiceDescription.Bindings.Add(soap11Binding);
        }

        /// <summary>
        /// Adds the SOAP 1.2 port, a WS-Addressing endpoint reference and the binding, and joins
        /// the first existing service if there is one.
        /// </summary>
        private static void AddSOAP12Binding(EISGatewayWebService webservice, string projectName, ServiceDescription myServiceDescription, string soapEndpoint)
        {
            var request = HttpContext.Current?.Request;
            var serviceCollection = myServiceDescription.Services;
            Service wsdlService;
            // After AddSOAP11Binding the collection already holds the service, so the SOAP 1.2
            // port joins it; when this runs alone, a new service with the same name is created.
            if (serviceCollection.Count > 0)
            {
                wsdlService = serviceCollection[0];
            }
            else
            {
                wsdlService = new Service();
                wsdlService.Name = ServiceName;
                serviceCollection.Add(wsdlService);
            }
            var soap12BindingRef = new XmlQualifiedName("tns:" + SOAP12BindingName);
            var soap12Address = new Soap12AddressBinding();
            soap12Address.Location = request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath + "/" + soapEndpoint + "/SOAP12";
            var soap12AddressingXMLDoc = new XmlDocument();
            // The endpoint reference carries the same address and is added to the port next to the
            // SOAP 1.2 address.
            var endpointReference = soap12AddressingXMLDoc.CreateElement("EndpointReference", "http://www.w3.org/2005/08/addressing");
            var address = soap12AddressingXMLDoc.CreateNode(XmlNodeType.Element, "Address", "http://www.w3.org/2005/08/addressing");
            address.InnerText = request.Url.Scheme + "://" + request.Url.Authority + request.ApplicationPath + "/" + soapEndpoint + "/SOAP12";
            endpointReference.AppendChild(address);
            // The name indexer returns null when no port has that name; in a description built
            // from the template no SOAP 1.2 port exists yet, so the else branch creates it.
            var soap12Port = wsdlService.Ports[SOAP12BindingName];
            if (soap12Port != null)
            {
                soap12Port.Extensions.Add(soap12Address);
                soap12Port.Extensions.Add(endpointReference);
            }
            else
            {
                soap12Port = new Port();
                soap12Port.Name = SOAP12BindingName;
                soap12Port.Binding = soap12BindingRef;
                soap12Port.Extensions.Add(soap12Address);
                soap12Port.Extensions.Add(endpointReference);
                wsdlService.Ports.Add(soap12Port);
            }

            // The template declares no bindings, so a new binding is registered here first and its
            // operations are added to it afterwards.
            var soap12Binding = myServiceDescription.Bindings[SOAP12BindingName];
            if (soap12Binding == null)
            {
                soap12Binding = new Binding();
                soap12Binding.Name = SOAP12BindingName;
                soap12Binding.Type = new XmlQualifiedName("tns:" + MeldanixOutboundContract);
                myServiceDescription.Bindings.Add(soap12Binding);
            }

            var soap12BindingChild = new Soap12Binding();
            soap12BindingChild.Transport = "http://schemas.xmlsoap.org/soap/http";
            soap12Binding.Extensions.Add(soap12BindingChild);

            var soap12Doc = soap12AddressingXMLDoc.CreateElement("PolicyReference", "http://schemas.xmlsoap.org/ws/2004/09/policy");
            // Points at the template's WSHttpBinding policy, which adds WS-Trust and addressing
            // requirements and uses strict layout.
            soap12Doc.SetAttribute("URI", "#WSHttpBinding_" + MeldanixOutboundContract + "_policy");
            soap12Binding.Extensions.Add(soap12Doc);

            foreach (var op in webservice.Operations)
            {
                var opBinding = new OperationBinding();
                opBinding.Name = op.CanonicalName;
                var sapOpBinding = new Soap12OperationBinding();
                // This action uses the service's virtual directory name, as in SOAP 1.1 and in
                // wsaw:Action.
                sapOpBinding.SoapAction = "WebServicesPublishing/" + projectName + "/" + webservice.VirtualDirectoryName + "/" + op.CanonicalName;
                sapOpBinding.Style = SoapBindingStyle.Document;
                opBinding.Extensions.Add(sapOpBinding);

                var input = new InputBinding();
                // As in SOAP 1.1, a single literal body binding object is shared by the input and
                // the output.
                var sapInput = new Soap12BodyBinding();
                sapInput.Use = SoapBindingUse.Literal;
                input.Extensions.Add(sapInput);

                var output = new OutputBinding();
                output.Extensions.Add(sapInput);
                opBinding.Input = input;
                opBinding.Output = output;

                soap12Binding.Operations.Add(opBinding);
            }
        }

        /// <summary>
        /// Base of every generated WSDL. It holds no messages, port types, bindings or services;
        /// all of those are added in code. Both policies are referenced by ID from the bindings, so
        /// renaming a wsu:Id means changing the matching PolicyReference URI too. The ArrayOfstring
        /// schema stays alongside the schemas added for each operation.
        /// </summary>
        private const string WsdlTemplate = @"<?xml version=""1.0"" encoding=""utf-8""?>
<wsdl:definitions xmlns:tns=""{0}"" xmlns:doc=""http://schemas.microsoft.com/servicemodel/adapters/metadata/documentation"" xmlns:wsaw=""http://www.w3.org/2006/05/addressing/wsdl"" xmlns:ns1=""{0}"" targetNamespace=""{0}"" xmlns:wsdl=""http://schemas.xmlsoap.org/wsdl/"" 
xmlns:wsp=""http://schemas.xmlsoap.org/ws/2004/09/policy"" xmlns:wsa=""http://schemas.xmlsoap.org/ws/2004/08/addressing"" xmlns:wsu=""http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd"">
<wsp:Policy wsu:Id=""BasicHttpBinding_MeldanixOutBoundContract_policy"">
    <wsp:ExactlyOne>
      <wsp:All>
        <sp:TransportBinding xmlns:sp=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy"">
          <wsp:Policy>
            <sp:TransportToken>
              <wsp:Policy>
                <sp:HttpsToken RequireClientCertificate=""false"" />
              </wsp:Policy>
            </sp:TransportToken>
            <sp:AlgorithmSuite>
              <wsp:Policy>
                <sp:Basic256 />
              </wsp:Policy>
            </sp:AlgorithmSuite>
            <sp:Layout>
              <wsp:Policy>
                <sp:Lax />
              </wsp:Policy>
            </sp:Layout>
            <sp:IncludeTimestamp />
          </wsp:Policy>
        </sp:TransportBinding>
        <sp:SignedSupportingTokens xmlns:sp=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy"">
          <wsp:Policy>
            <sp:UsernameToken sp:IncludeToken=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy/IncludeToken/AlwaysToRecipient"">
              <wsp:Policy>
                <sp:WssUsernameToken10 />
              </wsp:Policy>
            </sp:UsernameToken>
          </wsp:Policy>
        </sp:SignedSupportingTokens>
        <sp:Wss10 xmlns:sp=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy"">
          <wsp:Policy />
        </sp:Wss10>
      </wsp:All>
    </wsp:ExactlyOne>
  </wsp:Policy>
  <wsp:Policy wsu:Id=""WSHttpBinding_MeldanixOutBoundContract_policy"">
    <wsp:ExactlyOne>
      <wsp:All>
        <sp:TransportBinding xmlns:sp=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy"">
          <wsp:Policy>
            <sp:TransportToken>
              <wsp:Policy>
                <sp:HttpsToken RequireClientCertificate=""false"" />
              </wsp:Policy>
            </sp:TransportToken>
            <sp:AlgorithmSuite>
              <wsp:Policy>
                <sp:Basic256 />
              </wsp:Policy>
            </sp:AlgorithmSuite>
            <sp:Layout>
              <wsp:Policy>
                <sp:Strict />
              </wsp:Policy>
            </sp:Layout>
            <sp:IncludeTimestamp />
          </wsp:Policy>
        </sp:TransportBinding>
        <sp:SignedSupportingTokens xmlns:sp=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy"">
          <wsp:Policy>
            <sp:UsernameToken sp:IncludeToken=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy/IncludeToken/AlwaysToRecipient"">
              <wsp:Policy>
                <sp:WssUsernameToken10 />
              </wsp:Policy>
            </sp:UsernameToken>
          </wsp:Policy>
        </sp:SignedSupportingTokens>
        <sp:Wss11 xmlns:sp=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy"">
          <wsp:Policy />
        </sp:Wss11>
        <sp:Trust10 xmlns:sp=""http://schemas.xmlsoap.org/ws/2005/07/securitypolicy"">
          <wsp:Policy>
            <sp:MustSupportIssuedTokens />
            <sp:RequireClientEntropy />
            <sp:RequireServerEntropy />
          </wsp:Policy>
        </sp:Trust10>
        <wsaw:UsingAddressing />
      </wsp:All>
    </wsp:ExactlyOne>
  </wsp:Policy>  
<wsdl:types>    
    <schema xmlns:array=""http://schemas.microsoft.com/2003/10/Serialization/Arrays"" elementFormDefault=""qualified"" targetNamespace=""http://schemas.microsoft.com/2003/10/Serialization/Arrays"" version=""1.0"" xmlns=""http://www.w3.org/2001/XMLSchema"">
      <complexType name=""ArrayOfstring"">
        <sequence>
          <element minOccurs=""0"" maxOccurs=""unbounded"" name=""string"" nillable=""true"" type=""string"" />
        </sequence>
      </complexType>
      <element name=""ArrayOfstring"" nillable=""true"" type=""array:ArrayOfstring"" />
    </schema>
  </wsdl:types>  
</wsdl:definitions>";
    }
}
