/*
 * Base for handlers that each serve one published web-service operation. A handler is built around
 * the operation and the project namespace, gets its request and response schemas from its
 * subclass, turns them into sample XML, and runs the operation on input XML. Required-item
 * tracking is state shared with subclasses. The constructor first records every required op item
 * as unavailable. Subclasses then mark items found in the request as available and repeater items
 * as missing, updateRequiredItemDictionary resets the missing ones, and GetMissingItems feeds
 * AppendValidationErrorMessages and CheckForErrors. The constants hold element, type and namespace
 * names used when building schemas and XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Integrations.Server;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    public abstract class CategoryHandlerBase
    {
        #region Constants
        /// <summary>
        /// Schema for the array serialization namespace that defines ArrayOfstring as a sequence of
        /// nillable string elements; it is added to every sample schema set so that results typed
        /// by generateResponseSequenceWithArrayType resolve.
        /// </summary>
        public const string ArraySchema =
            "<xs:schema xmlns:tns=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\" elementFormDefault=\"qualified\" targetNamespace=\"http://schemas.microsoft.com/2003/10/Serialization/Arrays\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">\r\n  <xs:complexType name=\"ArrayOfstring\">\r\n\t<xs:sequence>\r\n\t  <xs:element minOccurs=\"0\" maxOccurs=\"unbounded\" name=\"string\" nillable=\"true\" type=\"xs:string\" />\r\n\t</xs:sequence>\r\n  </xs:complexType>\r\n  <xs:element name=\"ArrayOfstring\" nillable=\"true\" type=\"tns:ArrayOfstring\" />\r\n</xs:schema>";

        /// <summary>
        /// Schema for the base serialization namespace, with nillable elements for the primitive
        /// types, the char, duration and guid simple types, and the FactoryType, Id and Ref
        /// attributes; it is added alongside ArraySchema before each sample schema set is compiled.
        /// </summary>
        public const string TypeSchema =
            "<xs:schema xmlns:tns=\"http://schemas.microsoft.com/2003/10/Serialization/\" attributeFormDefault=\"qualified\" elementFormDefault=\"qualified\" targetNamespace=\"http://schemas.microsoft.com/2003/10/Serialization/\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\">\r\n      <xs:element name=\"anyType\" nillable=\"true\" type=\"xs:anyType\" />\r\n      <xs:element name=\"anyURI\" nillable=\"true\" type=\"xs:anyURI\" />\r\n      <xs:element name=\"base64Binary\" nillable=\"true\" type=\"xs:base64Binary\" />\r\n      <xs:element name=\"boolean\" nillable=\"true\" type=\"xs:boolean\" />\r\n      <xs:element name=\"byte\" nillable=\"true\" type=\"xs:byte\" />\r\n      <xs:element name=\"dateTime\" nillable=\"true\" type=\"xs:dateTime\" />\r\n      <xs:element name=\"decimal\" nillable=\"true\" type=\"xs:decimal\" />\r\n      <xs:element name=\"double\" nillable=\"true\" type=\"xs:double\" />\r\n      <xs:element name=\"float\" nillable=\"true\" type=\"xs:float\" />\r\n      <xs:element name=\"int\" nillable=\"true\" type=\"xs:int\" />\r\n      <xs:element name=\"long\" nillable=\"true\" type=\"xs:long\" />\r\n      <xs:element name=\"QName\" nillable=\"true\" type=\"xs:QName\" />\r\n      <xs:element name=\"short\" nillable=\"true\" type=\"xs:short\" />\r\n      <xs:element name=\"string\" nillable=\"true\" type=\"xs:string\" />\r\n      <xs:element name=\"unsignedByte\" nillable=\"true\" type=\"xs:unsignedByte\" />\r\n      <xs:element name=\"unsignedInt\" nillable=\"true\" type=\"xs:unsignedInt\" />\r\n      <xs:element name=\"unsignedLong\" nillable=\"true\" type=\"xs:unsignedLong\" />\r\n      <xs:element name=\"unsignedShort\" nillable=\"true\" type=\"xs:unsignedShort\" />\r\n      <xs:element name=\"char\" nillable=\"true\" type=\"tns:char\" />\r\n      <xs:simpleType name=\"char\">\r\n        <xs:restriction base=\"xs:int\" />\r\n      </xs:simpleType>\r\n      <xs:element name=\"duration\" nillable=\"true\" type=\"tns:duration\" />\r\n      <xs:simpleType name=\"duration\">\r\n        <xs:restriction base=\"xs:duration\">\r\n          <xs:pattern value=\"\\-?P(\\d*D)?(T(\\d*H)?(\\d*M)?(\\d*(\\.\\d*)?S)?)?\" />\r\n          <xs:minInclusive value=\"-P10675199DT2H48M5.4775808S\" />\r\n          <xs:maxInclusive value=\"P10675199DT2H48M5.4775807S\" />\r\n        </xs:restriction>\r\n      </xs:simpleType>\r\n      <xs:element name=\"guid\" nillable=\"true\" type=\"tns:guid\" />\r\n      <xs:simpleType name=\"guid\">\r\n        <xs:restriction base=\"xs:string\">\r\n          <xs:pattern value=\"[\\da-fA-F]{8}-[\\da-fA-F]{4}-[\\da-fA-F]{4}-[\\da-fA-F]{4}-[\\da-fA-F]{12}\" />\r\n        </xs:restriction>\r\n      </xs:simpleType>\r\n      <xs:attribute name=\"FactoryType\" type=\"xs:QName\" />\r\n      <xs:attribute name=\"Id\" type=\"xs:ID\" />\r\n      <xs:attribute name=\"Ref\" type=\"xs:IDREF\" />\r\n    </xs:schema>";

        internal const string ArrayOfString = "ArrayOfstring";
        internal const string DocumentProperties = "DocumentProperties";
        internal const string DocumentHandle = "documentHandle";
        internal const string DocumentName = "docName";
        internal const string DocumentDate = "docDate";
        internal const string DateStored = "dateStored";
        internal const string DocumentStatus = "docStatus";
        internal const string CreatedByUser = "createdBy";
        internal const string Name = "Name";
        internal const string DocTypeName = "docTypeName";
        internal const string DocTypeNumber = "docTypeNumber";
        public const string DocumentData = "DocumentData";
        public const string Document = "Document";
        public const string Keywords = "Keywords";
        public const string Keyword = "Keyword";
        public const string BlankDateFormat = "0001-01-01T00:00:00";
        internal const string AdHocTaskData = "AdHocTaskData";
        internal const string StringType = "string";
        internal const string BooleanType = "boolean";
        internal const string LongType = "long";
        /// <summary>
        /// The XSD namespace, used to qualify built-in type names such as StringType, LongType or
        /// BooleanType in generated result elements.
        /// </summary>
        internal const string XmlNamespace = "http://www.w3.org/2001/XMLSchema";
        internal const string ArraySerializationNamespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";
        internal const string Collection = "_Collection";
        internal const string Fields = "Fields";
        internal const string Repeated = "Repeated";
        public const string Mikg = "Multi_Instance_Keyword_Group";
        public const string Sikg = "Single_Instance_Keyword_Group";
        public const string StandAlone = "StandAlone";
        #endregion Constants

        protected Session _session;
        private readonly EISGatewayWebProjectList _projectList = new EISGatewayWebProjectList();
        /// <summary>
        /// Maps each required op item to whether the request supplied it. OpItemComparer treats
        /// items as equal when ObjectType and ObjectID match, so a lookup with a different instance
        /// of the same item still finds its entry.
        /// </summary>
        protected Dictionary<EISGatewayOpItem, bool> _requiredItemsDictionary = new Dictionary<EISGatewayOpItem, bool>(new OpItemComparer());
        /// <summary>
        /// Repeater items found missing, kept free of duplicates by markRepeaterItemAsMissing and
        /// applied to the required map by updateRequiredItemDictionary.
        /// </summary>
        protected Collection<EISGatewayOpItem> _missingMultipleInstanceOpItems = new Collection<EISGatewayOpItem>();

        protected CategoryHandlerBase(Session session, EISGatewayOperation operation, string projectNamespace)
        {
            _session = session;
            CurrentOperation = operation;
            ProjectNamespace = projectNamespace;
            WebService = CurrentOperation.WebService;
            // Runs last because it reads CurrentOperation, which must already be set.
            loadrequiredItemDictionary();
        }

        private void loadrequiredItemDictionary()
        {
            foreach (EISGatewayOpItem item in CurrentOperation.OpItems.Where(opitem => opitem.IsRequired))
            {
                // Every required item starts as not supplied. Add throws if two required items
                // share ObjectType and ObjectID, because the comparer treats them as one key.
                _requiredItemsDictionary.Add(item, false);
            }
        }

        protected void markOpItemAsAvailable(string canonicalName, EISFieldType itemtype)
        {
            // The item is looked up by canonical name and type, but the dictionary matches it by
            // type and ID through OpItemComparer. Unknown or non-required items are ignored, and
            // marking the same item twice does no harm.
            EISGatewayOpItem item = CurrentOperation.OpItems.Find(op => string.Equals(op.CanonicalName, canonicalName) && op.ObjectType == itemtype);

            if (item != null && _requiredItemsDictionary.ContainsKey(item))
            {
                _requiredItemsDictionary[item] = true;
            }
        }

        protected void markOpItemAsAvailableWithObjectName(string objectName, EISFieldType itemtype)
        {
            // Same as markOpItemAsAvailable, but matches on ObjectName instead of CanonicalName.
            EISGatewayOpItem item = CurrentOperation.OpItems.Find(op => string.Equals(op.ObjectName, objectName) && op.ObjectType == itemtype);

            if (item != null && _requiredItemsDictionary.ContainsKey(item))
            {
                _requiredItemsDictionary[item] = true;
            }
        }

        protected void markRepeaterItemAsMissing(string canonicalName, EISFieldType itemtype)
        {
            EISGatewayOpItem item = CurrentOperation.OpItems.Find(op => string.Equals(op.CanonicalName, canonicalName) && op.ObjectType == itemtype);

            // The item is added only when no entry with the same type and canonical name is
            // already listed, so repeated calls for one repeater keep a single entry.
            if (item != null && _missingMultipleInstanceOpItems.FirstOrDefault(it => it.ObjectType == itemtype && it.CanonicalName == canonicalName) == null)
            {
                _missingMultipleInstanceOpItems.Add(item);
            }
        }

        protected void updateRequiredItemDictionary()
        {
            // Must run after all the available-marking calls. It only forces listed repeater items
            // back to false, and a later mark would set them to true again. Listed items that are
            // not required are skipped.
            foreach (EISGatewayOpItem missingItem in _missingMultipleInstanceOpItems)
            {
                if (_requiredItemsDictionary.ContainsKey(missingItem))
                {
                    _requiredItemsDictionary[missingItem] = false;
                }
            }
        }

        /// <summary>
        /// This is the golden source to determine the sample response.
        /// Method accounts for response schema type.
        /// Do not attempt to implement any replicas for sample document generation purposes.
        /// </summary>
        /// <returns>Sample Response.</returns>
        public string GetResponseBody()
        {
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            // Both serialization schemas go in first so the subclass schema can refer to the types
            // they define.
            schemaSet.AddSchemaFromString(ArraySchema);
            schemaSet.AddSchemaFromString(TypeSchema);
            XmlSchema finalSchema = GetResponseSchema();
            schemaSet.Add(finalSchema);
            // Compile fills in the post-compilation data (Elements, ElementSchemaType,
            // ContentTypeParticle) that FindElementFromName and SampleXMLDocumentBuilder read;
            // without this step the lookups find nothing.
            schemaSet.Compile();
            
            // The response root is the operation's canonical name plus "Response" in the project
            // namespace. For example, operation "GetDoc" looks for GetDocResponse, so
            // GetResponseSchema must declare that element.
            XmlQualifiedName element = new XmlQualifiedName(CurrentOperation.CanonicalName + "Response", ProjectNamespace);

            return SampleXMLDocumentBuilder.BuildSample(schemaSet.FindElementFromName(element));
        }

        /// <summary>
        /// This is the golden source to determine the sample request.
        /// Method accounts for request schema type.
        /// Do not attempt to implement any replicas for sample document generation purposes.
        /// </summary>
        /// <returns>Sample Request.</returns>
        public string GetRequestBody()
        {
            XmlSchemaSet schemaSet = new XmlSchemaSet();
            schemaSet.AddSchemaFromString(ArraySchema);
            schemaSet.AddSchemaFromString(TypeSchema);
            XmlSchema finalSchema = GetRequestSchema();
            schemaSet.Add(finalSchema);
            schemaSet.Compile();

            // The request root uses the bare canonical name, so GetRequestSchema must declare an
            // element with exactly that name in ProjectNamespace.
            XmlQualifiedName element = new XmlQualifiedName(CurrentOperation.CanonicalName, ProjectNamespace);

            return SampleXMLDocumentBuilder.BuildSample(schemaSet.FindElementFromName(element));
        }

        public EISGatewayOperation CurrentOperation { get; private set; }

        public virtual string ProjectNamespace { get; private set; }

        public EISGatewayWebService WebService { get; private set; }

        public abstract XmlSchema GetRequestSchema();

        public abstract XmlSchema GetResponseSchema();

        public abstract string ExecuteOperation(string inputXml);

        /// <summary>
        /// Writes one element with text content in the given namespace; the writer escapes the
        /// text.
        /// </summary>
        protected void CreateXmlNode(XmlWriter writer, string elementName, string text, string nameSpace)
        {
            writer.WriteStartElement(elementName, nameSpace);
            writer.WriteString(text);
            writer.WriteEndElement();
        }

        protected XmlSchemaSequence generateResponseSequenceWithSimpleType(string dataType)
        {
            //generate sample schema sequence
            XmlSchemaSequence sequence = new XmlSchemaSequence();
            var resultElement = new XmlSchemaElement();
            // The result element is named after the operation, e.g. GetDocResult, and typed as an
            // XSD built-in type such as StringType, LongType or BooleanType.
            resultElement.Name = CurrentOperation.CanonicalName + "Result";
            resultElement.SchemaTypeName = new XmlQualifiedName(dataType, XmlNamespace);
            sequence.Items.Add(resultElement);
            return sequence;
        }

        protected XmlSchemaSequence generateResponseSequenceWithArrayType(string dataType)
        {
            //generate sample schema sequence
            XmlSchemaSequence sequence = new XmlSchemaSequence();

            var resultElement = new XmlSchemaElement();
            resultElement.Name = CurrentOperation.CanonicalName + "Result";
            // Qualified with the arrays namespace, so a dataType of ArrayOfString resolves against
            // ArraySchema.
            resultElement.SchemaTypeName = new XmlQualifiedName(dataType, ArraySerializationNamespace);
            sequence.Items.Add(resultElement);

            return sequence;
        }

        /// <summary>
        /// Throws an exception containing all error messages in the list.
        /// </summary>
        /// <param name="requestvalidationErrors">The collection of error messages.</param>
        public static void CheckForErrors(List<string> requestvalidationErrors)
        {
            // An empty list returns with no effect. Otherwise a single exception carries a header
            // line followed by each message on its own line.
            if (requestvalidationErrors.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(string.Format("Failed to execute operation."));
                sb.AppendLine(string.Join(Environment.NewLine, requestvalidationErrors));
                throw new Exception(sb.ToString());
            }
        }

        public static void AppendValidationErrorMessages(IEnumerable<EISGatewayOpItem> missingOpItems, string missingType, List<string> validationErrors)
        {
            // A null sequence adds nothing. Each item yields one message; for example, missingType
            // "Keyword" with canonical name "Amount" gives "Keyword 'Amount' is required.".
            if (missingOpItems != null)
            {
                validationErrors.AddRange(missingOpItems.Select(opitem =>
                    string.Format("{0} '{1}' is required.", missingType, opitem.CanonicalName)));
            }
        }

        public IEnumerable<EISGatewayOpItem> GetMissingItems(EISFieldType fieldType)
        {
            // Returns the required items of the given type that are still marked false. The query
            // is deferred, so it reflects the dictionary at the time it is enumerated, not at the
            // time of the call.
            return _requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == fieldType && !kvp.Value).Select<KeyValuePair<EISGatewayOpItem, bool>, EISGatewayOpItem>(kv => kv.Key);
        }
    }
}
