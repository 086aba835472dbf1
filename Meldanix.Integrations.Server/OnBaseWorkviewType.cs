/*
 * Builds the XML schema sequence for a WorkView response from the base class's operation items.
 * The sequence holds workflow properties, then one element for the class named by the operation,
 * then related document attachments. Below that class, addChildElements turns attributes into
 * STRING_TYPE elements and related classes into collection wrappers. It recurses through each
 * related class, so the schema follows the configured tree of parent IDs.
 */
using System;
using System.Xml.Schema;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.WorkView.Providers;
using WVAttribute = Meldanix.WorkView.IAttribute;

namespace Meldanix.Integrations.Server
{
    public class OnBaseWorkviewType
        : OnBaseType
    {
        private long _classID;

        public OnBaseWorkviewType(Session session, IMessageGeneratorType messagingType)
            : base(session, messagingType)
        {
            // The operation's object ID is a class ID, matched against op items' ObjectID rather
            // than their op item ID.
            _classID = messagingType.Operation.ObjectID;
        }

        /// <summary>
        /// Generates the XmlSchemaSequence for the WorkView web service response.
        /// </summary>
        /// <returns>XmlSchemaSequence</returns>
        protected override XmlSchemaSequence generateXmlSchemaSequence()
        {
            XmlSchemaSequence sequence = new XmlSchemaSequence();

            // Workflow properties sit directly in the outer sequence here, before the class
            // element, unlike the Unity Form schema.
            addWorkflowProperties(sequence);

            XmlSchemaElement wvClass = new XmlSchemaElement();
            // Requires a WVClass item whose ObjectID equals the class ID; the first such item
            // supplies the root element's name.
            wvClass.Name = getRootClassCanonicalName();
            XmlSchemaComplexType element = new XmlSchemaComplexType();
            XmlSchemaSequence childSequence = new XmlSchemaSequence();
            // The root node is found by ObjectID and parent ID 0 regardless of field type; its op
            // item ID then seeds the child walk.
            EISGatewayOpItem wvNode = _operationItems.Find(opitem =>
                opitem.ObjectID == _classID && opitem.ParentObjectID == 0);
            addChildElements(childSequence, wvNode.ID);
            
            element.Particle = childSequence;
            wvClass.SchemaType = element;
            sequence.Items.Add(wvClass);

            addRelatedDocumentAttachments(sequence);

            return sequence;
        }

        private void addChildElements(XmlSchemaSequence sequence, long parentID)
        {
            //Get all the child fields(Attribute) that belong to this WorkView class table.
            foreach (EISGatewayOpItem fldOpitem in
                EISServiceUtil.Filter(_operationItems,
                    opitem =>
                    opitem.ObjectType == EISFieldType.WorkViewAttribute && opitem.ParentObjectID == parentID))
            {
                //Load the attribute to get info for the node.
                WVAttribute wvAttribute =
                    ServiceProvider.GetRequiredService<IAttributeProvider>().FromID(
                        _session.DataSourceName, fldOpitem.ObjectID);

                XmlSchemaElement elementField = new XmlSchemaElement();
                // Each attribute under parentID becomes an element named by its canonical name,
                // placed before any related-class wrappers.
                elementField.Name = fldOpitem.CanonicalName;
                elementField.SchemaTypeName = new System.Xml.XmlQualifiedName(STRING_TYPE, XML_NAMESPACE);
                sequence.Items.Add(elementField);
            }

            //Get associated class(s) if there are any.
            foreach (
                EISGatewayOpItem catOpitem in
                    EISServiceUtil.Filter(_operationItems,
                        opitem =>
                        opitem.ObjectType == EISFieldType.WVRelatedClass && opitem.ParentObjectID == parentID)
            )
            {
                // Each related class under parentID becomes a wrapper with COLLECTION_IDENTIFIER
                // appended, holding an unbounded entry named after that class.
                XmlSchemaElement elementGroup = new XmlSchemaElement();
                elementGroup.Name = catOpitem.CanonicalName + COLLECTION_IDENTIFIER;
                XmlSchemaComplexType element = new XmlSchemaComplexType();
                XmlSchemaSequence childSequence = new XmlSchemaSequence();
                element.Particle = childSequence;
                elementGroup.SchemaType = element;

                // For example, take root op item 1 with attribute Name (parent 1), and related
                // class Contact with ID 2 and parent 1 whose attribute Phone has parent 2. The
                // root then holds Name followed by a Contact wrapper of Contact entries that hold
                // Phone.
                XmlSchemaElement sequenceElement = EISServiceUtil.CreateUnboundedNode(catOpitem.CanonicalName);
                XmlSchemaComplexType childElement = new XmlSchemaComplexType();
                XmlSchemaSequence childElmtListSeq = new XmlSchemaSequence();
                childElement.Particle = childElmtListSeq;
                addChildElements(childElmtListSeq, catOpitem.ID);   //This will continue on each node based on the user's config so there could be like hundreds.
                sequenceElement.SchemaType = childElement;
                childSequence.Items.Add(sequenceElement);
                sequence.Items.Add(elementGroup);
            }
        }

        private string getRootClassCanonicalName()
        {
            return _operationItems.Find(opitem => opitem.ObjectType == EISFieldType.WVClass &&
                                     opitem.ObjectID == _classID).CanonicalName;
        }
    }
}
