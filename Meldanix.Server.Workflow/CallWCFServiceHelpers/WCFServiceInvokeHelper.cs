/*
 * Calls one operation of a WCF service client found by reflection in a given assembly, driven by
 * an XML method description whose root is WebServiceCall. Invoke first adjusts the endpoint's
 * binding (timeouts, Windows credentials, message size through InvokeOptions). It then turns the
 * ParameterList/Parameter nodes into WSTypeInfo trees with GetTypeInfo and converts their
 * Mapping/Value texts into arguments with GetValue and ChangeDataType. It creates the client with
 * the binding and address and invokes the named method. With returnAsXml, ref input values are
 * stripped and out, ref and return values are written back into the same document as new Value
 * elements by SetValue; otherwise the raw result and argument array are returned. Failures during
 * the call are reported as failure InvokeResults rather than thrown, and fault details are stamped
 * onto the document.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Text;
using System.Xml;

namespace Meldanix.Server.Workflow.CallWCFServiceHelpers
{
    /// <summary>
    /// Configure it through the constructor and the four properties, then call Invoke; the
    /// properties are read only at call time, so they must be set before each Invoke that depends
    /// on them.
    /// </summary>
    public class WCFServiceInvokeHelper
    {
        private IWorkflowTraceByRef _trace;
        private Assembly _assembly;
        private string _serviceClientTypeName;
        private ServiceEndpoint _endPoint;
        private NetworkCredential _authCredential;
        /// <summary>
        /// Timeout in seconds; when set, it is applied to all four binding timeouts.
        /// </summary>
        private long? _requestTimeout;
        /// <summary>
        /// When true, _customEndPointAddress replaces the endpoint's own address for the call; the
        /// string must then parse as a URI, because it goes straight into an EndpointAddress
        /// constructor.
        /// </summary>
        private bool _useCustomEndPointAddress;
        private string _customEndPointAddress;

        /// <summary>
        /// Nothing is validated here; the trace object is used by every Trace and WriteError call,
        /// and the assembly must contain both the client type and any data types named in the XML
        /// that the framework cannot resolve on its own.
        /// </summary>
        public WCFServiceInvokeHelper(IWorkflowTraceByRef trace, Assembly assembly, string serviceClientTypeName, ServiceEndpoint endPoint)
        {
            _trace = trace;
            _assembly = assembly;
            _serviceClientTypeName = serviceClientTypeName;
            _endPoint = endPoint;
        }

        public NetworkCredential AuthCredentials
        {
            get { return _authCredential; }
            set { _authCredential = value; }
        }

        public long? RequestTimeout
        {
            get { return _requestTimeout; }
            set { _requestTimeout = value; }
        }

        public bool UseCustomEndPointAdress
        {
            get { return _useCustomEndPointAddress; }
            set { _useCustomEndPointAddress = value; }
        }

        public string CustomEndPointAddress
        {
            get { return _customEndPointAddress; }
            set { _customEndPointAddress = value; }
        }

        /// <summary>
        /// Only errors raised while calling the method become failure results; a missing client
        /// type, a missing method name, a bad type name or an unconvertible value is thrown, and so
        /// is any error from creating the client or setting its credentials. The XML document is
        /// modified in place and returned inside the result when returnAsXml is true.
        /// </summary>
        public InvokeResult Invoke(XmlDocument xmlMethodConfigDoc, bool returnAsXml = true, InvokeOptions options = null)
        {
            // Changes below are made on the endpoint's own Binding instance, so they stay in
            // effect for later calls that use the same endpoint.
            var binding = _endPoint.Binding;

            // The value is read as seconds, so a timeout of 90 gives 1 minute 30 seconds for
            // opening, closing, sending and receiving alike.
            if (_requestTimeout != null)
            {
                binding.OpenTimeout = new TimeSpan(0, 0, (int)_requestTimeout.Value);
                binding.CloseTimeout = new TimeSpan(0, 0, (int)_requestTimeout.Value);
                binding.SendTimeout = new TimeSpan(0, 0, (int)_requestTimeout.Value);
                binding.ReceiveTimeout = new TimeSpan(0, 0, (int)_requestTimeout.Value);
            }

            // Credentials only alter the binding when it is a BasicHttpBinding with no security;
            // switching it to TransportCredentialOnly with Windows credentials makes HTTP carry
            // the Windows credentials set on the client further down. Other bindings keep their
            // configured security.
            if (_authCredential != null)
            {
                var basicHttpBinding = binding as BasicHttpBinding;

                if (basicHttpBinding != null && basicHttpBinding.Security.Mode == BasicHttpSecurityMode.None)
                {
                    basicHttpBinding.Security.Mode = BasicHttpSecurityMode.TransportCredentialOnly;
                    basicHttpBinding.Security.Transport.ClientCredentialType = HttpClientCredentialType.Windows;
                }
            }

            // Skipped when no options are given; otherwise it may raise the binding's message and
            // buffer size limits.
            options?.ApplyBindingOptions(binding, _trace);

            // Resolved before any argument is built, so a wrong client type name fails fast with a
            // dedicated exception.
            var serviceClientType = _assembly.GetType(_serviceClientTypeName);

            if (serviceClientType == null)
            {
                throw new ServiceClientTypeNotFoundException(_serviceClientTypeName);
            }

            // The name comes from the WebServiceCall/Method/@name attribute; a missing attribute
            // gives null.
            var methodName = GetMethodName(xmlMethodConfigDoc);

            if (methodName == null)
            {
                throw new Exception("No method specifiedin in Invoke");
            }

            // Parameters keep document order, and InvokeMember matches arguments by position, so
            // the XML order must follow the method signature.
            var parameterList = GetParameterInfoList(xmlMethodConfigDoc, _assembly);

            //Populate array with "in" parameters
            var parameters = new object[parameterList.Count];
            // Only in and ref slots get values from the XML; out-only slots stay null and are
            // filled by the call itself.
            for (var i = 0; i < parameterList.Count; i++)
            {
                if (parameterList[i].IsIn)
                {
                    parameters[i] = GetValue(parameterList[i]);
                }
            }

            ICommunicationObject serviceClient = null;
            object methodResult = null;

            try
            {
                // The configured address is used unless the custom-address flag is on.
                var address = _endPoint.Address;
                if (_useCustomEndPointAddress)
                {
                    address = new EndpointAddress(_customEndPointAddress);
                }

                Trace(string.Format("End point address is: {0}", address));

                // The client type must have a public constructor taking a binding and an endpoint
                // address; the result is treated as an ICommunicationObject so its state can be
                // checked when disposing.
                serviceClient = _assembly.CreateInstance(_serviceClientTypeName, false, BindingFlags.CreateInstance, null, new object[] { binding, address }, System.Globalization.CultureInfo.CurrentCulture, null) as ICommunicationObject;

                //Populate client credentials
                if (_authCredential != null)
                {
                    // Credentials are applied through the ClientCredentials property found by
                    // reflection; if the type has no such property, or it holds no
                    // ClientCredentials object, the call goes out without them.
                    var clientCredentialsProperty = serviceClientType.GetProperty("ClientCredentials");
                    if (clientCredentialsProperty != null)
                    {
                        var clientCredentials = clientCredentialsProperty.GetValue(serviceClient, null) as ClientCredentials;
                        if (clientCredentials != null)
                        {
                            clientCredentials.Windows.ClientCredential = _authCredential;
                            Trace("Authentication user: " + _authCredential.UserName + ", domain: " + _authCredential.Domain);
                        }
                    }
                }

                //Invoke it!
                try
                {
                    // Null arguments, such as out-only slots, show as empty entries in this list.
                    Trace("Calling method " + methodName + " with values (" + string.Join(", ", parameters) + " )");

                    // Reflection copies ref and out results back into the parameters array, which
                    // is why the same array is read again when out values are written to the XML
                    // or returned.
                    methodResult = serviceClientType.InvokeMember(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, serviceClient, parameters);
                    if (methodResult != null)
                    {
                        Trace(string.Format("Method returned with {0} result", methodResult));
                    }
                    else
                    {
                        Trace("Method did not return a value");
                    }
                }
                catch (TargetInvocationException tx)
                {
                    // Reflection wraps whatever the service method threw in a
                    // TargetInvocationException, so the inner exception is the one reported and
                    // passed on.
                    if (tx.InnerException != null) //throw this, not the wrapper exception
                    {
                        if (tx.InnerException is FaultException)
                        {
                            Trace("Service method threw a FaultException: " + tx.InnerException.Message);

                            //Retrieve the detail node of the fault exception
                            var picDetail = tx.InnerException.GetType().GetProperty("Detail");
                            if (picDetail != null)
                            {
                                var faultData = picDetail.GetValue(tx.InnerException, null);

                                if (faultData != null && !(faultData is ExceptionDetail)) //exceptions that are unhandled serverside in svcs are of type ExceptionDetail.  theres no chance that the dev will handle this...
                                {
                                    //log fault name to method config
                                    var faultDataType = faultData.GetType().FullName;
                                    // These attributes are set on the root element and overwrite
                                    // any values left by an earlier call on the same document.
                                    xmlMethodConfigDoc.DocumentElement.SetAttribute("faultType", faultDataType);
                                    xmlMethodConfigDoc.DocumentElement.SetAttribute("faultMessage", ((FaultException)tx.InnerException).Message);

                                    //If this FaultException is mapped to a Fault in xml call, go out and get it and return it.
                                    var faultNode = xmlMethodConfigDoc.SelectSingleNode("/WebServiceCall/Method/FaultList/Fault[@type='" + faultDataType + "']");
                                    if (faultNode != null)
                                    {
                                        // The fault node's own @direction decides how its members
                                        // are marked, and SetValue then writes the detail's
                                        // property values into the Mapping nodes under it.
                                        var faultValueTypeInfo = GetTypeInfo(_assembly, faultNode, string.Empty);
                                        SetValue(faultValueTypeInfo, faultData);
                                    }
                                }
                            }
                        }
                       
                        WriteError("Invoke failed: " + tx.InnerException.Message);

                        // The unwrapped exception is passed, so CreateFailureResult can recognise
                        // a FaultException and record its detail type and message.
                        return InvokeResult.CreateFailureResult(xmlMethodConfigDoc, tx.InnerException);
                    }
                    else
                    {
                        WriteError(tx.Message);

                        Trace(tx.Message);

                        // Without an inner exception the wrapper itself is reported and returned.
                        return InvokeResult.CreateFailureResult(xmlMethodConfigDoc, tx);
                    }
                }
                catch (Exception x)
                {
                    // Any other error during the call, such as a method name that does not exist
                    // on the client type, also becomes a failure result instead of being thrown.
                    WriteError("Invoke failed: " + x.Message);
                    return InvokeResult.CreateFailureResult(xmlMethodConfigDoc, x);
                }
            }
            finally
            {
                //Dispose of client unless it is faulted
                if (serviceClient != null && serviceClient.State != CommunicationState.Faulted)
                {
                    (serviceClient as IDisposable)?.Dispose();
                }
            }

            // Results go into the XML only in this mode; otherwise the caller gets the raw return
            // value and the argument array.
            if (returnAsXml)
            {
                // Ref parameters still hold their input Value nodes; removing them first means the
                // Mapping holds only the returned value. For example, a ref int sent as 5 and
                // returned as 7 ends with a single Value of 7.
                RemoveRefParameterValuesFromXml(xmlMethodConfigDoc);

                //Populate out parameters
                for (var i = 0; i < parameterList.Count; i++)
                {
                    // IsOut is true for both out and ref parameters, so both are written back from
                    // the array that InvokeMember updated.
                    if (parameterList[i].IsOut)
                    {
                        SetValue(parameterList[i], parameters[i]);
                    }
                }

                //Populate return value
                var returnValueNode = xmlMethodConfigDoc.SelectSingleNode("/WebServiceCall/Method/ReturnValue");
                // Without a ReturnValue node the method result is dropped from the XML output.
                if (returnValueNode != null)
                {
                    // Passing "out" forces that direction on the return value and all its members,
                    // whatever their own @direction says.
                    var returnValueTypeInfo = GetTypeInfo(_assembly, returnValueNode, "out");
                    SetValue(returnValueTypeInfo, methodResult);
                }

                return InvokeResult.CreateSuccessResult(xmlMethodConfigDoc);
            }

            // ParameterList here holds the in values as sent plus the out and ref values returned
            // by the call.
            return InvokeResult.CreateSuccessResult(methodResult, parameters);
        }

        #region helpers

        private static string GetMethodName(XmlDocument xmlMethodConfigDoc)
        {
            var methodNameNode = xmlMethodConfigDoc.SelectSingleNode("/WebServiceCall/Method/@name");
            return methodNameNode?.InnerText;
        }

        //Internal type to reflect info in xml (type name, type code, property value(s), member, etc)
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
            /// <summary>
            /// Set by AddMember; null for a top-level parameter, return value or fault node, which
            /// ends the walk in GetFullName.
            /// </summary>
            private WSTypeInfo _parent;

            /// <summary>
            /// Child WSTypeInfos for TypeMemberList/TypeMember nodes; a non-empty list marks the
            /// type as complex for GetValue and SetValue.
            /// </summary>
            private List<WSTypeInfo> _memberList = new List<WSTypeInfo>();
            /// <summary>
            /// The type is looked up first in the service assembly, then with Type.GetType, and
            /// last in the System.Xml assembly; an unresolved name throws. Direction "in" sets
            /// IsIn, "out" sets IsOut, "ref" sets both, compared exactly; any other value,
            /// including empty, sets neither.
            /// </summary>
            public WSTypeInfo(XmlNode xmlNode, Assembly assembly, string name, string typeName, TypeCode typeCode, bool isArray, bool isNullable, bool isEnum, string direction)
            {
                _xmlNode = xmlNode;
                _name = name;
                _typeCode = typeCode;
                _isArray = isArray;
                _isEnum = isEnum;

                _isNullable = isNullable;

                _type = assembly.GetType(typeName);
                if (_type == null)
                {
                    _type = Type.GetType(typeName);
                    // For nullable parameters found through Type.GetType, the type is replaced by
                    // the nullable form for the type code, so a System.Int32 entry with isNullable
                    // becomes an int? converter target.
                    if (_isNullable && _type != null)
                    {
                        _type = WorkflowServiceUtility.GetNullableType(_typeCode);
                    }
                }

                // Names such as System.Xml.XmlAttribute are not found by Type.GetType without an
                // assembly-qualified name, so the assembly that defines XmlDocument is searched
                // directly.
                if (_type == null && typeName.StartsWith("System.Xml."))
                {
                    var corelib = Assembly.GetAssembly(typeof(XmlDocument));
                    _type = corelib.GetType(typeName);
                }

                if (_type == null)
                {
                    throw new Exception(string.Format("Unknown data type: {0}", typeName));
                }

                _isIn = (string.Equals(direction, "in", StringComparison.Ordinal) || string.Equals(direction, "ref", StringComparison.Ordinal));
                _isOut = (string.Equals(direction, "out", StringComparison.Ordinal) || string.Equals(direction, "ref", StringComparison.Ordinal));
            }

            public string Name
            {
                get { return _name; }
            }

            /// <summary>
            /// Dotted path from the top node down to this member, used in trace messages and
            /// conversion errors.
            /// </summary>
            public string FullName
            {
                get { return GetFullName(); }
            }

            public string TypeFullName
            {
                get { return _type.FullName; }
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

            /// <summary>
            /// True only for direction "ref", the one direction that sets both flags.
            /// </summary>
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

            /// <summary>
            /// Linking the parent here is what lets FullName build the dotted path from any member.
            /// </summary>
            public void AddMember(WSTypeInfo memberInfo)
            {
                memberInfo.ParentType = this;
                _memberList.Add(memberInfo);
            }

            /// <summary>
            /// Names are collected from this node up to the root, then joined in reverse with dots.
            /// For example, parameter order with member Customer and its member Name gives
            /// order.Customer.Name; an unnamed root adds nothing and no leading dot, so a return
            /// value member Id gives Id.
            /// </summary>
            private string GetFullName()
            {
                var names = new List<string>();
                
                for (var info = this; info != null; info = info.ParentType)
                {
                    names.Add(info.Name);
                }

                // Capacity covers the names only; the builder grows as needed for the dots.
                var sb = new StringBuilder(names.Sum(s => s.Length));
                for (var i = names.Count - 1; i >= 0; i--)
                {
                    if (sb.Length > 0)
                        sb.Append(".");
                    sb.Append(names[i]);
                }

                return sb.ToString();
            }
        }

        //Return value wrapper
        public class InvokeResult
        {
            /// <summary>
            /// Private so that results are made only through the factory methods, which set Success
            /// consistently.
            /// </summary>
            private InvokeResult()
            {
            }

            /// <summary>
            /// True for both success factories, false only from CreateFailureResult.
            /// </summary>
            public bool Success { get; private set;}

            //return result for xml invoke method
            public XmlDocument XmlMethod { get; private set; }

            //return results for object invoke method
            public object MethodResult { get; private set; }
            /// <summary>
            /// The same array that was passed to InvokeMember, so out and ref positions hold the
            /// values returned by the service.
            /// </summary>
            public object[] ParameterList { get; private set; }

            public Exception Exception { get; private set; }
            /// <summary>
            /// Null unless the exception passed to CreateFailureResult was a FaultException.
            /// </summary>
            public FaultException FaultException { get; private set; }
            /// <summary>
            /// Empty unless the fault carried a detail object other than ExceptionDetail.
            /// </summary>
            public string FaultExceptionDetailTypeName { get; private set; }
            public string FaultMessage { get; private set; }

            /// <summary>
            /// Used when results were written back into the XML document.
            /// </summary>
            public static InvokeResult CreateSuccessResult(XmlDocument xmlMethod)
            {
                return new InvokeResult() { Success = true, XmlMethod = xmlMethod };
            }

            /// <summary>
            /// Used when the caller asked for raw values instead of XML.
            /// </summary>
            public static InvokeResult CreateSuccessResult(object methodResult, object[] parameterList)
            {
                return new InvokeResult() { Success = true, MethodResult = methodResult, ParameterList = parameterList };
            }

            /// <summary>
            /// The message defaults to the exception's own message. For a FaultException the detail
            /// type name is also read by reflection, and is left empty when the detail is null or
            /// is an ExceptionDetail.
            /// </summary>
            public static InvokeResult CreateFailureResult(XmlDocument xmlMethod, Exception e)
            {
                var faultExceptionDetailTypeName = string.Empty;
                var faultMessage = e.Message;

                var fx = e as FaultException;
                if (fx != null)
                {
                    var picDetail = e.GetType().GetProperty("Detail");
                    if (picDetail != null)
                    {
                        var faultData = picDetail.GetValue(e, null);
                        if (faultData != null && !(faultData is ExceptionDetail))
                        {
                            faultExceptionDetailTypeName = faultData.GetType().FullName;
                        }
                    }
                    faultMessage = fx.Message;
                }

                return new InvokeResult() { Success = false, XmlMethod = xmlMethod, Exception = e, FaultException = fx, FaultExceptionDetailTypeName = faultExceptionDetailTypeName, FaultMessage = faultMessage };
            }
        }

        #endregion

        #region nested read/write helpers

        /// <summary>
        /// Returns an empty list when there are no Parameter nodes, which makes Invoke call the
        /// method with no arguments.
        /// </summary>
        private List<WSTypeInfo> GetParameterInfoList(XmlDocument xmlMethodConfigDoc, Assembly assembly)
        {
            var parameterList = new List<WSTypeInfo>();
            foreach (XmlNode paramNode in xmlMethodConfigDoc.SelectNodes("/WebServiceCall/Method/ParameterList/Parameter"))
            {
                var paramTypeInfo = GetTypeInfo(assembly, paramNode, string.Empty);
                parameterList.Add(paramTypeInfo);
            }

            return parameterList;
        }
        
        private WSTypeInfo GetTypeInfo(Assembly assembly, XmlNode xmlParam, string direction)
        {
            var nameNode = xmlParam.SelectSingleNode("@name");
            var name = (nameNode == null) ? string.Empty : nameNode.InnerText;

            var typeNameNode = xmlParam.SelectSingleNode("@type");
            var typeName = typeNameNode.InnerText;

            var typeCodeNode = xmlParam.SelectSingleNode("@typeCode");
            TypeCode typeCode;
            if (typeCodeNode != null)
            {
                typeCode = (TypeCode)Enum.Parse(typeof(TypeCode), typeCodeNode.InnerText);
            }
            else
            {
                typeCode = TypeCode.Object; //compound type
            }

            var isArrayNode = xmlParam.SelectSingleNode("@isArray");
            bool isArray;
            if (isArrayNode != null)
            {
                // Convert.ToBoolean accepts "true" or "false" in any case; other text throws.
                isArray = Convert.ToBoolean(isArrayNode.InnerText);
            }
            else
            {
                isArray = false;
            }

            var isNullable = false;
            var isNullableNode = xmlParam.SelectSingleNode("@isNullable");
            if (isNullableNode != null)
            {
                isNullable = Convert.ToBoolean(isNullableNode.InnerText);
            }

            // A type counts as an enum when its node lists at least one EnumValue, not from the
            // resolved type.
            var isEnum = (xmlParam.SelectNodes("EnumValueList/EnumValue").Count > 0);
            // A non-blank direction passed in wins over the node's own @direction. Top-level calls
            // pass empty, so each parameter reads its own direction and then hands it down to
            // every member.
            if (string.IsNullOrWhiteSpace(direction))
            {
                var directionNode = xmlParam.SelectSingleNode("@direction");
                direction = (directionNode == null) ? string.Empty : directionNode.InnerText;
            }

            var paramType = new WSTypeInfo(xmlParam, assembly, name, typeName, typeCode, isArray, isNullable, isEnum, direction);
            foreach (XmlNode memberNode in xmlParam.SelectNodes("TypeMemberList/TypeMember"))
            {
                var memberType = GetTypeInfo(assembly, memberNode, direction);
                paramType.AddMember(memberType);
            }

            return paramType;
        }

        /// <summary>
        /// XmlAttribute parameters are built by their own helper; every other type starts at value
        /// index 0.
        /// </summary>
        private object GetValue(WSTypeInfo typeInfo)
        {
            if (typeInfo.Type == typeof(XmlAttribute))
            {
                return GetValue_XmlAttribute(typeInfo);
            }

            return GetValue(typeInfo, 0);
        }

        /// <summary>
        /// Leaf values come from Mapping/Value nodes, and arrayIndex picks which Value a leaf
        /// member takes when it is part of an element of a complex array. Complex types are built
        /// by setting each member as a public property by name.
        /// </summary>
        private object GetValue(WSTypeInfo typeInfo, int arrayIndex)
        {
            object result = null;

            if (typeInfo.MemberList.Count > 0)
            {
                //complex type with members
                if (typeInfo.IsArray)
                {
                    //array of complex type
                    int cntValues = 0;
                    // The array length is the largest Value count among the members. For example,
                    // members Id with 3 values and Name with 2 give 3 elements, and the third
                    // element's Name falls back to an empty string.
                    foreach (var memberTypeInfo in typeInfo.MemberList)
                    {
                        var memberValueNodeList = memberTypeInfo.XmlNode.SelectNodes("Mapping/Value");
                        cntValues = Math.Max(cntValues, memberValueNodeList.Count);
                    }

                    // typeInfo.Type is the element type here, not the array type.
                    var arrayInstance = Array.CreateInstance(typeInfo.Type, cntValues);
                    for (var i = 0; i < arrayInstance.Length; i++)
                    {
                        // Each element needs a public parameterless constructor.
                        var complexValue = Activator.CreateInstance(typeInfo.Type);
                        foreach (var memberTypeInfo in typeInfo.MemberList)
                        {
                            // Index i takes the i-th Value of each member, so member Value lists
                            // act as parallel columns, one row per array element.
                            var value = GetValue(memberTypeInfo, i);

                            typeInfo.Type.InvokeMember(memberTypeInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, null, complexValue, new object[] { value });
                        }
                        arrayInstance.SetValue(complexValue, i);
                    }
                    result = arrayInstance;
                }
                else
                {
                    //complex type
                    var complexValue = Activator.CreateInstance(typeInfo.Type);
                    foreach (var memberTypeInfo in typeInfo.MemberList)
                    {
                        // A non-array complex member reads its members at index 0 through the
                        // overload that also handles XmlAttribute.
                        var value = GetValue(memberTypeInfo);

                        typeInfo.Type.InvokeMember(memberTypeInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty, null, complexValue, new object[] { value });
                    }

                    result = complexValue;
                }
            }
            else
            {
                //get the values
                var valueNodeList = typeInfo.XmlNode.SelectNodes("Mapping/Value");

                // Every Value becomes one element; no Value nodes give an empty array rather than
                // null.
                if (typeInfo.IsArray)
                {
                    //array of simple type values
                    var simpleValue = Array.CreateInstance(typeInfo.Type, valueNodeList.Count);
                    for (var i = 0; i < valueNodeList.Count; i++)
                    {
                        var convertedValue = ChangeDataType(valueNodeList[i].InnerText, typeInfo);
                        simpleValue.SetValue(convertedValue, i);
                    }

                    result = simpleValue;
                }
                else if (valueNodeList.Count > arrayIndex)
                {
                    //simple type
                    result = ChangeDataType(valueNodeList[arrayIndex].InnerText, typeInfo);
                }
                else
                {
                    //when a simple type doesn't contain a value, there is
                    //nothing we can do but default the value. if the type is a
                    //string, just default it to empty string. if the type is a
                    //primitive type, default to 0, false, etc...
                    if (typeInfo.TypeCode == TypeCode.String)
                    {
                        result = string.Empty;
                    }
                    else if (typeInfo.Type.IsPrimitive)
                    {
                        // Converting 0 gives the type's zero value, for example false for bool or
                        // 0.0 for double.
                        result = ChangeDataType(0, typeInfo);
                    }
                    else
                    {
                        // Non-primitive values without a Value, such as DateTime or Guid, are
                        // passed as null.
                        result = null;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Builds an array of attributes whose length is the Value count of the LocalName member.
        /// For each index it takes that index's Prefix, LocalName, NamespaceURI and Value entries,
        /// with empty strings where a member has fewer values. The attributes are created by a new
        /// XmlDocument that belongs to this call.
        /// </summary>
        private object GetValue_XmlAttribute(WSTypeInfo typeInfo)
        {
            int attrNodeCnt = 0;

            foreach (var memberTypeInfo in typeInfo.MemberList)
            {
                if (string.Equals(memberTypeInfo.Name, "LocalName", StringComparison.Ordinal))
                {
                    attrNodeCnt = memberTypeInfo.XmlNode.SelectNodes("Mapping/Value").Count;
                }
            }

            var arrayInstance = new XmlAttribute[attrNodeCnt];
            var xmlDoc = new XmlDocument();
            // No external resources are resolved through this document.
            xmlDoc.XmlResolver = null;

            for (var attrNodeIndex = 0; attrNodeIndex < attrNodeCnt; attrNodeIndex++)
            {
                var attrPrefix = string.Empty;
                var attrLocalName = string.Empty;
                var attrNamespace = string.Empty;
                var attrValue = string.Empty;

                foreach (var memberTypeInfo in typeInfo.MemberList)
                {
                    var memberValueList = memberTypeInfo.XmlNode.SelectNodes("Mapping/Value");
                    if (memberValueList.Count > attrNodeIndex)
                    {
                        var memberValueNode = memberValueList[attrNodeIndex];
                        if (string.Equals(memberTypeInfo.Name, "Prefix", StringComparison.Ordinal))
                        {
                            attrPrefix = memberValueNode.InnerText;
                        }
                        else if (string.Equals(memberTypeInfo.Name, "LocalName", StringComparison.Ordinal))
                        {
                            attrLocalName = memberValueNode.InnerText;
                        }
                        else if (string.Equals(memberTypeInfo.Name, "NamespaceURI", StringComparison.Ordinal))
                        {
                            attrNamespace = memberValueNode.InnerText;
                        }
                        else if (string.Equals(memberTypeInfo.Name, "Value", StringComparison.Ordinal))
                        {
                            attrValue = memberValueNode.InnerText;
                        }
                    }
                }

                arrayInstance[attrNodeIndex] = xmlDoc.CreateAttribute(attrPrefix, attrLocalName, attrNamespace);
                arrayInstance[attrNodeIndex].Value = attrValue;
            }

            return arrayInstance;
        }

        /// <summary>
        /// Enums are parsed from the value's text, either a member name or a number, compared with
        /// case. Nullable types go through their TypeDescriptor converter, and all other types
        /// through Convert.ChangeType. Every failure is rethrown as ConvertValueException with the
        /// type name and member path.
        /// </summary>
        private static object ChangeDataType(object value, WSTypeInfo typeInfo)
        {
            object convertedValue;

            if (typeInfo.IsEnum)
            {
                try
                {
                    convertedValue = Enum.Parse(typeInfo.Type, Convert.ToString(value));
                }
                catch (Exception e)
                {
                    throw new ConvertValueException(typeInfo.TypeFullName, typeInfo.FullName, value, true, e);
                }
            }
            else
            {
                if (typeInfo.IsNullable)
                {
                    //nullable type convert for ref params that are null/not supplied into WS
                    var valueString = value as string;
                    // Blank text or the exact word null becomes a null value, so a ref int? sent
                    // as "" or "null" converts to null, while "42" converts to 42.
                    if (valueString != null && (string.IsNullOrWhiteSpace(valueString) || valueString.Equals("null", StringComparison.Ordinal)))
                    {
                        value = null;
                    }

                    try
                    {
                        convertedValue = TypeDescriptor.GetConverter(typeInfo.Type).ConvertFrom(value);
                    }
                    catch (Exception e)
                    {
                        throw new ConvertValueException(typeInfo.TypeFullName, typeInfo.FullName, value, false, e);
                    }
                }
                else
                {
                    try
                    {
                        // Convert.ChangeType uses the current culture, so number and date texts
                        // must follow its format.
                        convertedValue = System.Convert.ChangeType(value, typeInfo.Type);
                    }
                    catch (Exception e)
                    {
                        throw new ConvertValueException(typeInfo.TypeFullName, typeInfo.FullName, value, false, e);
                    }
                }
            }

            return convertedValue;
        }

        /// <summary>
        /// Collects every Value element in the document into a list first, so removing nodes does
        /// not disturb the enumeration, and then removes those that belong to ref items.
        /// </summary>
        private static void RemoveRefParameterValuesFromXml(XmlDocument xmlConfigDoc)
        {
            foreach (XmlNode valueNode in xmlConfigDoc.SelectNodes("//Value").Cast<XmlNode>().ToList())
            {
                if (IsValueByRef(valueNode))
                {
                    valueNode.ParentNode.RemoveChild(valueNode);
                }
            }
        }

        private static bool IsValueByRef(XmlNode xmlValue)
        {
            for (var node = xmlValue; node != null; node = node.ParentNode)
            {
                var directionNode = node.SelectSingleNode("@direction");
                if (directionNode != null)
                {
                    return string.Equals(directionNode.InnerText, "ref", StringComparison.OrdinalIgnoreCase);
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors GetValue: complex values are read member by member through public property
        /// getters and recursed into, and leaf values are appended as new Value elements under the
        /// node's Mapping. Null values write nothing, and neither does any part of a null object's
        /// members.
        /// </summary>
        private void SetValue(WSTypeInfo typeInfo, object value)
        {
            if (value == null)
            {
                return;
            }

            if (typeInfo.MemberList.Count > 0)
            {
                //complext type with members
                if (typeInfo.IsArray)
                {
                    //Array of complex type
                    var arrayInstance = (Array)value;
                    Trace("Processing '{0}', it is an array of complex types with {1} element(s)", typeInfo.FullName, arrayInstance.Length);
                    for (int i = 0; i < arrayInstance.Length; i++)
                    {
                        var complexValue = arrayInstance.GetValue(i);
                        Trace("Processing array element {0} for type '{1}'", i, typeInfo.FullName);
                        foreach (var memberTypeInfo in typeInfo.MemberList)
                        {
                            Trace("Processing array complex type member '{0}' for type '{1}'", memberTypeInfo.Name, typeInfo.FullName);
                            var memberValue = typeInfo.Type.InvokeMember(memberTypeInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, complexValue, new object[0]);
                            SetValue(memberTypeInfo, memberValue);
                        }
                    }
                }
                else
                {
                    //complex type
                    Trace("Processing '{0}', it is a complex type", typeInfo.FullName);
                    foreach (var memberTypeInfo in typeInfo.MemberList)
                    {
                        Trace("Processing complex type member '{0}' for type '{1}'", memberTypeInfo.Name, typeInfo.FullName);
                        var memberValue = typeInfo.Type.InvokeMember(memberTypeInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty, null, value, new object[0]);
                        SetValue(memberTypeInfo, memberValue);
                    }
                }
            }
            else
            {
                // Leaf nodes without a Mapping element are skipped with a trace; no Mapping is
                // created for them.
                var mappingNode = typeInfo.XmlNode.SelectSingleNode("Mapping");
                if (mappingNode == null)
                {
                    //This happens all too often in the currently supported WS configuration.  
                    //The 'out' parameters are populated on the @ServiceConfiguration node and 
                    //the @Method.ParameterList.  When this configuration is read into the .Net
                    //framework type cache, we do not populate 'Mapping' nodes on the BM side.
                    //this results in things like GUIDs, DateTime types, primitive arrays and
                    //other supported .Net primitive types as being unsupported.  For primitives
                    //we should be adding the equivilant of ExternalMethodParameterMapping.ReadWriteMode.WritableReturnValue
                    if (typeInfo.IsArray)
                    {
                        Trace("Not processing '{0}' (array type) as it is not supported by this action.", typeInfo.FullName);
                        return;
                    }
                    Trace("Not processing '{0}' as it is not supported by this action.", typeInfo.FullName);
                    return; //no mapping... no luck
                }

                //named value list
                if (typeInfo.IsArray)
                {
                    //primitive type array
                    var arrayInstance = (Array)value;
                    Trace("Processing '{0}', it is a primitive array with {1} element(s)", typeInfo.FullName, arrayInstance.Length);
                    for (int i = 0; i < arrayInstance.Length; i++)
                    {
                        Trace("Processing primitive array element {0} for type '{1}'", i, typeInfo.FullName);
                        var valueNode = mappingNode.OwnerDocument.CreateElement("Value");
                        valueNode.InnerText = Convert.ToString(arrayInstance.GetValue(i));
                        mappingNode.AppendChild(valueNode);
                    }
                }
                else
                {
                    //primitive type
                    Trace("Processing '{0}', it is a primitive type", typeInfo.FullName);
                    var valueNode = mappingNode.OwnerDocument.CreateElement("Value");
                    // Convert.ToString uses the current culture, matching the culture
                    // Convert.ChangeType uses when values are read back in.
                    valueNode.InnerText = Convert.ToString(value);
                    mappingNode.AppendChild(valueNode);
                }
            }
        }

        #endregion

        #region trace

        /// <summary>
        /// Passes the message and arguments straight to the workflow trace as a format string and
        /// its values.
        /// </summary>
        private void Trace(string msg, params object[] args)
        {
            _trace.Write(msg, args);
        }

        /// <summary>
        /// Same as Trace but written as an error entry.
        /// </summary>
        private void WriteError(string msg, params object[] args)
        {
            _trace.WriteError(msg, args);
        }

        #endregion

        /// <summary>
        /// Options applied to the binding before each call; the getter is internal, so callers
        /// outside the assembly can only set the size.
        /// </summary>
        public class InvokeOptions
        {
            public long? MaxReceivedMessageSize { internal get; set; }

            /// <summary>
            /// Checks the binding against a fixed sequence of binding types; the first match is
            /// configured and the method returns, and bindings of any other type are left
            /// unchanged. A null or non-positive MaxReceivedMessageSize leaves every binding as it
            /// is.
            /// </summary>
            internal void ApplyBindingOptions(Binding binding, IWorkflowTraceByRef trace = null)
            {
                if (binding == null)
                {
                    return;
                }

                var httpBindingBase = binding as HttpBindingBase;
                if (httpBindingBase != null)
                {
                    // Null counts as 0, so an unset option changes nothing.
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        // MaxBufferSize must be of type Int32. Set it to Int32.MaxValue if client's max message size setting is greater than Int32.MaxValue.
                        if (httpBindingBase.TransferMode == TransferMode.Buffered)
                        {
                            int maxBufferSize;
                            if (maxReceivedMessageSize > int.MaxValue)
                            {
                                if (trace != null)
                                {
                                    trace.Write("Max message size must equal max buffer size.  The max buffer size must be {0} or less.  Reducing max message size to {0}", int.MaxValue);
                                }
                                maxReceivedMessageSize = int.MaxValue;
                                maxBufferSize = int.MaxValue;
                            }
                            else
                            {
                                maxBufferSize = (int)maxReceivedMessageSize;
                            }

                            httpBindingBase.MaxBufferSize = maxBufferSize;
                        }

                        httpBindingBase.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }

                    return;
                }

                // The queued, named pipe, TCP, dual HTTP and WS HTTP cases below only raise
                // MaxReceivedMessageSize and do not touch buffer sizes.
                var msmqBindingBase = binding as MsmqBindingBase;
                if (msmqBindingBase != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        msmqBindingBase.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }
                    return;
                }

                var netNamedPipeBinding = binding as NetNamedPipeBinding;
                if (netNamedPipeBinding != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        netNamedPipeBinding.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }
                    return;
                }

                var netTcpBinding = binding as NetTcpBinding;
                if (netTcpBinding != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        netTcpBinding.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }
                    return;
                }

                var wsDualHttpBinding = binding as WSDualHttpBinding;
                if (wsDualHttpBinding != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        wsDualHttpBinding.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }
                    return;
                }

                var wsHttpBindingBase = binding as WSHttpBindingBase;
                if (wsHttpBindingBase != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        wsHttpBindingBase.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }
                    return;
                }

                // Every transport element in the custom binding gets the size; HTTP transport
                // elements in buffered mode also get a matching buffer size.
                var customBinding = binding as CustomBinding;
                if (customBinding != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        foreach (var item in customBinding.Elements.OfType<TransportBindingElement>())
                        {
                            // MaxBufferSize must be of type Int32. Set it to Int32.MaxValue if client's max message size setting is greater than Int32.MaxValue.
                            var customBindingElement = item as HttpTransportBindingElement;
                            if (customBindingElement != null)
                            {
                                if (customBindingElement.TransferMode == TransferMode.Buffered)
                                {
                                    int maxBufferSize;
                                    if (maxReceivedMessageSize > int.MaxValue)
                                    {
                                        if (trace != null)
                                        {
                                            trace.Write("Max message size must equal max buffer size.  The max buffer size must be {0} or less.  Reducing max message size to {0}", int.MaxValue);
                                        }
                                        // The clamped value is kept in the shared local, so any
                                        // later transport element in the loop also receives
                                        // int.MaxValue.
                                        maxReceivedMessageSize = int.MaxValue;
                                        maxBufferSize = int.MaxValue;
                                    }
                                    else
                                    {
                                        maxBufferSize = (int)maxReceivedMessageSize;
                                    }

                                    customBindingElement.MaxBufferSize = maxBufferSize;
                                }
                            }

                            item.MaxReceivedMessageSize = maxReceivedMessageSize;
                        }
                    }
                    return;
                }

                // UDP only gets the message size.
                var udpBinding = binding as UdpBinding;
                if (udpBinding != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        udpBinding.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }
                    return;
                }

                // Handled like the HTTP case above: in buffered mode the buffer is set to the same
                // size, with the same clamp to int.MaxValue.
                var webHttpBinding = binding as WebHttpBinding;
                if (webHttpBinding != null)
                {
                    var maxReceivedMessageSize = MaxReceivedMessageSize ?? 0L;
                    if (maxReceivedMessageSize > 0)
                    {
                        // MaxBufferSize must be of type Int32. Set it to Int32.MaxValue if client's max message size setting is greater than Int32.MaxValue.
                        if (webHttpBinding.TransferMode == TransferMode.Buffered)
                        {
                            int maxBufferSize;
                            if (maxReceivedMessageSize > int.MaxValue)
                            {
                                if (trace != null)
                                {
                                    trace.Write("Max message size must equal max buffer size.  The max buffer size must be {0} or less.  Reducing max message size to {0}", int.MaxValue);
                                }
                                maxReceivedMessageSize = int.MaxValue;
                                maxBufferSize = int.MaxValue;
                            }
                            else
                            {
                                maxBufferSize = (int)maxReceivedMessageSize;
                            }

                            webHttpBinding.MaxBufferSize = maxBufferSize;
                        }

                        webHttpBinding.MaxReceivedMessageSize = maxReceivedMessageSize;
                    }

                    return;
                }
            }
        }
    }
}
