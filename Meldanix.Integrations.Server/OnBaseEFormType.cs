/*
 * Extends the document-type schema for electronic forms by appending a Fields element after
 * everything the base class emits. Fields holds a StandAlone part, one repeatable collection per
 * top-level form field, and a Repeated part with one element per repeated-field group. Each group
 * lists the form field op items whose ParentObjectID equals that group item's ID.
 */
using System.Xml.Schema;
using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    public class OnBaseEFormType : OnBaseDocumentType
    {
        public OnBaseEFormType(Meldanix.Core.Session session, IMessageGeneratorType messagingType)
            : base(session, messagingType)
        {
        }

        /// <summary>
        /// The base sequence already ends with Attachments, so Fields becomes the last child of the
        /// root element.
        /// </summary>
        protected override XmlSchemaSequence generateXmlSchemaSequence()
        {
            XmlSchemaSequence sequence = base.generateXmlSchemaSequence();

            XmlSchemaElement fields = new XmlSchemaElement();
            fields.Name = "Fields";
            XmlSchemaComplexType fieldsComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence fieldsSequence = new XmlSchemaSequence();

            // StandAlone comes before Repeated inside Fields because of this call order.
            addStandAloneFields(fieldsSequence);
            addRepeaterFields(fieldsSequence);
            
            fieldsComplexType.Particle = fieldsSequence;
            fields.SchemaType = fieldsComplexType;
            sequence.Items.Add(fields);

            return sequence;
        }

        private void addStandAloneFields(XmlSchemaSequence sequence)
        {
            XmlSchemaElement standAloneFields = new XmlSchemaElement();
            standAloneFields.Name = "StandAlone";
            XmlSchemaComplexType standAloneFieldsComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence standAloneFieldsSequence = new XmlSchemaSequence();
            // MinOccurs is set on the inner sequence, so a StandAlone element may appear with no
            // children at all.
            standAloneFieldsSequence.MinOccurs = 0;

            // A ParentObjectID of 0 selects form fields that sit outside any repeated group.
            // Fields parented to a group are emitted by addRepeaterFields instead.
            foreach (var item in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.EFormField && opitem.ParentObjectID == 0))
            {
                XmlSchemaElement collection = new XmlSchemaElement();
                collection.Name = item.CanonicalName + COLLECTION_IDENTIFIER;
                XmlSchemaComplexType collectionComplexType = new XmlSchemaComplexType();
                XmlSchemaSequence collectionSequence = new XmlSchemaSequence();
                collectionComplexType.Particle = collectionSequence;
                collection.SchemaType = collectionComplexType;

                // For a field named "Amount" this gives "Amount_Collection" containing an
                // unbounded "Amount" string element.
                XmlSchemaElement element = EISServiceUtil.CreateUnboundedNode(item.CanonicalName);
                element.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);

                collectionSequence.Items.Add(element);
                standAloneFieldsSequence.Items.Add(collection);
            }

            standAloneFieldsComplexType.Particle = standAloneFieldsSequence;
            standAloneFields.SchemaType = standAloneFieldsComplexType;
            sequence.Items.Add(standAloneFields);
        }

        /// <summary>
        /// Emits one element per repeated-field group op item. Each group contains a
        /// "&lt;field&gt;_Collection" wrapper for every form field whose ParentObjectID equals the
        /// group's ID.
        /// </summary>
        private void addRepeaterFields(XmlSchemaSequence sequence)
        {
            XmlSchemaElement repeatedFields = new XmlSchemaElement();
            repeatedFields.Name = "Repeated";
            XmlSchemaComplexType repeatedFieldsComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence repeatedFieldsSequence = new XmlSchemaSequence();
            repeatedFieldsSequence.MinOccurs = 0;
            
            // Add all the repeated groups and repeated EForm fields
            foreach (var group in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.EFormRepeatedField))
            {
                // The group element has no MinOccurs or MaxOccurs set, so the schema default of
                // exactly one applies to each group.
                XmlSchemaElement repeatedGroup = new XmlSchemaElement();
                repeatedGroup.Name = group.CanonicalName;
                XmlSchemaComplexType repeatedGroupComplexType = new XmlSchemaComplexType();
                XmlSchemaSequence repeatedGroupSequence = new XmlSchemaSequence();
                repeatedGroupComplexType.Particle = repeatedGroupSequence;
                repeatedGroup.SchemaType = repeatedGroupComplexType;

                // Add in the EForm fields of the group
                foreach (var field in EISServiceUtil.Filter(_operationItems, (opitem) => opitem.ObjectType == EISFieldType.EFormField && opitem.ParentObjectID == group.ID))
                {
                    XmlSchemaElement fieldCollection = new XmlSchemaElement();
                    fieldCollection.Name = field.CanonicalName + COLLECTION_IDENTIFIER;
                    XmlSchemaComplexType fieldCollectionComplexType = new XmlSchemaComplexType();
                    XmlSchemaSequence fieldCollectionSequence = new XmlSchemaSequence();

                    // Repetition lives on the field element inside each collection, not on the
                    // group element, so each field carries its own list of values.
                    XmlSchemaElement fieldElement = EISServiceUtil.CreateUnboundedNode(field.CanonicalName);
                    fieldElement.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                    fieldCollectionSequence.Items.Add(fieldElement);

                    fieldCollectionComplexType.Particle = fieldCollectionSequence;
                    fieldCollection.SchemaType = fieldCollectionComplexType;
                    repeatedGroupSequence.Items.Add(fieldCollection);
                }
                // A group with no matching fields is still added, with an empty sequence.
                repeatedFieldsSequence.Items.Add(repeatedGroup);
            }

            repeatedFieldsComplexType.Particle = repeatedFieldsSequence;
            repeatedFields.SchemaType = repeatedFieldsComplexType;
            sequence.Items.Add(repeatedFields);
        }
    }
}
