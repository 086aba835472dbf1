/*
 * Builds an XML description of one or more generated web service proxy types, rooted at a
 * WebServiceInformation element. The WSDL text and location come from the first result, and each
 * result then adds a Protocol element. Within a Protocol, reflection lists the methods that carry
 * a SOAP or HTTP proxy attribute, together with their return value, parameters and SOAP headers.
 * Each of those types is expanded recursively into TypeMemberList or EnumValueList children, or
 * else gets an empty Mapping placeholder when the proxy assembly does not define it.
 * NestedLevelExceeded caps the recursion depth. Instances hold no state, and the static CreateXml
 * methods create a fresh one for each call.
 */
using System;
using System.Reflection;
using System.Web.Services.Protocols;
using System.Xml;

namespace Meldanix.Server.Workflow.CallWebServiceHelpers
{
    internal class Assembly2WebServiceXml
    {
        /// <summary>
        /// NestedLevelExceeded stops adding type members once an element has more than this many
        /// ancestors that carry a type attribute.
        /// </summary>
        public const long MaxNestingDepth = 10;

        /// <summary>
        /// Private so that instances are only created through the static CreateXml entry points.
        /// </summary>
        private Assembly2WebServiceXml() { }

        public static string CreateXml(Wsdl2AssemblyResults w2aResults)
        {
            // A single result is wrapped in a one-element array, so both overloads produce the
            // same document shape.
            return CreateXml(new Wsdl2AssemblyResults[] { w2aResults });
        }

        public static string CreateXml(Wsdl2AssemblyResults[] w2aResultList)
        {
            Assembly2WebServiceXml gen = new Assembly2WebServiceXml();

            return gen.ProcessWsdls(w2aResultList);
        }

        /// <summary>
        /// Only the first result's Wsdl text and location are written. The remaining results
        /// contribute only their Protocol elements, and the order of the array fixes the order of
        /// those elements.
        /// </summary>
        private string ProcessWsdls(Wsdl2AssemblyResults[] w2aResultList)
        {
            // With a null resolver the document never fetches external resources while it is being
            // built.
            XmlDocument xmlDoc = new XmlDocument { XmlResolver = null };
            XmlElement xmlWebServiceInformation = xmlDoc.CreateElement("WebServiceInformation");
            xmlDoc.AppendChild(xmlWebServiceInformation);

            // For an empty array the output is just the empty root element, with no WSDL or
            // ProtocolList.
            if (w2aResultList.Length == 0) return xmlDoc.InnerXml;

            XmlElement xmlWsdl = xmlDoc.CreateElement("WSDL");
            xmlWsdl.InnerText = w2aResultList[0].Wsdl;
            xmlWebServiceInformation.AppendChild(xmlWsdl);

            if (w2aResultList[0].WsdlLocation != null)
            {
                // The location attribute is written only when a location is known, and it always
                // uses the absolute URI form.
                xmlWsdl.SetAttribute("location", w2aResultList[0].WsdlLocation.AbsoluteUri);
            }

            AddProtocolList(xmlWebServiceInformation, w2aResultList);

            return xmlDoc.InnerXml;
        }

        private void AddProtocolList(XmlElement xmlParent, Wsdl2AssemblyResults[] w2aResultList)
        {
            XmlElement xmlProtocolList = xmlParent.OwnerDocument.CreateElement("ProtocolList");
            xmlParent.AppendChild(xmlProtocolList);

            foreach (Wsdl2AssemblyResults w2aResults in w2aResultList)
            {
                AddProtocol(xmlProtocolList, w2aResults);
            }
        }

        private void AddProtocol(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults)
        {
            XmlElement xmlProtocol = xmlParent.OwnerDocument.CreateElement("Protocol");
            // The name attribute is the protocol enum's name, and serviceTypeName is the full name
            // of the generated proxy class.
            xmlProtocol.SetAttribute("name", w2aResults.Protocol.ToString());
            xmlProtocol.SetAttribute("serviceTypeName", w2aResults.ServiceType.FullName);
            xmlParent.AppendChild(xmlProtocol);

            AddMethodList(xmlProtocol, w2aResults);
        }

