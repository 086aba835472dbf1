using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Web.Services;
using System.Web.Services.Configuration;
using System.Web.Services.Protocols;
using System.Xml;

namespace Meldanix.Server.Workflow.CallWebServiceHelpers
{
    /// <summary>
    /// Holds the trace sink, the configuration document, an optional cookie container and the
    /// client object created by the last Invoke. Each Invoke replaces _serviceClient, so Dispose
    /// acts on the client from the most recent call.
    /// </summary>
    public sealed class CallWebServiceInvokeHelper : IDisposable
    {
        /// <summary>
        /// TypeFullName strips this prefix so messages show short generated type names; for example
        /// "…GeneratedTypes.Order" becomes "Order".
        /// </summary>
        public const string NAMESPACE = "Meldanix.Core.Workflow.Actions.Sys.CallWebService.GeneratedTypes";

        private IWorkflowTraceByRef _trace;
        /// <summary>
        /// Assigned by both Invoke overloads. The helpers query it, SetValue appends output Value
        /// nodes to it, and the same instance is returned to the caller.
        /// </summary>
        private XmlDocument _xmlDoc;
        /// <summary>
        /// Optional. It is attached to the client only for the duration of the method call, and the
        /// finally block sets the property back to null.
        /// </summary>
        private CookieContainer _cookieContainer;
        /// <summary>
        /// Kept so Dispose can dispose it when it implements IDisposable.
        /// </summary>
        private object _serviceClient;

        private bool _isDisposed;

        public CallWebServiceInvokeHelper(IWorkflowTraceByRef trace, CookieContainer cookieContainer = null)
        {
            _trace = trace;
            _cookieContainer = cookieContainer;
        }

        /// <summary>
        /// Runs only when Dispose was never called. Dispose(false) just marks the object disposed
        /// and does not touch the client from the finalizer thread.
        /// </summary>
        ~CallWebServiceInvokeHelper()
        {
            Dispose(false);
        }

        /// <summary>
        /// Generates the client assembly and then delegates to the assembly overload. _xmlDoc is
        /// assigned first because GetAssembly reads the protocol through GetProtocol, which queries
        /// _xmlDoc.
        /// </summary>
        public XmlDocument Invoke(string wsdl, XmlDocument xmlConfigDoc, string nameSpace)
        {
            _xmlDoc = xmlConfigDoc;

            Assembly assembly = GetAssembly(xmlConfigDoc, wsdl, nameSpace);

            return Invoke(assembly, xmlConfigDoc, nameSpace);
        }

