/*
 * Shared base for the schema generators. It holds the session and messaging type and a name-sorted
 * copy of the operation's items. GetMessageSchema wraps whatever sequence a subclass produces in a
 * root element named after the operation, compiles the schema and returns it as text. The
 * protected helpers build the workflow Properties block and the Attachments block, and subclasses
 * call them while building their sequences.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

using System.Xml.Schema;
using System.Xml;

namespace Meldanix.Integrations.Server
{
    public abstract class OnBaseType : IOnBaseType
    {
        /// <summary>
        /// Appended to an item's canonical name to form the wrapper element that holds that item's
        /// repeated values.
        /// </summary>
        internal const string COLLECTION_IDENTIFIER = "_Collection";
        internal const string STRING_TYPE = "string";
        /// <summary>
        /// Together with STRING_TYPE this forms the qualified name of the built-in XML Schema
        /// string type, used for every leaf element.
        /// </summary>
        internal const string XML_NAMESPACE = "http://www.w3.org/2001/XMLSchema";
        protected Session _session = null;
        protected EISGatewayOperation _operation = null;
        protected List<EISGatewayOpItem> _operationItems = null;
        protected IMessageGeneratorType _messagingType = null;
        protected string _targetNamespace = string.Empty;
        private string _rootName = string.Empty;
        /// <summary>
        /// Child element names of each workflow Property entry, in the order they appear in the
        /// schema.
        /// </summary>
        private static List<string> _properties = new List<string>() { "Name", "Value" };
        public OnBaseType(Session session, IMessageGeneratorType messagingType)
        {
            _session = session;
            _messagingType = messagingType;
            // Since this is unsorted grab all the operation items and sort them by name
            _operationItems = messagingType.Operation.OpItems.ToList();
            // ToList takes a copy, so only that copy is sorted and the operation's own OpItems
            // collection keeps its order. The comparison is the culture-sensitive string.Compare
            // on canonical names.
            _operationItems.Sort(delegate (EISGatewayOpItem opitem1, EISGatewayOpItem opitem2)
            {
                return string.Compare(opitem1.CanonicalName, opitem2.CanonicalName);
            });
        }
        /// <summary>
        /// Must return the children of the root element. The base class only supplies the root
        /// name, target namespace and serialization.
        /// </summary>
        protected abstract XmlSchemaSequence generateXmlSchemaSequence();
        /// <summary>
        /// Root element names come from the operation's canonical name. Because ElementFormDefault
        /// is Qualified, every local element in the output must carry the target namespace.
        /// </summary>
        public virtual string GetMessageSchema()
        {
            XmlSchema newSchema = new XmlSchema();
            string testNamespace = _messagingType.TargetNamespace;

            newSchema.TargetNamespace = testNamespace;
            newSchema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement root = new XmlSchemaElement();
            root.Name = _messagingType.Operation.CanonicalName;
            XmlSchemaComplexType rootComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence sequence = generateXmlSchemaSequence();
            rootComplexType.Particle = sequence;
            root.SchemaType = rootComplexType;

            newSchema.Items.Add(root);

            var xmlset = new XmlSchemaSet();
            xmlset.Add(newSchema);
            // Compile checks the built schema. A schema that fails to compile throws here, so no
            // text is returned for it.
            xmlset.Compile();
            
            var sb = new StringBuilder();
            // The custom writer is used so that the XML declaration written by Write reports UTF-8
            // rather than a StringWriter's default UTF-16. The text itself is still returned as a
            // .NET string.
            using (var writer = new UTF8Writer(sb))
            {
                newSchema.Write(writer);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adds an optional Properties element whose content is an unbounded list of Property
        /// entries, each holding a Name and a Value.
        /// </summary>
        protected void addWorkflowProperties(XmlSchemaSequence sequence)
        {
            // add the properties element
            XmlSchemaElement properties = new XmlSchemaElement();
            properties.Name = "Properties";
            properties.MinOccursString = "0";
            XmlSchemaComplexType propertyComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence propertySequence = new XmlSchemaSequence();
            addPropertyCollection(propertySequence);
            propertyComplexType.Particle = propertySequence;
            properties.SchemaType = propertyComplexType;
            sequence.Items.Add(properties);
        }
        protected void addPropertyCollection(XmlSchemaSequence sequence)
        {
            // The Property element is unbounded, so any number of name/value pairs can be sent,
            // including none.
            XmlSchemaElement collectionElement = EISServiceUtil.CreateUnboundedNode("Property");
            XmlSchemaComplexType collectionElementType = new XmlSchemaComplexType();
            XmlSchemaSequence collectionSequence = new XmlSchemaSequence();

            foreach (var item in _properties)
            {
                XmlSchemaElement element = new XmlSchemaElement();
                element.Name = item;
                element.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                collectionSequence.Items.Add(element);
            }

            collectionElementType.Particle = collectionSequence;
            collectionElement.SchemaType = collectionElementType;
            sequence.Items.Add(collectionElement);
        }

        /// <summary>
        /// Adds an optional Attachments element containing an unbounded Attachment list. Each
        /// Attachment carries the same required and optional document properties that addProperties
        /// emits under DocumentProperties.
        /// </summary>
        protected void addRelatedDocumentAttachments(XmlSchemaSequence attachmentSequence)
        {
            // Create the attachment element
            XmlSchemaElement attachments = new XmlSchemaElement();
            attachments.Name = "Attachments";
            attachments.MinOccursString = "0";
            XmlSchemaComplexType attachementsComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence attachmentsSequence = new XmlSchemaSequence();

            XmlSchemaElement attachmentElement = new XmlSchemaElement();
            attachmentElement.Name = "Attachment";
            // Unlike the root document, attachments carry no keyword or workflow property blocks.
            attachmentElement.MaxOccursString = "unbounded";
            XmlSchemaComplexType attachmentType = new XmlSchemaComplexType();
            XmlSchemaSequence items = new XmlSchemaSequence();

            // add the required document properties
            foreach (string documentProperty in DocumentUtility.DocumentProperties)
            {
                XmlSchemaElement property = new XmlSchemaElement();
                property.Name = documentProperty;
                property.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                items.Items.Add(property);
            }

            foreach (string optionalDocumentProperty in DocumentUtility.OptionalDocumentProperties)
            {
                XmlSchemaElement optionalProperty = new XmlSchemaElement();
                optionalProperty.Name = optionalDocumentProperty;
                optionalProperty.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                optionalProperty.MinOccursString = "0";
                items.Items.Add(optionalProperty);
            }

            attachmentType.Particle = items;
            attachmentElement.SchemaType = attachmentType;

            attachmentsSequence.Items.Add(attachmentElement);

            attachementsComplexType.Particle = attachmentsSequence;
            attachments.SchemaType = attachementsComplexType;

            attachmentSequence.Items.Add(attachments);
        }
    }
    /// <summary>
    /// A StringWriter that reports UTF-8 as its encoding. The reported value is what XML writers
    /// place in the declaration.
    /// </summary>
    public class UTF8Writer : StringWriter
    {
        public UTF8Writer(StringBuilder sb)
            : base(sb)
        {
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