        private void AddMethodList(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults)
        {
            XmlElement xmlMethodList = xmlParent.OwnerDocument.CreateElement("MethodList");
            xmlParent.AppendChild(xmlMethodList);

            // GetMethods returns every public method, inherited ones included. Only methods that
            // directly carry one of the three proxy method attributes become Method elements, and
            // all others are skipped.
            foreach (MethodInfo methodInfo in w2aResults.ServiceType.GetMethods())
            {
                if ((methodInfo.GetCustomAttributes(typeof(SoapDocumentMethodAttribute), false).Length != 0)
                    || (methodInfo.GetCustomAttributes(typeof(HttpMethodAttribute), false).Length != 0)
                    || (methodInfo.GetCustomAttributes(typeof(SoapRpcMethodAttribute), false).Length != 0))
                {
                    AddMethod(xmlMethodList, w2aResults, methodInfo);
                }
            }
        }

        private void AddMethod(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, MethodInfo methodInfo)
        {
            XmlElement xmlMethod = xmlParent.OwnerDocument.CreateElement("Method");
            xmlMethod.SetAttribute("name", methodInfo.Name);
            xmlParent.AppendChild(xmlMethod);

            // This call order fixes the child order of each Method element: ReturnValue first (if
            // there is one), then ParameterList, then HeaderList (if there is one).
            AddMethodReturnValue(xmlMethod, w2aResults, methodInfo);
            AddMethodParameterList(xmlMethod, w2aResults, methodInfo);
            AddMethodHeaderList(xmlMethod, w2aResults, methodInfo);
        }

        private void AddMethodReturnValue(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, MethodInfo methodInfo)
        {
            XmlDocument xmlDoc = xmlParent.OwnerDocument;

            // Void methods get no ReturnValue element at all, so readers must treat its absence as
            // "no result".
            if (methodInfo.ReturnType == typeof(void)) { return; }

            Type theType;
            bool isArray;
            bool isNullable;
            string inType = ParsePropertyType(w2aResults.Assembly, methodInfo.ReturnType, out theType, out isArray, out isNullable);

            XmlElement xmlReturnValue = xmlDoc.CreateElement("ReturnValue");
            xmlReturnValue.SetAttribute("type", inType);
            // The typeCode is the numeric TypeCode of the resolved type. For example, System.Int32
            // gives TypeCode.Int32, written as "9". A proxy-defined class gives Object ("1"), and
            // a type that could not be resolved gives Empty ("0").
            xmlReturnValue.SetAttribute("typeCode", Convert.ToString((long)Type.GetTypeCode(theType))); //on-disk as int
            xmlReturnValue.SetAttribute("isArray", Convert.ToString(isArray));
            xmlReturnValue.SetAttribute("isNullable", Convert.ToString(isNullable));
            xmlParent.AppendChild(xmlReturnValue);

            // AddTypeMemberList returns false both for types outside the proxy assembly (such as
            // System.String) and for enums, so these leaf values get an empty Mapping element to
            // hold their later value binding.
            if (!AddTypeMemberList(xmlReturnValue, w2aResults, inType))
            {
                XmlElement xmlMapping = xmlDoc.CreateElement("Mapping");
                xmlReturnValue.AppendChild(xmlMapping);
            }
        }

        private void AddMethodParameterList(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, MethodInfo methodInfo)
        {
            XmlElement xmlParameterList = xmlParent.OwnerDocument.CreateElement("ParameterList");
            xmlParent.AppendChild(xmlParameterList);

            foreach (ParameterInfo parameterInfo in methodInfo.GetParameters())
            {
                AddMethodParameter(xmlParameterList, w2aResults, methodInfo, parameterInfo);
            }
        }