        /// <summary>
        /// The order of steps matters: configure the client, build the inputs, call the method,
        /// remove the old ref values, then append the outputs. The method returns the mutated input
        /// document.
        /// </summary>
        public XmlDocument Invoke(Assembly assembly, XmlDocument xmlConfigDoc, string nameSpace)
        {
            _xmlDoc = xmlConfigDoc;

            // GetServiceTypeName reads InnerText directly, so a missing serviceTypeName attribute
            // raises NullReferenceException here.
            string serviceTypeName = GetServiceTypeName();

            Type type = assembly.GetType(serviceTypeName);

            if (type == null)
            {
                throw new Exception(
                    "Failed to find service type '" + serviceTypeName +
                        "' in generated assembly");
            }

            // The generated type needs a public parameterless constructor. The cast throws
            // InvalidCastException when the type does not derive from HttpWebClientProtocol.
            _serviceClient = Activator.CreateInstance(type);
            HttpWebClientProtocol webClientProtocol = (HttpWebClientProtocol)_serviceClient;
            // The endpoint from the configuration replaces the URL built into the generated client
            // only when an EndPointURL element exists.
            SetRequestTimeout(webClientProtocol);
            SetEndPointURL(webClientProtocol);
            Trace("Using the end point URL: " + webClientProtocol.Url);
            SetAuthentication(webClientProtocol);

            NetworkCredential networkCredential = webClientProtocol.Credentials as NetworkCredential;
            if (networkCredential != null)
            {
                var username = networkCredential.UserName;
                var userDomain = networkCredential.Domain;
                Trace("Using authentication credentials " + userDomain + (userDomain.Length > 0 ? @"\" : String.Empty) + username);
            }
            SetProxy(webClientProtocol);
            // Only a WebProxy is traced. SetProxy always creates a WebProxy when a Proxy element
            // exists.
            WebProxy proxy = webClientProtocol.Proxy as WebProxy;
            if (proxy != null)
            {
                Trace("Using proxy server " + proxy.Address.AbsoluteUri);
                networkCredential = proxy.Credentials as NetworkCredential;
                if (networkCredential != null)
                {
                    var username = networkCredential.UserName;
                    var userDomain = networkCredential.Domain;
                    Trace("Using proxy credentials " + userDomain + (userDomain.Length > 0 ? @"\" : String.Empty) + username);
                }
            }

            // Read from the name attribute of Method. InnerText is taken straight from the
            // selected node.
            string methodName = GetMethodName();

            if (methodName == null)
            {
                throw new Exception("No method specifiedin in Invoke");
            }

            // Get the Parameter Info List
            List<WSTypeInfo> paramInfoList = GetParameterInfoList(assembly);
            // One slot for every Parameter node, in document order, because InvokeMember binds
            // arguments by position. Slots for out-only parameters stay null.
            object[] paramList = new object[paramInfoList.Count];

            for (int i = 0; i < paramInfoList.Count; i++)
            {
                // IsIn is true for "in" and "ref", so ref parameters receive their configured
                // input here.
                if (paramInfoList[i].IsIn)
                {
                    paramList[i] = GetValue(paramInfoList[i]);
                }
            }

            // Get Headers List
            List<WSTypeInfo> headerInfoList = GetHeaderInfoList(assembly);
            // Headers are exposed on the generated client as public properties named after the
            // header. Input headers are assigned before the call so they are sent with the
            // request.
            foreach (var headerInfo in headerInfoList)
            {
                if (headerInfo.IsIn)
                {
                    var headerValue = GetValue(headerInfo);
                    type.InvokeMember(headerInfo.Name,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
                        null,
                        _serviceClient,
                        new object[] { headerValue });
                }
            }

            object returnValue;
            try
            {
                // Invoke the service method
                if (_cookieContainer != null)
                {
                    Trace("Setting cookie container on proxy client...");
                    type.InvokeMember("CookieContainer",
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
                        null,
                        _serviceClient,
                        new object[] { _cookieContainer });
                }

                // string.Join renders null slots, such as out-only parameters, as empty text.
                Trace("Calling method " + methodName + " with values (" + string.Join(", ", paramList) + " )");
                // This inner handler traces the message and stack of any failure and rethrows with
                // the original stack. The outer handler then unwraps TargetInvocationException;
                // other exception types pass through unchanged.
                try
                {
                    returnValue = type.InvokeMember(methodName,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod,
                        null,
                        _serviceClient,
                        paramList);
                }
                catch (Exception e)
                {
                    Trace("Invoke failed: " + e.Message);
                    Trace(e.StackTrace);
                    throw;
                }

                // returnValue is null both for void methods and for methods that returned null;
                // both cases are traced the same way.
                if (returnValue != null)
                {
                    Trace("Method returned with {0} result", returnValue.ToString());
                }
                else
                {
                    Trace("Method did not return a value");
                }
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps exceptions thrown by the service method in
                // TargetInvocationException. The inner exception carries the real SOAP or HTTP
                // error, so it is reported and wrapped when present.
                if (e.InnerException != null)
                {
                    WriteError(e.InnerException.Message);
                    Trace(e.InnerException.Message);
                    throw new InvokeException("Failed to invoke web service method", e.InnerException);
                }

                WriteError(e.Message);
                Trace(e.Message);
                throw new InvokeException("Failed to invoke web service method", e);
            }
            finally
            {
                // Runs after success or failure and assigns null through the same CookieContainer
                // property setter.
                if (_cookieContainer != null)
                {
                    type.InvokeMember("CookieContainer",
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
                        null,
                        _serviceClient,
                        new object[] { null });
                }
            }

            // .NET does not make the ref parameter values available
            // in the paramList, so we need to remove the value nodes
            // from the xml.
            RemoveRefParameterValuesFromXml(xmlConfigDoc);

            // Get 'out' param values from headers
            foreach (var headerInfo in headerInfoList)
            {
                // Out headers are read back through the same public property after the call, since
                // the response may have updated them. The ref Value nodes were just removed, so
                // the appended values replace the inputs instead of following them.
                if (headerInfo.IsOut)
                {
                    object headerReturnValue = type.InvokeMember(headerInfo.Name,
                        BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                        null,
                        _serviceClient,
                        new object[0]);

                    SetValue(headerInfo, headerReturnValue);
                }
            }

            // Get 'out' param values from method
            for (int i = 0; i < paramInfoList.Count; i++)
            {
                // IsOut covers "out" and "ref". SetValue appends the slot's contents under the
                // parameter's Mapping and skips null slots.
                if (paramInfoList[i].IsOut)
                {
                    SetValue(paramInfoList[i], paramList[i]);
                }
            }

            // GetTypeInfo forces the direction "out" here, so the return value and all its members
            // count as output only. SetValue ignores a null return value.
            XmlNode xmlRetValue = _xmlDoc.SelectSingleNode("/WebServiceCall/Method/ReturnValue");

            if (xmlRetValue != null)
            {
                WSTypeInfo typeInfo = GetTypeInfo(
                    assembly,
                    xmlRetValue,
                    "out");

                SetValue(typeInfo, returnValue);
            }

            // The input document itself, now holding the output Value nodes.
            return _xmlDoc;
        }

        /// <summary>
        /// Entry point for a top-level parameter, header or complex member. XmlAttribute values are
        /// built separately; everything else starts at value index 0.
        /// </summary>
        private object GetValue(WSTypeInfo typeInfo)
        {
            // XmlAttributes are handled in XML like they are attributes on XmlElements
            if (typeInfo.Type == typeof(XmlAttribute))
            {
                return GetValue_XmlAttribute(typeInfo);
            }

            return GetValue(typeInfo, 0);
        }

        /// <summary>
        /// arrayIndex picks which Value node a simple member uses while element arrayIndex of a
        /// complex array is being built. For top-level scalars it is 0.
        /// </summary>
        private object GetValue(WSTypeInfo typeInfo, int arrayIndex)
        {
            object ret = null;

            if (typeInfo.MemberList.Count > 0)
            {
                // complex type
                if (typeInfo.IsArray)
                {
                    // complex type array

                    int maxCount = 0;
                    // The array length is the largest Value count over the members. For example,
                    // member A with 3 values and B with 2 gives 3 elements; element 2 takes A's
                    // third value and B's default.
                    foreach (WSTypeInfo memberInfo in typeInfo.MemberList)
                    {
                        XmlNodeList values = memberInfo.XmlNode.SelectNodes("Mapping/Value");
                        maxCount = Math.Max(maxCount, values.Count);
                    }

                    // typeInfo.Type is the element type; IsArray alone marks the array. The same
                    // Type is used below to instantiate each element.
                    Array arrayObj = Array.CreateInstance(typeInfo.Type, maxCount);

                    for (int i = 0; i < arrayObj.Length; i++)
                    {
                        // Each element is created with the public parameterless constructor of the
                        // element type and filled member by member through public property
                        // setters.
                        object arrayElementObj = Activator.CreateInstance(typeInfo.Type);
                        foreach (WSTypeInfo memberInfo in typeInfo.MemberList)
                        {
                            object memberValue = GetValue(memberInfo, i);
                            typeInfo.Type.InvokeMember(memberInfo.Name,
                                BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
                                null,
                                arrayElementObj,
                                new object[] { memberValue });
                        }

                        arrayObj.SetValue(arrayElementObj, i);
                    }

                    ret = arrayObj;
                }
                else
                {
                    // complex type scalar

                    object returnValue = Activator.CreateInstance(typeInfo.Type);
                    // Members are read through the one-argument overload, so they start at index
                    // 0, and XmlAttribute members take their separate path.
                    foreach (WSTypeInfo member in typeInfo.MemberList)
                    {
                        object paramValue = GetValue(member);
                        typeInfo.Type.InvokeMember(member.Name,
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty,
                            null,
                            returnValue,
                            new object[] { paramValue });
                    }

                    ret = returnValue;
                }
            }
            else
            {
                // not complex type

                XmlNodeList values = typeInfo.XmlNode.SelectNodes("Mapping/Value");

                if (typeInfo.IsArray)
                {
                    // non-complex type array

                    Array arrayObj = Array.CreateInstance(typeInfo.Type, values.Count);
                    for (int i = 0; i < values.Count; i++)
                    {
                        object dataValue = ChangeDataType(values[i].InnerText, typeInfo);
                        arrayObj.SetValue(dataValue, i);
                    }

                    ret = arrayObj;
                }
                else if (values.Count > arrayIndex)
                {
                    // non-complex type scalar

                    ret = ChangeDataType(values[arrayIndex].InnerText, typeInfo);
                }
                else // no values
                {
                    // Defaults apply when there is no Value at arrayIndex. A String type code
                    // gives "". A primitive gives 0 converted to the type, so Int32 yields 0 and
                    // Boolean yields false. Everything else, including enums, nullable and complex
                    // types, gives null.
                    if (typeInfo.TypeCode == TypeCode.String)
                    {
                        ret = String.Empty;
                    }
                    else if (typeInfo.Type.IsPrimitive)
                    {
                        ret = this.ChangeDataType(0, typeInfo);
                    }
                    else
                    {
                        ret = null;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// XmlAttribute values have a very different path to what gets returned
        /// All other values flow through the GetValue above but not the XmlAttributes
        /// </summary>
        /// <param name="typeInfo"></param>
        /// <returns></returns>
        private object GetValue_XmlAttribute(WSTypeInfo typeInfo)
        {
            // The attribute count is the number of LocalName values. For example, 2 LocalName
            // values and 3 Value values give 2 attributes, and the third Value is ignored.
            int attributeCount = 0;

            foreach (WSTypeInfo memberInfo in typeInfo.MemberList)
            {
                // LocalName is the only required part and has to be set to get the other pieces anyway
                if (string.Equals(memberInfo.Name, "LocalName", StringComparison.Ordinal))
                {
                    XmlNodeList values = memberInfo.XmlNode.SelectNodes("Mapping/Value");
                    attributeCount = values.Count;
                }
            }

            XmlAttribute[] attributeObj = new XmlAttribute[attributeCount];
            // Used only as a factory, so the created attributes belong to this temporary document
            // and not to the configuration document.
            XmlDocument xmlTempDoc = new XmlDocument();

            // Turn off the XmlResolver for the temporary document
            xmlTempDoc.XmlResolver = null;

            // Attribute i takes the i-th Value of each of the Prefix, LocalName, NamespaceURI and
            // Value members. A member with fewer values leaves that part as an empty string.
            for (int i = 0; i < attributeCount; i++)
            {
                string prefix = string.Empty;
                string localName = string.Empty;
                string namespaceURI = string.Empty;
                string value = string.Empty;

                foreach (WSTypeInfo memberInfo in typeInfo.MemberList)
                {
                    XmlNodeList values = memberInfo.XmlNode.SelectNodes("Mapping/Value");
                    if (values.Count > i)
                    {
                        XmlNode valueNode = values[i];
                        if (string.Equals(memberInfo.Name, "Prefix", StringComparison.Ordinal))
                        {
                            prefix = valueNode.InnerText;
                        }
                        else if (string.Equals(memberInfo.Name, "LocalName", StringComparison.Ordinal))
                        {
                            localName = valueNode.InnerText;
                        }
                        else if (string.Equals(memberInfo.Name, "NamespaceURI", StringComparison.Ordinal))
                        {
                            namespaceURI = valueNode.InnerText;
                        }
                        else if (string.Equals(memberInfo.Name, "Value", StringComparison.Ordinal))
                        {
                            value = valueNode.InnerText;
                        }
                    }
                }

                // An empty prefix and namespace give an unqualified attribute. The result is an
                // array whatever IsArray says, and it is empty when LocalName has no values.
                attributeObj[i] = xmlTempDoc.CreateAttribute(prefix, localName, namespaceURI);
                attributeObj[i].Value = value;
            }

            return attributeObj;
        }

        // Removes any value node in which the direction is marked as ref
        private void RemoveRefParameterValuesFromXml(XmlDocument xmlConfigDoc)
        {
            // The matches are copied to a list first so that removing nodes does not disturb the
            // enumeration. "//Value" matches Value nodes anywhere in the document, including under
            // ReturnValue.
            foreach (XmlNode xmlValue in xmlConfigDoc.SelectNodes("//Value").Cast<XmlNode>().ToList())
            {
                if (IsValueByRef(xmlValue))
                {
                    xmlValue.ParentNode.RemoveChild(xmlValue);
                }
            }
        }

        /// <summary>
        /// Walks from the Value node up through its ancestors, and the nearest direction attribute
        /// decides. For example, a Value under a TypeMember with no direction, inside a Parameter
        /// with direction="ref", is by-ref; a TypeMember with direction="in" would make it not
        /// by-ref.
        /// </summary>
        private bool IsValueByRef(XmlNode xmlValue)
        {
            XmlNode node = xmlValue;
            while (node != null)
            {
                XmlNode xmlRef = node.SelectSingleNode("@direction");
                if (xmlRef != null)
                {
                    return string.Equals(
                        xmlRef.InnerText,
                        "ref",
                        StringComparison.OrdinalIgnoreCase);
                }
                // At the document node no attribute matches and ParentNode is null, so the loop
                // ends with false.
                node = node.ParentNode;
            }
            return false;
        }

        /// <summary>
        /// The reverse of GetValue. It walks the WSTypeInfo tree, reads properties from the result
        /// object, and appends Value nodes under each leaf's Mapping. A null at any level ends that
        /// branch without writing anything.
        /// </summary>
        private void SetValue(WSTypeInfo typeInfo, object value)
        {
            if (value == null) return;

            if (typeInfo.MemberList.Count > 0)
            {
                // complex type
                if (typeInfo.IsArray)
                {
                    // complex type array

                    Array arrayObj = (Array)value;

                    Trace(
                        "Processing '{0}', it is an array of complex types with {1} element(s)",
                        typeInfo.FullName, arrayObj.Length);

                    // Elements are processed in order, so across elements each member's Value
                    // nodes are appended in element order.
                    for (int i = 0; i < arrayObj.Length; i++)
                    {
                        object arrayElementObj = arrayObj.GetValue(i);
                        Trace(
                            "Processing array element {0} for type '{1}'",
                            i, typeInfo.FullName);

                        foreach (WSTypeInfo memberInfo in typeInfo.MemberList)
                        {
                            Trace(
                                "Processing array complex type member '{0}' for type '{1}'",
                                memberInfo.Name, typeInfo.FullName);

                            // Each member is read through its public property getter on the
                            // element object, then written out recursively.
                            object memberValue = typeInfo.Type.InvokeMember(memberInfo.Name,
                                BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                                null,
                                arrayElementObj,
                                new object[] { });

                            SetValue(memberInfo, memberValue);
                        }
                    }
                }
                else
                {
                    // complex type scalar

                    Trace(
                        "Processing '{0}', it is a complex type",
                        typeInfo.FullName);

                    foreach (WSTypeInfo memberInfo in typeInfo.MemberList)
                    {
                        Trace(
                            "Processing complex type member '{0}' for type '{1}'",
                            memberInfo.Name, typeInfo.FullName);

                        object memberValue = typeInfo.Type.InvokeMember(memberInfo.Name,
                            BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty,
                            null,
                            value,
                            new object[] { });

                        SetValue(memberInfo, memberValue);
                    }
                }
            }
            else
            {
                // not complex type

                XmlNode xmlValueMapping = typeInfo.XmlNode.SelectSingleNode("Mapping");
                // Only leaves that have a Mapping element receive output. Others are traced and
                // skipped.
                if (xmlValueMapping == null)
                {
                    if (typeInfo.IsArray)
                    {
                        Trace(
                            "Not processing '{0}' (array type) as it is not supported by this action.",
                            typeInfo.FullName);
                    }
                    else
                    {
                        Trace(
                            "Not processing '{0}' as it is not supported by this action.",
                            typeInfo.FullName);
                    }
                    return;
                }

                if (typeInfo.IsArray)
                {
                    // non-complex type array

                    Array arrayObj = (Array)value;

                    Trace(
                        "Processing '{0}', it is a primitive array with {1} element(s)",
                        typeInfo.FullName, arrayObj.Length);

                    for (int i = 0; i < arrayObj.Length; i++)
                    {
                        Trace(
                            "Processing primitive array element {0} for type '{1}'",
                            i, typeInfo.FullName);

                        // One Value element per array item, appended after any Value nodes already
                        // in the Mapping.
                        XmlElement xmlValue = xmlValueMapping.OwnerDocument.CreateElement("Value");

                        // Convert.ToString formats numbers and dates with the current culture, the
                        // same culture that ChangeDataType uses when parsing inputs.
                        xmlValue.InnerText = Convert.ToString(arrayObj.GetValue(i));
                        xmlValueMapping.AppendChild(xmlValue);
                    }
                }
                else
                {
                    // non-complex type scalar

                    Trace(
                        "Processing '{0}', it is a primitive type",
                        typeInfo.FullName);

                    XmlElement xmlValue = xmlValueMapping.OwnerDocument.CreateElement("Value");
                    xmlValue.InnerText = Convert.ToString(value);

                    xmlValueMapping.AppendChild(xmlValue);
                }
            }
        }

        /// <summary>
        /// Converts configuration text, or the 0 used for defaults, to the target type. Enums go
        /// through Enum.Parse, nullables through the type's TypeConverter, and everything else
        /// through Convert.ChangeType. Every failure is wrapped in ConvertValueException; the enum
        /// path passes true where the other paths pass false.
        /// </summary>
        private object ChangeDataType(object value, WSTypeInfo typeInfo)
        {
            object retVal = null;

            if (typeInfo.IsEnum)
            {
                try
                {
                    // Enum.Parse matches member names case-sensitively and also accepts numeric
                    // text, such as "2".
                    retVal = Enum.Parse(typeInfo.Type, Convert.ToString(value));
                }
                catch (Exception e)
                {
                    throw new ConvertValueException(
                        typeInfo.TypeFullName, typeInfo.FullName, value, true, e);
                }
            }
            else if (typeInfo.IsNullable)
            {
                if (value is string)
                {
                    string s = (string)value;                    
                    // Blank text or exactly lower-case "null" becomes null, and the converter then
                    // returns null.
                    if (string.IsNullOrWhiteSpace(s) || s.Equals("null", StringComparison.Ordinal))
                    {
                        value = null;
                    }
                }
                try
                {
                    retVal = TypeDescriptor.GetConverter(typeInfo.Type)
                        .ConvertFrom(value);
                }
                catch (Exception e)
                {
                    throw new ConvertValueException(
                        typeInfo.TypeFullName, typeInfo.FullName, value, false, e);
                }
            }
            else
            {
                try
                {
                    // Culture-sensitive conversion. For example, "12" to Int32 gives 12, while
                    // "abc" raises FormatException, which is wrapped.
                    retVal = Convert.ChangeType(value, typeInfo.Type);
                }
                catch (Exception e)
                {
                    throw new ConvertValueException(
                        typeInfo.TypeFullName, typeInfo.FullName, value, false, e);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads the protocol attribute of WebServiceCall; GetAssembly parses it as a
        /// WebServiceProtocols member name.
        /// </summary>
        private string GetProtocol()
        {
            return _xmlDoc.SelectSingleNode("/WebServiceCall/@protocol").InnerText;
        }

        private Assembly GetAssembly(XmlDocument xmlConfigDoc, string wsdl, string nameSpace)
        {
            string protocol = GetProtocol();
            WebServiceProtocols protocols = (WebServiceProtocols)Enum.Parse(typeof(WebServiceProtocols), protocol);

            bool retrieveWsdlAtExecute = false;
            XmlNode node = xmlConfigDoc.SelectSingleNode("/WebServiceCall/Settings/@retrievewsdlatexec");
            if (node != null)
            {
                // Boolean.TryParse accepts "true" or "false" in any case. Any other text leaves
                // retrieveWsdlAtExecute false.
                Boolean.TryParse(node.InnerText, out retrieveWsdlAtExecute);
            }
            WsdlInfo wsdlInfo = new WsdlInfo();

            if (retrieveWsdlAtExecute)
            {
                string location = string.Empty;
                node = xmlConfigDoc.SelectSingleNode("/WebServiceCall/WSDL/@location");
                if (node != null)
                {
                    location = node.InnerText;
                }

                string proxyAddress;
                string proxyUserName;
                string proxyPassword;
                string proxyDomain;
                GetProxySettings(xmlConfigDoc, out proxyAddress, out proxyUserName, out proxyPassword, out proxyDomain);

                string authUserName;
                string authPassword;
                string authDomain;
                GetAuthenticationSettings(xmlConfigDoc, out authUserName, out authPassword, out authDomain);

                wsdlInfo = GetWsdl(location, proxyAddress, proxyUserName, proxyPassword, proxyDomain, authUserName, authPassword, authDomain);
            }
            else
            {
                wsdlInfo.Wsdl = wsdl;
            }

            // The namespace passed in is handed to Wsdl2Assembly, and GetServiceTypeName must then
            // name a type inside the result.
            Assembly assembly = Wsdl2Assembly.CreateAssembly(_trace, wsdlInfo, protocols, nameSpace).Assembly;

            return assembly;
        }

        /// <summary>
        /// Credentials are created only when a user name is non-empty; the password and domain may
        /// be empty. A missing location arrives as "", which the Uri constructor rejects.
        /// </summary>
        private WsdlInfo GetWsdl(string wsdlLocation, string proxyServer, string proxyUserName, string proxyPassword, string proxyDomain, string authUserName, string authPassword, string authDomain)
        {
            _trace.Write("Retrieving WSDL from URI: {0}", wsdlLocation);

            ICredentials proxyCredentials = null;
            if (!string.IsNullOrEmpty(proxyUserName))
            {
                proxyCredentials = new NetworkCredential(proxyUserName, proxyPassword, proxyDomain);
            }

            ICredentials authCredentials = null;
            if (!string.IsNullOrEmpty(authUserName))
            {
                authCredentials = new NetworkCredential(authUserName, authPassword, authDomain);
            }

            return Wsdl2Assembly.GetWsdl(_trace, new Uri(wsdlLocation), proxyServer, proxyCredentials, authCredentials);
        }

        /// <summary>
        /// Every output defaults to an empty string, so the callers can test for empty text instead
        /// of null.
        /// </summary>
        private void GetProxySettings(XmlDocument xmlConfigDoc, out string server, out string userName, out string password, out string domain)
        {
            server = string.Empty;
            userName = string.Empty;
            password = string.Empty;
            domain = string.Empty;
            XmlNode node = xmlConfigDoc.SelectSingleNode("/WebServiceCall/Settings/Proxy");
            if (node != null)
            {
                XmlNode subnode = node.SelectSingleNode("@server");
                if (subnode != null)
                {
                    server = subnode.Value;
                }
                subnode = node.SelectSingleNode("@userName");
                if (subnode != null)
                {
                    userName = subnode.Value;
                }
                subnode = node.SelectSingleNode("@password");
                if (subnode != null)
                {
                    password = subnode.Value;
                }
                subnode = node.SelectSingleNode("@domain");
                if (subnode != null)
                {
                    domain = subnode.Value;
                }
            }
        }

        private void GetAuthenticationSettings(XmlDocument xmlConfigDoc, out string userName, out string password, out string domain)
        {
            userName = string.Empty;
            password = string.Empty;
            domain = string.Empty;
            XmlNode node = xmlConfigDoc.SelectSingleNode("/WebServiceCall/Settings/Authentication");
            if (node != null)
            {
                XmlNode subnode = node.SelectSingleNode("@userName");
                if (subnode != null)
                {
                    userName = subnode.Value;
                }
                subnode = node.SelectSingleNode("@password");
                if (subnode != null)
                {
                    password = subnode.Value;
                }
                subnode = node.SelectSingleNode("@domain");
                if (subnode != null)
                {
                    domain = subnode.Value;
                }
            }
        }

        private string GetServiceTypeName()
        {
            return _xmlDoc.SelectSingleNode("/WebServiceCall/@serviceTypeName").InnerText;
        }

        private string GetMethodName()
        {
            return _xmlDoc.SelectSingleNode("/WebServiceCall/Method/@name").InnerText;
        }

        private List<WSTypeInfo> GetParameterInfoList(Assembly assembly)
        {
            List<WSTypeInfo> retVal = new List<WSTypeInfo>();

            foreach (XmlNode paramNode in _xmlDoc.SelectNodes("/WebServiceCall/Method/ParameterList/Parameter"))
            {
                WSTypeInfo paramInfo = GetTypeInfo(assembly, paramNode, string.Empty);
                retVal.Add(paramInfo);
            }

            return retVal;
        }

        private List<WSTypeInfo> GetHeaderInfoList(Assembly assembly)
        {
            List<WSTypeInfo> retVal = new List<WSTypeInfo>();

            foreach (XmlNode headerNode in _xmlDoc.SelectNodes("/WebServiceCall/Method/HeaderList/Header"))
            {
                WSTypeInfo paramInfo = GetTypeInfo(assembly, headerNode, string.Empty);
                retVal.Add(paramInfo);
            }

            return retVal;
        }

        private WSTypeInfo GetTypeInfo(Assembly assembly, XmlNode xmlParam, string direction)
        {
            XmlNode node = xmlParam.SelectSingleNode("@name");
            string name = node != null ? node.InnerText : string.Empty;
            node = xmlParam.SelectSingleNode("@type");
            string typeName = node.InnerText;
            node = xmlParam.SelectSingleNode("@typeCode");
            TypeCode typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), node.InnerText);
            node = xmlParam.SelectSingleNode("@isArray");
            bool isArray = (node != null) ? Convert.ToBoolean(node.InnerText) : false;
            node = xmlParam.SelectSingleNode("@isNullable");
            bool isNullable = (node != null) ? Convert.ToBoolean(node.InnerText) : false;
            bool isEnum = xmlParam.SelectNodes("EnumValueList/EnumValue").Count > 0;

            // A direction passed by the caller wins over the node's own attribute. Members receive
            // their parent's resolved direction, so a TypeMember's @direction does not affect IsIn
            // or IsOut, although IsValueByRef still reads it.
            if (string.IsNullOrEmpty(direction))
            {
                node = xmlParam.SelectSingleNode("@direction");
                direction = (node != null) ? node.InnerText : string.Empty;
            }

            WSTypeInfo ret = new WSTypeInfo(xmlParam, assembly, name, typeName, typeCode, isArray, isNullable, isEnum, direction);
            // Recursion follows TypeMemberList/TypeMember to any depth, and AddMember sets each
            // child's ParentType for FullName.
            foreach (XmlNode typeMemberNode in xmlParam.SelectNodes("TypeMemberList/TypeMember"))
            {
                WSTypeInfo member = GetTypeInfo(assembly, typeMemberNode, direction);
                ret.AddMember(member);
            }

            return ret;
        }

        private void SetRequestTimeout(HttpWebClientProtocol webClientProtocol)
        {
            XmlNode xmlRequestTimeout = _xmlDoc.SelectSingleNode("/WebServiceCall/Settings/RequestTimeout");

            if (xmlRequestTimeout != null)
            {
                if (string.Equals(xmlRequestTimeout.InnerText, "true", StringComparison.OrdinalIgnoreCase))
                {
                    // Get the timeout elapse
                    int timeoutInSeconds = 0;
                    XmlAttribute xmlElapse = xmlRequestTimeout.Attributes["elapse"];
                    if ((xmlElapse != null) && (xmlElapse.Value.Length > 0))
                    {
                        timeoutInSeconds = Convert.ToInt32(xmlElapse.Value);
                    }

                    if (timeoutInSeconds > 0)
                    {
                        // Set the timeout in milliseconds
                        webClientProtocol.Timeout = timeoutInSeconds * 1000;
                        Trace("Set request timeout: {0} seconds", timeoutInSeconds);
                    }
                }
            }
        }

        /// <summary>
        /// The element's presence alone decides, and its text, even empty, becomes the client URL.
        /// </summary>
        private void SetEndPointURL(HttpWebClientProtocol webClientProtocol)
        {
            XmlNode xmlEndPointURL = _xmlDoc.SelectSingleNode("/WebServiceCall/Settings/EndPointURL");

            if (xmlEndPointURL != null)
            {
                webClientProtocol.Url = xmlEndPointURL.InnerText;
            }
        }

        /// <summary>
        /// The Authentication element's presence alone assigns a NetworkCredential, using empty
        /// strings for missing attributes.
        /// </summary>
        private void SetAuthentication(HttpWebClientProtocol webClientProtocol)
        {
            XmlNode xmlAuthentication = _xmlDoc.SelectSingleNode("/WebServiceCall/Settings/Authentication");

            if (xmlAuthentication != null)
            {
                string authUserName = string.Empty;
                string authPassword = string.Empty;
                string authDomain = string.Empty;
                XmlNode value = xmlAuthentication.SelectSingleNode("@userName");
                if (value != null)
                {
                    authUserName = value.InnerText;
                }

                value = xmlAuthentication.SelectSingleNode("@password");
                if (value != null)
                {
                    authPassword = value.InnerText;
                }

                value = xmlAuthentication.SelectSingleNode("@domain");
                if (value != null)
                {
                    authDomain = value.InnerText;
                }

                webClientProtocol.Credentials = new NetworkCredential(authUserName, authPassword, authDomain);
            }
        }

        private void SetProxy(HttpWebClientProtocol webClientProtocol)
        {
            XmlNode xmlProxy = _xmlDoc.SelectSingleNode("/WebServiceCall/Settings/Proxy");

            if (xmlProxy != null)
            {
                string proxyServer = string.Empty;

                XmlNode value = xmlProxy.SelectSingleNode("@server");
                if (value != null)
                {
                    proxyServer = value.InnerText;
                }

                webClientProtocol.Proxy = new WebProxy(proxyServer);
                Trace("Using proxy server {0}", proxyServer);

                string proxyUserName = string.Empty;
                string proxyPassword = string.Empty;
                string proxyDomain = string.Empty;

                value = xmlProxy.SelectSingleNode("@userName");
                if (value != null)
                {
                    proxyUserName = value.InnerText;
                }

                value = xmlProxy.SelectSingleNode("@password");
                if (value != null)
                {
                    proxyPassword = value.InnerText;
                }

                value = xmlProxy.SelectSingleNode("@domain");
                if (value != null)
                {
                    proxyDomain = value.InnerText;
                }

                if (!string.IsNullOrEmpty(proxyUserName))
                {
                    webClientProtocol.Proxy.Credentials = new NetworkCredential(proxyUserName, proxyPassword, proxyDomain);
                }
            }
        }

        /// <summary>
        /// The trace sink receives a format string and arguments; several callers pass an already
        /// built message with no arguments.
        /// </summary>
        private void Trace(string msg, params object[] args)
        {
            _trace.Write(msg, args);
        }

        private void WriteError(string msg, params object[] args)
        {
            _trace.WriteError(msg, args);
        }

        #region IDisposable

        /// <summary>
        /// Standard dispose pattern. The finalizer is suppressed because managed cleanup has
        /// already happened.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only an explicit Dispose disposes the client. _isDisposed makes repeated calls do
        /// nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    IDisposable disposableClient = _serviceClient as IDisposable;
                    if (disposableClient != null)
                    {
                        disposableClient.Dispose();
                    }
                }

                _isDisposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Thrown when the service method fails, wrapping the unwrapped inner exception when one
        /// exists. The serialization constructor supports the [Serializable] attribute.
        /// </summary>
        [Serializable]
        public class InvokeException : ApplicationException
        {
            public InvokeException(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            public InvokeException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Describes one parameter, header, return value or complex member: its XML node, resolved
        /// CLR type, flags and directions, and child members forming a tree with parent links.
        /// </summary>
        private class WSTypeInfo
        {
            private XmlNode _xmlNode;
            private string _name;
            private TypeCode _typeCode;
            private Type _type;
            private bool _isArray;
            private bool _isEnum;
            private bool _isIn;
            private bool _isOut;
            private bool _isNullable;
            private List<WSTypeInfo> _memberList = new List<WSTypeInfo>();
            /// <summary>
            /// Set only by AddMember and walked by GetFullName.
            /// </summary>
            private WSTypeInfo _parent;

            /// <summary>
            /// The type is resolved in this order: the generated assembly, then Type.GetType, then
            /// the System.Xml assembly for "System.Xml." names; if all fail it throws. A system
            /// type found by Type.GetType with isNullable set is replaced by
            /// WorkflowServiceUtility.GetNullableType for the type code.
            /// </summary>
            public WSTypeInfo(XmlNode xmlNode, Assembly assembly, string name, string typeName, TypeCode typeCode, bool isArray, bool isNullable, bool isEnum, string direction)
            {
                _xmlNode = xmlNode;
                _name = name;
                _typeCode = typeCode;
                _isArray = isArray;
                _isEnum = isEnum;
                _isNullable = isNullable;

                // Get the type from the service assembly
                // (i.e. This ones the generated types) - Complex types
                _type = assembly.GetType(typeName);

                // Check for null types from system assembly - Primitive Types
                if (_type == null)
                {
                    _type = Type.GetType(typeName);

                    // The system types need to be converted to nullables here
                    if (_isNullable && _type != null)
                    {
                        _type = WorkflowServiceUtility.GetNullableType(_typeCode);
                    }
                }

                if (_type == null)
                {
                    // Type.GetType with an unqualified name searches only the calling assembly and
                    // the core library, so a name such as System.Xml.XmlAttribute must be looked
                    // up in the assembly of XmlDocument.
                    if (typeName.StartsWith("System.Xml."))
                    {
                        Assembly xmlAssembly = Assembly.GetAssembly(typeof(XmlDocument));
                        _type = xmlAssembly.GetType(typeName);
                    }
                }

                // We really hate to fail here but this is a last attempt to catch unknown types
                if (_type == null)
                {
                    throw new Exception(String.Format("Unknown data type: {0}", typeName));
                }
                // These can both be true.
                _isIn = string.Equals(direction, "in", StringComparison.Ordinal) || string.Equals(direction, "ref", StringComparison.Ordinal);
                _isOut = string.Equals(direction, "out", StringComparison.Ordinal) || string.Equals(direction, "ref", StringComparison.Ordinal);
            }

            public string Name
            {
                get { return _name; }
            }

            public string FullName
            {
                get { return GetFullName(); }
            }

            public string TypeFullName
            {
                get
                {
                    // Only types from the generated namespace are shortened; system types keep
                    // their full names, such as "System.Int32".
                    string trimNamespace = CallWebServiceInvokeHelper.NAMESPACE + ".";
                    if (_type.FullName.StartsWith(trimNamespace))
                    {
                        return _type.FullName.Substring(trimNamespace.Length);
                    }
                    return _type.FullName;
                }
            }

            public TypeCode TypeCode
            {
                get { return _typeCode; }
            }

            public Type Type
            {
                get { return _type; }
            }

            public bool IsArray
            {
                get { return _isArray; }
            }

            public bool IsEnum
            {
                get { return _isEnum; }
            }

            public bool IsIn
            {
                get { return _isIn; }
            }

            public bool IsOut
            {
                get { return _isOut; }
            }

            public bool IsByRef
            {
                get { return _isIn && _isOut; }
            }

            public List<WSTypeInfo> MemberList
            {
                get { return _memberList; }
            }

            public XmlNode XmlNode
            {
                get { return _xmlNode; }
            }

            public WSTypeInfo ParentType
            {
                get { return _parent; }
                set { _parent = value; }
            }

            public bool IsNullable
            {
                get { return _isNullable; }
            }

            public void AddMember(WSTypeInfo memberInfo)
            {
                memberInfo.ParentType = this;
                _memberList.Add(memberInfo);
            }

            /// <summary>
            /// Collects names from this node up to the root, then joins them root-first with dots.
            /// For example, parameter "order", member "Customer" and member "Name" give
            /// "order.Customer.Name". An empty root name adds no leading dot because dots are added
            /// only once the builder is non-empty.
            /// </summary>
            private string GetFullName()
            {
                List<string> nodes = new List<string>();

                WSTypeInfo node = this;
                while (node != null)
                {
                    nodes.Add(node.Name);
                    node = node.ParentType;
                }

                // The initial capacity counts only the name lengths, not the dots; the builder
                // grows when needed.
                StringBuilder sb = new StringBuilder(nodes.Sum(s => s.Length));

                for (int i = nodes.Count - 1; 0 <= i; i--)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append(".");
                    }
                    sb.Append(nodes[i]);
                }

                return sb.ToString();
            }
        }
    }
}
