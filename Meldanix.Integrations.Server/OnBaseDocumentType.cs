/*
 * Builds the XML Schema sequence that describes a document-type message: a DocumentProperties
 * block, a Keywords block, then an Attachments block. The constructor loads the document type
 * named by the operation's ObjectID. The keyword generators then walk the inherited, name-sorted
 * _operationItems list and keep only items whose keyword types belong to one of that document
 * type's keyword record types. Each add* method builds its own element, complex type and sequence
 * and appends the finished element to the sequence it is given. Callers therefore control the
 * order of blocks purely by the order of calls.
 */
using System;
using System.Xml.Schema;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Integrations.Server
{
    public class OnBaseDocumentType : OnBaseType
    {
        /// <summary>
        /// Looked up once in the constructor. Every keyword generator reads it to check which op
        /// items belong to this document type.
        /// </summary>
        private Meldanix.Core.DocumentType _docType;
        /// <summary>
        /// The base constructor runs first, so _operationItems is already sorted when this body
        /// runs. The schema itself is built only later, from GetMessageSchema.
        /// </summary>
        public OnBaseDocumentType(Meldanix.Core.Session session, IMessageGeneratorType messagingType)
            : base(session, messagingType)
        {
            _docType = Meldanix.Core.DocumentType.FromID(session, messagingType.Operation.ObjectID);
        }
        /// <summary>
        /// Yields the children of the root element in this order: DocumentProperties, then
        /// Keywords, then Attachments. Derived types call this and append more elements after
        /// Attachments.
        /// </summary>
        protected override XmlSchemaSequence generateXmlSchemaSequence()
        {
            XmlSchemaSequence sequence = new XmlSchemaSequence();
            addProperties(sequence);

            // Create the StandAlone KG, MKG, and SIKG elements
            XmlSchemaElement keywords = new XmlSchemaElement();
            keywords.Name = "Keywords";
            XmlSchemaComplexType keywordsComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence keywordsSequence = new XmlSchemaSequence();

            // The call order fixes the child order under Keywords: Multi_Instance_Keyword_Group,
            // then Single_Instance_Keyword_Group, then StandAlone. All three wrappers are emitted
            // even when they end up with no children.
            addMIKG(keywordsSequence);
            addSIKG(keywordsSequence);
            addStandAlone(keywordsSequence);

            keywordsComplexType.Particle = keywordsSequence;
            keywords.SchemaType = keywordsComplexType;
            sequence.Items.Add(keywords);

            // Add schema for related document attachments
            addRelatedDocumentAttachments(sequence);

            return sequence;
        }
        /// <summary>
        /// Lists the fixed document properties as required string elements, then the optional ones
        /// with minOccurs 0, then the Properties block. All of them sit under DocumentProperties.
        /// </summary>
        private void addProperties(XmlSchemaSequence sequence)
        {
            // Add the DocumentProperties element
            XmlSchemaElement docProperties = new XmlSchemaElement();
            docProperties.Name = "DocumentProperties";
            XmlSchemaComplexType docPropertiesComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence docPropertiesSequence = new XmlSchemaSequence();

            // Add all the necessary document properties
            foreach (string documentProperty in DocumentUtility.DocumentProperties)
            {
                XmlSchemaElement property = new XmlSchemaElement();
                property.Name = documentProperty;
                // No MinOccurs is set, so the schema default of exactly one applies and each of
                // these properties is required.
                property.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                docPropertiesSequence.Items.Add(property);
            }

            // Add in the optional document properties
            foreach (string optionalDocumentProperty in DocumentUtility.OptionalDocumentProperties)
            {
                XmlSchemaElement optionalProperty = new XmlSchemaElement();
                optionalProperty.Name = optionalDocumentProperty;
                optionalProperty.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                optionalProperty.MinOccursString = "0";
                docPropertiesSequence.Items.Add(optionalProperty);
            }

            // With the properties sequence, now we need to add the Properties element
            addWorkflowProperties(docPropertiesSequence);
            // The Properties block is added after every named property, so it is the last child of
            // DocumentProperties.
            docPropertiesComplexType.Particle = docPropertiesSequence;
            docProperties.SchemaType = docPropertiesComplexType;
            sequence.Items.Add(docProperties);
        }
        /// <summary>
        /// Emits one "&lt;name&gt;_Collection" wrapper per top-level keyword op item. Only keywords
        /// that the document type's stand-alone keyword record type contains are included.
        /// </summary>
        private void addStandAlone(XmlSchemaSequence sequence)
        {
            XmlSchemaElement standAlone = new XmlSchemaElement();
            standAlone.Name = "StandAlone";
            XmlSchemaComplexType standAloneComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence standAloneSequence = new XmlSchemaSequence();
            // The stand-alone keyword record type of the document type; if the document type has
            // none, Find yields null and no keyword is listed under StandAlone.
            var standAloneKRT = _docType.KeywordRecordTypes.Find(krt => krt.Type == KeywordStorageType.StandAlone);
            // A ParentObjectID of 0 marks keywords that are not children of a keyword-group op
            // item. Items nested under a group are handled by addSIKG instead.
            foreach (var opitem in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.Keyword && opitem.ParentObjectID == 0))
            {
                if (standAloneKRT != null && standAloneKRT.KeywordTypes.Find(opitem.ObjectID) != null)
                {
                    XmlSchemaElement collection = new XmlSchemaElement();
                    // For a keyword item named "Account" this yields an "Account_Collection"
                    // element. Its sequence holds an unbounded "Account" string element, one per
                    // value.
                    collection.Name = opitem.CanonicalName + COLLECTION_IDENTIFIER;
                    XmlSchemaComplexType collectionComplexType = new XmlSchemaComplexType();
                    XmlSchemaSequence collectionSequence = new XmlSchemaSequence();
                    collectionComplexType.Particle = collectionSequence;
                    collection.SchemaType = collectionComplexType;

                    XmlSchemaElement element = EISServiceUtil.CreateUnboundedNode(opitem.CanonicalName);
                    element.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);

                    collectionSequence.Items.Add(element);
                    standAloneSequence.Items.Add(collection);
                }
            }

            standAloneComplexType.Particle = standAloneSequence;
            standAlone.SchemaType = standAloneComplexType;
            sequence.Items.Add(standAlone);
        }

        /// <summary>
        /// Emits one optional child element per single-instance group op item. Each child holds a
        /// single string element per keyword that is both parented to that item and present in the
        /// group's keyword record type.
        /// </summary>
        private void addSIKG(XmlSchemaSequence sequence)
        {
            XmlSchemaElement sikg = new XmlSchemaElement();
            sikg.Name = "Single_Instance_Keyword_Group";
            XmlSchemaComplexType sikgComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence sikgSequence = new XmlSchemaSequence();

            foreach (EISGatewayOpItem item in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.SIKG))
            {
                XmlSchemaElement sikgItem = new XmlSchemaElement();
                sikgItem.Name = item.CanonicalName;
                XmlSchemaComplexType sikgItemComplexType = new XmlSchemaComplexType();
                XmlSchemaSequence sikgItemSequence = new XmlSchemaSequence();
                // The group item's ObjectID identifies the keyword record type among the document
                // type's record types.
                var sikgKRT = _docType.KeywordRecordTypes.Find(item.ObjectID);

                // Children are matched by ParentObjectID against the group item's own ID, not its
                // ObjectID.
                foreach (var childitem in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.Keyword && opitem.ParentObjectID == item.ID))
                {
                    if (sikgKRT.KeywordTypes.Find(childitem.ObjectID) != null)
                    {
                        XmlSchemaElement childElement = new XmlSchemaElement();
                        childElement.Name = childitem.CanonicalName;
                        childElement.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                        sikgItemSequence.Items.Add(childElement);
                    }
                }

                sikgItemComplexType.Particle = sikgItemSequence;
                sikgItem.SchemaType = sikgItemComplexType;
                // With minOccurs 0, a message may omit any group. The group element itself is not
                // repeatable, since only a single instance is allowed.
                sikgItem.MinOccurs = 0;
                sikgSequence.Items.Add(sikgItem);
            }

            sikgComplexType.Particle = sikgSequence;
            sikg.SchemaType = sikgComplexType;
            sequence.Items.Add(sikg);
        }

        /// <summary>
        /// Emits, per multi-instance group op item, an optional "&lt;name&gt;_Collection" wrapper.
        /// The wrapper contains an unbounded "&lt;name&gt;" element, so one message can carry many
        /// instances of the group.
        /// </summary>
        private void addMIKG(XmlSchemaSequence sequence)
        {
            XmlSchemaElement mikg = new XmlSchemaElement();
            mikg.Name = "Multi_Instance_Keyword_Group";
            XmlSchemaComplexType mikgComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence mikgSequence = new XmlSchemaSequence();

            foreach (EISGatewayOpItem item in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.MIKG))
            {
                XmlSchemaElement collection = new XmlSchemaElement();
                collection.Name = item.CanonicalName + COLLECTION_IDENTIFIER;
                XmlSchemaComplexType collectionComplexType = new XmlSchemaComplexType();
                XmlSchemaSequence collectionSequence = new XmlSchemaSequence();
                collectionComplexType.Particle = collectionSequence;
                collection.SchemaType = collectionComplexType;
                collection.MinOccurs = 0;

                // Each repetition of this element is one instance of the group, holding its own
                // set of keyword values.
                XmlSchemaElement element = EISServiceUtil.CreateUnboundedNode(item.CanonicalName);
                XmlSchemaComplexType elementComplexType = new XmlSchemaComplexType();
                XmlSchemaSequence elementSequence = new XmlSchemaSequence();
                var mikgKRT = _docType.KeywordRecordTypes.Find(item.ObjectID);
                // The candidate set is every keyword op item regardless of parent. Membership in
                // the group is decided solely by the keyword record type lookup below.
                foreach (var childitem in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.Keyword))
                {
                    if (mikgKRT.KeywordTypes.Find(childitem.ObjectID) != null)
                    {
                        XmlSchemaElement childElement = new XmlSchemaElement();
                        childElement.Name = childitem.CanonicalName;
                        childElement.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                        elementSequence.Items.Add(childElement);
                    }
                }

                elementComplexType.Particle = elementSequence;
                // The complex type is assigned only after the loop, once all matching keywords
                // have been added to elementSequence.
                element.SchemaType = elementComplexType;

                collectionSequence.Items.Add(element);
                mikgSequence.Items.Add(collection);
            }

            mikgComplexType.Particle = mikgSequence;
            mikg.SchemaType = mikgComplexType;
            sequence.Items.Add(mikg);
        }

    }
}