        private void AddMethodParameter(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, MethodInfo methodInfo, ParameterInfo parameterInfo)
        {
            XmlDocument xmlDoc = xmlParent.OwnerDocument;

            bool isIn;
            bool isOut;
            bool isArray;
            bool isNullable = false;
            // The name comes back with any by-ref "&" and "[]" suffix removed. Lookup then tries
            // the proxy assembly first and falls back to Type.GetType for framework types.
            string inType = ParseParameterType(parameterInfo, out isIn, out isOut, out isArray);
            Type theType = w2aResults.Assembly.GetType(inType);
            if (theType == null)
            {
                //Not Found, so try the base implementation
                theType = Type.GetType(inType);
                //Check for typeCode conversion
                if ((theType != null) && WorkflowServiceUtility.IsNullable(theType))
                {
                    // A nullable type is unwrapped. For example, a Nullable of Int32 is recorded
                    // as type "System.Int32" with isNullable True, so its typeCode is Int32 rather
                    // than Object.
                    theType = Nullable.GetUnderlyingType(theType);
                    inType = theType.FullName;
                    isNullable = true;
                }
            }

            XmlElement xmlParameter = xmlDoc.CreateElement("Parameter");
            xmlParameter.SetAttribute("name", parameterInfo.Name);
            xmlParameter.SetAttribute("type", inType);
            xmlParameter.SetAttribute("typeCode", Convert.ToString((long)Type.GetTypeCode(theType))); //on-disk as int
            // A by-ref parameter marked out gives "out", any other by-ref parameter gives "ref",
            // and a plain parameter gives "in".
            xmlParameter.SetAttribute("direction", (isIn && isOut) ? "ref" : (isIn ? "in" : "out"));
            xmlParameter.SetAttribute("isArray", Convert.ToString(isArray));
            xmlParameter.SetAttribute("isNullable", Convert.ToString(isNullable));
            xmlParent.AppendChild(xmlParameter);

            if (!AddTypeMemberList(xmlParameter, w2aResults, inType))
            {
                XmlElement xmlMapping = xmlDoc.CreateElement("Mapping");
                xmlParameter.AppendChild(xmlMapping);
            }
        }

        private void AddMethodHeaderList(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, MethodInfo methodInfo)
        {
            object[] headerAttribList = methodInfo.GetCustomAttributes(typeof(SoapHeaderAttribute), false);

            // HeaderList is written only when the method has at least one SoapHeaderAttribute.
            // Otherwise the Method element simply has no such child.
            if (headerAttribList.Length == 0) { return; }

            XmlElement xmlHeaderList = xmlParent.OwnerDocument.CreateElement("HeaderList");
            xmlParent.AppendChild(xmlHeaderList);

            foreach (SoapHeaderAttribute headerAttrib in headerAttribList)
            {
                AddMethodHeader(xmlHeaderList, w2aResults, methodInfo, headerAttrib);
            }
        }

        private void AddMethodHeader(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, MethodInfo methodInfo, SoapHeaderAttribute headerAttrib)
        {
            XmlDocument xmlDoc = xmlParent.OwnerDocument;

            // The header's type comes from the public property on the service type that the
            // attribute's MemberName names. The code assumes that property exists.
            PropertyInfo propInfo = w2aResults.ServiceType.GetProperty(headerAttrib.MemberName);

            XmlElement xmlHeader = xmlDoc.CreateElement("Header");
            xmlHeader.SetAttribute("name", headerAttrib.MemberName);
            xmlHeader.SetAttribute("type", propInfo.PropertyType.FullName);
            // For an array header, the type attribute keeps the array's full name, while typeCode
            // comes from the element type.
            xmlHeader.SetAttribute("typeCode", Convert.ToString((long)Type.GetTypeCode(propInfo.PropertyType.IsArray ? propInfo.PropertyType.GetElementType() : propInfo.PropertyType))); //on-disk as int
            // InOut is written as "ref" to match the parameter direction vocabulary. Any value not
            // listed leaves the direction attribute off.
            switch (headerAttrib.Direction)
            {
                case SoapHeaderDirection.In:
                    xmlHeader.SetAttribute("direction", "in");
                    break;
                case SoapHeaderDirection.Out:
                    xmlHeader.SetAttribute("direction", "out");
                    break;
                case SoapHeaderDirection.InOut:
                    xmlHeader.SetAttribute("direction", "ref");
                    break;
                case SoapHeaderDirection.Fault:
                    xmlHeader.SetAttribute("direction", "fault");
                    break;
                default:
                    break;
            }
            xmlParent.AppendChild(xmlHeader);

            // Unlike return values and parameters, a header gets no Mapping fallback when its type
            // is not expanded, so the bool result is ignored here.
            AddTypeMemberList(xmlHeader, w2aResults, propInfo.PropertyType.FullName);

            // Each top-level member with one of these names that ended as a leaf (and so has a
            // Mapping) receives a default Value of "false". Members nested deeper are not matched
            // by the relative path.
            string[] wseHeaderNames = { "EncodedMustUnderstand", "EncodedMustUnderstand12", "EncodedRelay" };
            foreach (string wseHeaderName in wseHeaderNames)
            {
                string mappingPath = String.Format(@"TypeMemberList/TypeMember[@name='{0}']/Mapping", wseHeaderName);
                XmlNode xmlMapping = xmlHeader.SelectSingleNode(mappingPath);
                if (xmlMapping != null)
                {
                    XmlNode xmlValue = xmlDoc.CreateElement("Value");
                    xmlValue.InnerText = "false";
                    xmlMapping.AppendChild(xmlValue);
                }
            }
        }

