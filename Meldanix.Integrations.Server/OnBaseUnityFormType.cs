/*
 * Builds the XML schema sequence describing a Unity Form response from the operation items held by
 * the OnBaseType base. generateXmlSchemaSequence appends a properties block, top-level fields,
 * repeaters, nested tables and related document attachments, in that order. Each section filters
 * _operationItems by field type and parent ID: items with parent ID 0 are top-level, and a child
 * points at its container through the container's op item ID. Every leaf element is typed with
 * STRING_TYPE in XML_NAMESPACE. Each repeatable container becomes a wrapper, named with
 * COLLECTION_IDENTIFIER appended, that holds one unbounded entry element.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    public class OnBaseUnityFormType
        : OnBaseType
    {
        private const string STR_UNITYFORMID = "unityFormId";
        private const string UNITYFORM_PROPERTIES = "UnityFormProperties";

        /// <summary>
        /// Fixed property names written first, in this order, inside UnityFormProperties; the list
        /// is static, so every instance shares it.
        /// </summary>
        private static List<string> _unityformProperties = new List<string>(
            new string[] { STR_UNITYFORMID, "documentHandle", "docName", "docTypeName", "docTypeNumber", 
                           "docDate", "dateStored", "mimeType" });

        /// <summary>
        /// Names of the wrapper elements that hold all repeaters and all nested tables.
        /// </summary>
        private const string STR_REPEATERS = "Repeaters";
        private const string STR_NESTEDTABLES = "NestedTables";

        public OnBaseUnityFormType(Session session, IMessageGeneratorType messagingType)
            : base(session, messagingType)
        {
        }

        /// <summary>
        /// Generates the XmlSchemaSequence for the Unity Form web service response.
        /// </summary>
        /// <returns>XmlSchemaSequence</returns>
        protected override XmlSchemaSequence generateXmlSchemaSequence()
        {
            XmlSchemaSequence sequence = new XmlSchemaSequence();

            // Call order fixes element order: an XSD sequence requires children in the order
            // added, so a response must emit properties, fields, repeaters, nested tables, then
            // attachments.
            addUnityFormProperties(sequence);

            addFields(sequence);

            addRepeaters(sequence);

            addNestedTables(sequence);

            addRelatedDocumentAttachments(sequence);

            return sequence;
        }

        private void addUnityFormProperties(XmlSchemaSequence sequence)
        {
            // UnityFormProperties gets an anonymous complex type whose inner sequence holds the
            // fixed names, then the optional document properties, then the workflow properties.
            XmlSchemaElement ufProperties = new XmlSchemaElement();
            ufProperties.Name = UNITYFORM_PROPERTIES;
            XmlSchemaComplexType ufPropertiesType = new XmlSchemaComplexType();
            XmlSchemaSequence sequenceUFProperties = new XmlSchemaSequence();

            foreach (string ufProperty in _unityformProperties)
            {
                XmlSchemaElement prop = new XmlSchemaElement();
                prop.Name = ufProperty;
                // With no MinOccurs setting, these fixed properties keep the XSD default of one,
                // so each is required.
                prop.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                sequenceUFProperties.Items.Add(prop);
            }

            foreach (string docProperty in DocumentUtility.OptionalDocumentProperties)
            {
                XmlSchemaElement prop = new XmlSchemaElement();
                prop.Name = docProperty;
                prop.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                // Document properties get minOccurs 0, so a response may omit any of them.
                prop.MinOccursString = "0";
                sequenceUFProperties.Items.Add(prop);
            }

            // Workflow properties go into the inner sequence, so they appear inside
            // UnityFormProperties after the document properties rather than beside it.
            addWorkflowProperties(sequenceUFProperties);

            ufPropertiesType.Particle = sequenceUFProperties;
            ufProperties.SchemaType = ufPropertiesType;
            sequence.Items.Add(ufProperties);
        }

        private void addFields(XmlSchemaSequence sequence)
        {
            XmlSchemaElement fields = new XmlSchemaElement();
            fields.Name = "Fields";
            XmlSchemaComplexType fieldsType = new XmlSchemaComplexType();
            XmlSchemaSequence sequenceField = new XmlSchemaSequence();

            // Only fields with parent ID 0 land here; fields with a nonzero parent are left to the
            // repeater and nested table sections, which match them by parent.
            foreach (EISGatewayOpItem fldOpitem in
                     EISServiceUtil.Filter(_operationItems,
                     opitem => opitem.ObjectType == EISFieldType.UnityFormField && opitem.ParentObjectID == 0))
            {
                XmlSchemaElement elementField = new XmlSchemaElement();
                // The canonical name is used unchanged as the XML element name.
                elementField.Name = fldOpitem.CanonicalName;
                elementField.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                sequenceField.Items.Add(elementField);
            }

            fieldsType.Particle = sequenceField;
            fields.SchemaType = fieldsType;
            sequence.Items.Add(fields);
        }

        private void addRepeaters(XmlSchemaSequence sequence)
        {
            XmlSchemaElement repeaters = new XmlSchemaElement();
            repeaters.Name = STR_REPEATERS;
            XmlSchemaComplexType repeatersType = new XmlSchemaComplexType();
            XmlSchemaSequence sequenceRepeaters = new XmlSchemaSequence();

            // Each repeater is included whatever its own parent ID. It becomes a wrapper element
            // holding one unbounded entry element that carries the repeater's own name.
            foreach (
                EISGatewayOpItem rptr in
                    EISServiceUtil.Filter(
                        _operationItems, opitem => opitem.ObjectType == EISFieldType.UnityFormRepeater
                        )
                )
            {
                XmlSchemaElement groupRepeater = new XmlSchemaElement();
                groupRepeater.Name = rptr.CanonicalName + COLLECTION_IDENTIFIER;
                XmlSchemaComplexType groupRepeaterType = new XmlSchemaComplexType();
                XmlSchemaSequence sequenceGroupRepeater = new XmlSchemaSequence();
                groupRepeaterType.Particle = sequenceGroupRepeater;
                groupRepeater.SchemaType = groupRepeaterType;

                // CreateUnboundedNode gives the repeated entry element; its type is attached below
                // once the child fields are gathered.
                XmlSchemaElement repeaterElement = EISServiceUtil.CreateUnboundedNode(rptr.CanonicalName);
                XmlSchemaComplexType entryType = new XmlSchemaComplexType();
                XmlSchemaSequence sequenceEntry = new XmlSchemaSequence();
                // Child fields match on ParentObjectID equal to the repeater's op item ID, not its
                // ObjectID.
                foreach (EISGatewayOpItem fldTableOpitem in
                         EISServiceUtil.Filter(_operationItems,
                         opitem => opitem.ObjectType == EISFieldType.UnityFormField && opitem.ParentObjectID == rptr.ID))
                {
                    XmlSchemaElement elementField = new XmlSchemaElement();
                    elementField.Name = fldTableOpitem.CanonicalName;
                    elementField.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                    sequenceEntry.Items.Add(elementField);
                }
                entryType.Particle = sequenceEntry;
                repeaterElement.SchemaType = entryType;
                sequenceGroupRepeater.Items.Add(repeaterElement);
                // A repeater without fields still yields a wrapper whose entry has an empty
                // sequence.
                sequenceRepeaters.Items.Add(groupRepeater);
            }
                    
            // With no repeaters, an empty Repeaters element is still added, so the section is
            // always present.
            repeatersType.Particle = sequenceRepeaters;
            repeaters.SchemaType = repeatersType;
            sequence.Items.Add(repeaters);
        }

        private void addNestedTables(XmlSchemaSequence sequence)
        {
            XmlSchemaElement nestedtables = new XmlSchemaElement();
            nestedtables.Name = STR_NESTEDTABLES;
            XmlSchemaComplexType nestedtablesType = new XmlSchemaComplexType();
            XmlSchemaSequence sequenceNestedTables = new XmlSchemaSequence();

            // Nested tables go one level deeper than repeaters: each table entry holds its own
            // fields, followed by at most one sub-table collection.
            foreach (
                EISGatewayOpItem mainNestedtable in
                    EISServiceUtil.Filter(
                        _operationItems, opitem => opitem.ObjectType == EISFieldType.UnityNestedTable
                        )
                )
            {
                // For example, take table Orders with ID 10, field Customer with parent 10, sub
                // table Items with ID 11 and parent 10, and field Sku with parent 11. These give
                // an Orders wrapper whose Orders entries hold Customer and an Items wrapper, and
                // whose Items entries hold Sku.
                XmlSchemaElement groupNestedTable = new XmlSchemaElement();
                groupNestedTable.Name = mainNestedtable.CanonicalName + COLLECTION_IDENTIFIER;
                XmlSchemaComplexType groupNestedTableType = new XmlSchemaComplexType();
                XmlSchemaSequence sequenceGroupNestedTable = new XmlSchemaSequence();
                groupNestedTableType.Particle = sequenceGroupNestedTable;
                groupNestedTable.SchemaType = groupNestedTableType;

                XmlSchemaElement nestedtableElement = EISServiceUtil.CreateUnboundedNode(mainNestedtable.CanonicalName);
                XmlSchemaComplexType entryType = new XmlSchemaComplexType();
                XmlSchemaSequence sequenceEntry = new XmlSchemaSequence();
                foreach (EISGatewayOpItem fldTableOpitem in
                         EISServiceUtil.Filter(_operationItems,
                         opitem => opitem.ObjectType == EISFieldType.UnityFormField && opitem.ParentObjectID == mainNestedtable.ID))
                {
                    XmlSchemaElement elementField = new XmlSchemaElement();
                    elementField.Name = fldTableOpitem.CanonicalName;
                    elementField.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                    sequenceEntry.Items.Add(elementField);
                }

                // The child nested sub table => unity form field rows.
                EISGatewayOpItem nestedSubtable =
                    _operationItems.Find(opitem => opitem.ObjectType == EISFieldType.UnityNestedSubTable
                                                   && opitem.ParentObjectID == mainNestedtable.ID);
                // List.Find returns the first matching sub table or null, so only one sub table
                // per nested table is described, and null leaves a table with direct fields only.
                if (nestedSubtable != null)
                {
                    XmlSchemaElement groupNestedSubTable = new XmlSchemaElement();
                    groupNestedSubTable.Name = nestedSubtable.CanonicalName + COLLECTION_IDENTIFIER;
                    XmlSchemaComplexType groupNestedSubTableType = new XmlSchemaComplexType();
                    XmlSchemaSequence sequenceGroupNestedSubTable = new XmlSchemaSequence();
                    groupNestedSubTableType.Particle = sequenceGroupNestedSubTable;
                    groupNestedSubTable.SchemaType = groupNestedSubTableType;

                    XmlSchemaElement nestedSubTableElement = EISServiceUtil.CreateUnboundedNode(nestedSubtable.CanonicalName);
                    XmlSchemaComplexType nestedSubTableEntryType = new XmlSchemaComplexType();
                    XmlSchemaSequence sequenceNestedSubTableEntry = new XmlSchemaSequence();
                    // Sub table fields match on the sub table's op item ID, just as table fields
                    // match on the table's.
                    foreach (EISGatewayOpItem fldTableOpitem in
                             EISServiceUtil.Filter(_operationItems,
                             opitem => opitem.ObjectType == EISFieldType.UnityFormField && opitem.ParentObjectID == nestedSubtable.ID))
                    {
                        XmlSchemaElement elementField = new XmlSchemaElement();
                        elementField.Name = fldTableOpitem.CanonicalName;
                        elementField.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                        sequenceNestedSubTableEntry.Items.Add(elementField);
                    }
    
                    nestedSubTableEntryType.Particle = sequenceNestedSubTableEntry;
                    nestedSubTableElement.SchemaType = nestedSubTableEntryType;

                    sequenceGroupNestedSubTable.Items.Add(nestedSubTableElement);
                    // The sub table wrapper is appended after the table's direct fields, so within
                    // an entry those fields come first.
                    sequenceEntry.Items.Add(groupNestedSubTable);
                }
    
                entryType.Particle = sequenceEntry;
                nestedtableElement.SchemaType = entryType;
                sequenceGroupNestedTable.Items.Add(nestedtableElement);
                sequenceNestedTables.Items.Add(groupNestedTable);
            }
                    
            // As with repeaters, NestedTables is added even when no nested table items exist.
            nestedtablesType.Particle = sequenceNestedTables;
            nestedtables.SchemaType = nestedtablesType;
            sequence.Items.Add(nestedtables);
        }
    }
}