        private bool AddTypeMemberList(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, string typeName)
        {
            bool populated = false;
            XmlDocument xmlDoc = xmlParent.OwnerDocument;

            // Lookup uses only the proxy assembly and returns null rather than throwing, so
            // framework types such as System.String end up as leaves.
            Type type = w2aResults.Assembly.GetType(typeName, false);

            if ((type == null) &&
                string.Equals(typeName, "System.Xml.XmlAttribute", StringComparison.Ordinal))
            {
                // XmlAttribute is the one framework type that is expanded anyway. It gets four
                // fixed string members instead of a reflection over its properties.
                type = typeof(System.Xml.XmlAttribute);
            }

            if ((type != null) && type.IsEnum)
            {
                // Enums get an EnumValueList but still return false, so the caller also adds an
                // empty Mapping for the chosen value.
                AddEnumValueList(xmlParent, w2aResults, type);
            }
            else
            {
                populated = (type != null);
                if (populated)
                {
                    XmlElement xmlTypeMemberList = xmlDoc.CreateElement("TypeMemberList");
                    xmlParent.AppendChild(xmlTypeMemberList);

                    AddTypeMember(xmlTypeMemberList, w2aResults, type);
                }
            }

            return populated;
        }

        /// <summary>
        /// Together with AddTypeMemberList this recursion covers every public property of the type.
        /// A property whose type is itself a proxy class repeats the process one level deeper.
        /// </summary>
        private void AddTypeMember(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, Type type)
        {
            if (type == typeof(System.Xml.XmlAttribute))
            {
                AddTypeMember_XmlAttribute(xmlParent, w2aResults, type);
                return;
            }

            XmlDocument xmlDoc = xmlParent.OwnerDocument;
            PropertyInfo[] propInfos = type.GetProperties();
            foreach (PropertyInfo propInfo in propInfos)
            {
                Type theType;
                bool isArray;
                bool isNullable;

                string proType = ParsePropertyType(w2aResults.Assembly, propInfo.PropertyType, out theType, out isArray, out isNullable);

                // The check runs before anything is appended, and the return also skips the
                // remaining properties. Without it, a type that contains a property of its own
                // type would recurse without end.
                if (NestedLevelExceeded(xmlParent)) return;

                XmlElement xmlTypeMember = xmlDoc.CreateElement("TypeMember");
                xmlTypeMember.SetAttribute("name", propInfo.Name);
                xmlTypeMember.SetAttribute("type", proType);
                xmlTypeMember.SetAttribute("typeCode", Convert.ToString((long)Type.GetTypeCode(theType))); //on-disk as int
                xmlTypeMember.SetAttribute("isArray", Convert.ToString(isArray));
                xmlTypeMember.SetAttribute("isNullable", Convert.ToString(isNullable));
                xmlParent.AppendChild(xmlTypeMember);

                if (!AddTypeMemberList(xmlTypeMember, w2aResults, proType))
                {
                    XmlElement xmlMapping = xmlDoc.CreateElement("Mapping");
                    xmlTypeMember.AppendChild(xmlMapping);
                }
            }
        }

        private void AddTypeMember_XmlAttribute(XmlElement xmlParent, Wsdl2AssemblyResults w2aResults, Type type)
        {
            XmlDocument xmlDoc = xmlParent.OwnerDocument;

            // These four members are all described as non-array strings, and each gets a Mapping
            // so each can be bound individually.
            foreach (string memberName in new string[] { "Prefix", "LocalName", "NamespaceURI", "Value" })
            {
                XmlElement xmlTypeMember = xmlDoc.CreateElement("TypeMember");
                xmlTypeMember.SetAttribute("name", memberName);
                xmlTypeMember.SetAttribute("type", "System.String");
                xmlTypeMember.SetAttribute("typeCode", Convert.ToString((long)TypeCode.String)); //on-disk as int
                xmlTypeMember.SetAttribute("isArray", "False");
                xmlParent.AppendChild(xmlTypeMember);

                XmlElement xmlMapping = xmlDoc.CreateElement("Mapping");
                xmlTypeMember.AppendChild(xmlMapping);
            }
        }

        private void AddEnumValueList(XmlNode xmlParent, Wsdl2AssemblyResults w2aResults, Type enumType)
        {
            XmlElement xmlEnumValueList = xmlParent.OwnerDocument.CreateElement("EnumValueList");
            xmlParent.AppendChild(xmlEnumValueList);

            foreach (FieldInfo fieldInfo in enumType.GetFields())
            {
                // Enum types expose a special-name instance field for the underlying value next to
                // the named constants. Skipping special names leaves only the declared constant
                // names.
                if (fieldInfo.IsSpecialName) continue;
                AddEnumValue(xmlEnumValueList, w2aResults, fieldInfo);
            }
        }

        private void AddEnumValue(XmlNode xmlParent, Wsdl2AssemblyResults w2aResults, FieldInfo fieldInfo)
        {
            XmlElement xmlEnumValue = xmlParent.OwnerDocument.CreateElement("EnumValue");
            xmlEnumValue.SetAttribute("name", fieldInfo.Name);
            xmlParent.AppendChild(xmlEnumValue);
        }

        /// <summary>
        /// Computes the type name that is written and looked up for a property or return type. An
        /// array type is reduced to its element type's full name with isArray set. Lookup tries the
        /// proxy assembly and then Type.GetType, and a nullable found by the fallback is unwrapped
        /// to its underlying type. theType stays null when neither lookup finds the name.
        /// </summary>
        private string ParsePropertyType(Assembly proxyClientAssembly, Type propertyType, out Type theType, out bool isArray, out bool isNullable)
        {
            isNullable = false;

            string proType = propertyType.FullName;
            isArray = propertyType.IsArray;
            if (isArray)
            {
                proType = propertyType.GetElementType().FullName;
            }

            theType = proxyClientAssembly.GetType(proType);
            if (theType == null)
            {
                //Not Found, so try the base implementation
                theType = Type.GetType(proType);
                //Check for typeCode conversion
                if ((theType != null) && WorkflowServiceUtility.IsNullable(theType))
                {
                    theType = Nullable.GetUnderlyingType(theType);
                    proType = theType.FullName;
                    isNullable = true;
                }
            }

            return proType;
        }

        /// <summary>
        /// A by-ref parameter's full name ends in "&amp;", so for example "System.Int32&amp;"
        /// becomes "System.Int32". isIn is then true only for ref and not for out, and isOut is
        /// true for both.
        /// </summary>
        private string ParseParameterType(ParameterInfo parameterInfo, out bool isIn, out bool isOut, out bool isArray)
        {
            string inType = parameterInfo.ParameterType.FullName;
            if (inType.EndsWith("&"))
            {
                inType = inType.Substring(0, inType.Length - 1);
                isIn = !parameterInfo.IsOut;
                isOut = true;
            }
            else
            {
                isIn = true;
                isOut = false;
            }

            // Only one "[]" suffix is stripped. For example, "Ns.Item[]" becomes "Ns.Item", while
            // a jagged "System.Int32[][]" keeps one "[]" and still reports isArray.
            isArray = inType.EndsWith("[]");
            if (isArray)
            {
                inType = inType.Substring(0, inType.Length - 2);
            }

            return inType;
        }

        /// <summary>
        /// The walk starts at the node's parent and counts only element ancestors that carry a type
        /// attribute, that is ReturnValue, Parameter, Header and TypeMember. It returns true once
        /// more than MaxNestingDepth are found, and list elements such as TypeMemberList do not
        /// count.
        /// </summary>
        private bool NestedLevelExceeded(XmlNode node)
        {
            int depth = 0;
            for (XmlNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                if (parent is XmlElement)
                {
                    XmlElement e = (XmlElement)parent;
                    if (e.HasAttribute("type"))
                    {
                        depth++;
                        if (depth > MaxNestingDepth) { return true; }
                    }
                }
            }
            return false;
        }

    }
}
