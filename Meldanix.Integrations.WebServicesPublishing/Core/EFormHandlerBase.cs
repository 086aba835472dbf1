/*
 * Builds the XML Schema for the request and response of an e-form Create operation, and runs that
 * operation by reading the posted XML into form parameters and storing a new document. The
 * constructor loads the document type once from the operation's object id; schema building,
 * parsing and storage all read it. The schema builders walk the operation's op items and keep
 * those that match the document type's keyword record types or a field's parent section.
 * createEform reads the same element layout back by XPath, marks each matched op item as
 * available, validates required items and stores the document. The response carries the new
 * document's id.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Integrations.Exceptions;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.Keywords;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// Both schema entry points and ExecuteOperation support only the Create action and throw for
    /// any other action type.
    /// </summary>
    internal class EformHandlerBase : CategoryHandlerBase
    {
        #region Local members

        /// <summary>
        /// Name of the wrapper holding Keywords and Fields; the parsing XPaths in createEform spell
        /// it out literally, so the two must change together.
        /// </summary>
        private const string EformData = "EformData";
        /// <summary>
        /// Repeater group name compared case-insensitively in createEform; a group with this name
        /// is not itself marked as available.
        /// </summary>
        private const string Ungrouped = "_Ungrouped_";
        private const string NonKeyRepeatedPrefix = "OBNONKey__REPEATED__";
        /// <summary>
        /// Set in the constructor and may be null; GetRequestSchema and ExecuteOperation pass it to
        /// Guard first, and the keyword schema builders use ?. so a null type adds no keyword
        /// elements.
        /// </summary>
        private DocumentType _docType;

        #endregion Local members

        public EformHandlerBase(Session session, EISGatewayOperation operation, string projectNamespace)
            : base(session, operation, projectNamespace)
        {
            // Resolved from the operation's ObjectID, so the operation's object must be a document
            // type for the handler to work.
            _docType = DocumentType.FromID(_session, CurrentOperation.ObjectID);
        }

        public override XmlSchema GetRequestSchema()
        {
            // Checked before any schema work; the message names the operation so a wrongly
            // configured document type can be traced.
            Guard.VerifyArgumentNotNull(_docType, "DocumentType", "Invalid DocumentType assigned to the operation '" + CurrentOperation.Name + "'");

            EISActionType actionType = CurrentOperation.ActionType;

            XmlSchema schema = new XmlSchema();
            // Qualified element form puts every nested request element in the project namespace;
            // createEform relies on this by prefixing each XPath step with ns0.
            schema.TargetNamespace = ProjectNamespace;
            schema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement rootElement = new XmlSchemaElement();
            // The root takes the operation's canonical name, and createEform requires an element
            // of this exact name in the project namespace.
            rootElement.Name = CurrentOperation.CanonicalName;
            XmlSchemaComplexType rootElementComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence rootElementSequence = null;

            //depending on the operation, generate schema for that operation request
            if (actionType == EISActionType.Create)
            {
                // Only Create has a request layout; every other action type throws with the action
                // and the object type in the message.
                rootElementSequence = generateRequestSequenceForEformCreate();
            }
            else
            {
                throw new Exception(string.Format("Operation {0} not supported in {1} category.", actionType, CurrentOperation.ObjectType));
            }

            rootElementComplexType.Particle = rootElementSequence;
            rootElement.SchemaType = rootElementComplexType;
            schema.Items.Add(rootElement);
            return schema;
        }

        public override XmlSchema GetResponseSchema()
        {
            EISActionType actionType = CurrentOperation.ActionType;

            XmlSchema schema = new XmlSchema();
            schema.TargetNamespace = ProjectNamespace;
            schema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement rootElement = new XmlSchemaElement();
            // The suffix matches the element that createEform writes, so the response schema
            // describes the actual reply.
            rootElement.Name = CurrentOperation.CanonicalName + "Response";
            XmlSchemaComplexType rootElementComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence rootElementSequence = null;

            //depending on the operation, generate schema for that operation response
            if (actionType == EISActionType.Create)
            {
                // The response holds a single long value, which createEform fills with the id of
                // the stored document.
                rootElementSequence = generateResponseSequenceWithSimpleType(LongType);
            }
            else
            {
                throw new Exception(string.Format("Operation {0} not supported in {1} category.", actionType, CurrentOperation.ObjectType));
            }

            rootElementComplexType.Particle = rootElementSequence;
            rootElement.SchemaType = rootElementComplexType;
            schema.Items.Add(rootElement);
            return schema;
        }

        /// <summary>
        /// This function generates schema for create eform operation
        /// </summary>
        private XmlSchemaSequence generateRequestSequenceForEformCreate()
        {
            // Resulting layout: root > EformData > Keywords (multi-instance groups,
            // single-instance groups, StandAlone) and Fields (StandAlone, Repeated).
            XmlSchemaSequence rootSequence = new XmlSchemaSequence();

            XmlSchemaElement eformData = new XmlSchemaElement();
            eformData.Name = EformData;
            XmlSchemaComplexType eformDataComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence eformDataSequence = new XmlSchemaSequence();

            XmlSchemaElement keywords = new XmlSchemaElement();
            keywords.Name = Keywords;
            XmlSchemaComplexType keywordsComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence keywordsSequence = new XmlSchemaSequence();
            // As an XSD sequence, the three keyword containers must appear in this order in any
            // request validated against the schema; createEform finds each one by XPath and does
            // not depend on the order.
            addMIKG(keywordsSequence);
            addSIKG(keywordsSequence);
            addStandAlone(keywordsSequence);
            keywordsComplexType.Particle = keywordsSequence;
            keywords.SchemaType = keywordsComplexType;
            eformDataSequence.Items.Add(keywords);

            XmlSchemaElement fields = new XmlSchemaElement();
            fields.Name = Fields;
            XmlSchemaComplexType FieldsComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence FieldsSequence = new XmlSchemaSequence();
            // Top-level fields come before repeated sections, and both sequences allow zero
            // occurrences, so a form with no fields still yields a valid Fields element.
            addStandAloneFields(FieldsSequence);
            addRepeaterFields(FieldsSequence);
            FieldsComplexType.Particle = FieldsSequence;
            fields.SchemaType = FieldsComplexType;
            eformDataSequence.Items.Add(fields);

            eformDataComplexType.Particle = eformDataSequence;
            eformData.SchemaType = eformDataComplexType;
            rootSequence.Items.Add(eformData);
            return rootSequence;
        }

        /// <summary>
        /// Adds one array-of-string element for each top-level keyword op item that belongs to the
        /// document type's Value-stored keyword record type.
        /// </summary>
        private void addStandAlone(XmlSchemaSequence sequence)
        {
            XmlSchemaElement standAloneNode = new XmlSchemaElement();
            standAloneNode.Name = StandAlone;
            XmlSchemaComplexType standAloneNodeComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence standAloneNodeSequence = new XmlSchemaSequence();
            //Add StandAlone Multivalues kg fields

            EISGatewayOpItemList opitems = CurrentOperation.GetOpItems(_session);
            // include StandAlone Multi-value keywords
            KeywordRecordType standAloneRecordType = _docType?.KeywordRecordTypes.Find(krt => krt.Type == KeywordStorageType.Value);
            // Only keyword op items with ParentObjectID 0 are taken; this list comes from
            // GetOpItems(_session), while the other builders read the OpItems property.
            foreach (EISGatewayOpItem item in opitems.Filter(opitem => opitem.ObjectType == EISFieldType.Keyword && opitem.ParentObjectID == 0))
            {
                // If no Value-stored record type exists, or the document type is null, no element
                // is added and StandAlone is emitted empty.
                if (standAloneRecordType != null && standAloneRecordType.KeywordTypes.Find(item.ObjectID) != null)
                {
                    // we need to add element even if the eform is configured to display nothing.  the array is empty.
                    // it is up to the integrator not to display multi-value keywords based on its own knowledge.
                    XmlSchemaElement eformNode = new XmlSchemaElement();
                    // For example, a keyword op item named Amount becomes Amount followed by the
                    // Collection suffix; createEform strips exactly that suffix to find the op
                    // item again.
                    eformNode.Name = item.CanonicalName + Collection;
                    // The type lives in the array serialization namespace, not the XSD namespace
                    // used for plain string elements.
                    eformNode.SchemaTypeName = new XmlQualifiedName(ArrayOfString, ArraySerializationNamespace);
                    standAloneNodeSequence.Items.Add(eformNode);
                }
            }
            standAloneNodeComplexType.Particle = standAloneNodeSequence;
            standAloneNode.SchemaType = standAloneNodeComplexType;
            sequence.Items.Add(standAloneNode);
        }

        /// <summary>
        /// For each single-instance keyword group op item found among the document type's record
        /// types, adds an optional element named after the group. That element holds one string
        /// element per keyword op item that belongs to the group's record type. Group op items not
        /// found in the document type are skipped without error.
        /// </summary>
        private void addSIKG(XmlSchemaSequence sequence)
        {
            XmlSchemaElement sikgNode = new XmlSchemaElement();
            sikgNode.Name = Sikg;
            XmlSchemaComplexType sikgNodeComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence sikgNodeSequence = new XmlSchemaSequence();

            foreach (EISGatewayOpItem kg in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.SingleKeywordGroup))
            {
                KeywordRecordType krt = _docType?.KeywordRecordTypes.Find(kg.ObjectID);
                if (krt != null)
                {
                    XmlSchemaElement eformNode = new XmlSchemaElement();
                    eformNode.Name = kg.CanonicalName;

                    XmlSchemaComplexType eformNodeComplexType = new XmlSchemaComplexType();
                    XmlSchemaSequence eformNodeSequence = new XmlSchemaSequence();

                    // Every keyword op item is tested against this record type, so a keyword
                    // contained in several groups' record types appears under each of them.
                    foreach (EISGatewayOpItem eformItem in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.Keyword))
                    {
                        if (krt.KeywordTypes.Find(eformItem.ObjectID) != null)
                        {
                            XmlSchemaElement keywordNode = new XmlSchemaElement();
                            keywordNode.Name = eformItem.CanonicalName;
                            keywordNode.SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace);
                            eformNodeSequence.Items.Add(keywordNode);
                        }
                    }

                    eformNodeComplexType.Particle = eformNodeSequence;
                    eformNode.SchemaType = eformNodeComplexType;
                    // MinOccurs 0 lets a request omit the group entirely; createEform then adds no
                    // keywords for it.
                    eformNode.MinOccurs = 0;
                    sikgNodeSequence.Items.Add(eformNode);
                }
            }

            sikgNodeComplexType.Particle = sikgNodeSequence;
            sikgNode.SchemaType = sikgNodeComplexType;
            sequence.Items.Add(sikgNode);
        }

        /// <summary>
        /// Builds, for each multi-instance keyword group the document type knows, a three-level
        /// layout: the group name plus Collection (optional), then an instance element named after
        /// the group for each instance, then one string element per keyword of the group's record
        /// type.
        /// </summary>
        private void addMIKG(XmlSchemaSequence sequence)
        {
            XmlSchemaElement mikgNode = new XmlSchemaElement();
            mikgNode.Name = Mikg;
            XmlSchemaComplexType mikgNodeComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence mikgNodeSequence = new XmlSchemaSequence();

            foreach (EISGatewayOpItem kg in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.MultiInstanceKeywordGroup))
            {
                KeywordRecordType krt = _docType?.KeywordRecordTypes.Find(kg.ObjectID);
                if (krt != null)
                {
                    XmlSchemaElement eformNode = new XmlSchemaElement();
                    eformNode.Name = kg.CanonicalName + Collection;

                    XmlSchemaComplexType eformNodeComplexType = new XmlSchemaComplexType();
                    XmlSchemaSequence eformNodeSequence = new XmlSchemaSequence();
                    eformNodeComplexType.Particle = eformNodeSequence;
                    eformNode.SchemaType = eformNodeComplexType;
                    eformNode.MinOccurs = 0;

                    // The instance element comes from EISServiceUtil.CreateUnboundedNode;
                    // createEform numbers its occurrences 1, 2, 3… in document order.
                    XmlSchemaElement collectionNode = EISServiceUtil.CreateUnboundedNode(kg.CanonicalName);
                    XmlSchemaComplexType collectionNodeComplexType = new XmlSchemaComplexType();
                    XmlSchemaSequence collectionNodeSequence = new XmlSchemaSequence();

                    // The keyword elements go into the instance element, not the collection
                    // element, so each instance carries its own full set of keywords.
                    foreach (EISGatewayOpItem eformItem in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.Keyword))
                    {
                        if (krt.KeywordTypes.Find(eformItem.ObjectID) != null)
                        {
                            XmlSchemaElement eformItemNode = new XmlSchemaElement();
                            eformItemNode.Name = eformItem.CanonicalName;
                            eformItemNode.SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace);
                            collectionNodeSequence.Items.Add(eformItemNode);
                        }
                    }

                    collectionNodeComplexType.Particle = collectionNodeSequence;
                    collectionNode.SchemaType = collectionNodeComplexType;
                    eformNodeSequence.Items.Add(collectionNode);
                    mikgNodeSequence.Items.Add(eformNode);
                }
            }

            mikgNodeComplexType.Particle = mikgNodeSequence;
            mikgNode.SchemaType = mikgNodeComplexType;
            sequence.Items.Add(mikgNode);
        }

        /// <summary>
        /// Adds, for each stand-alone field op item with ParentObjectID 0, a wrapper named after
        /// the field plus Collection that contains repeated string elements named after the field.
        /// </summary>
        private void addStandAloneFields(XmlSchemaSequence sequence)
        {
            XmlSchemaElement standAloneNode = new XmlSchemaElement();
            standAloneNode.Name = StandAlone;
            XmlSchemaComplexType standAloneNodeComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence standAloneNodeSequence = new XmlSchemaSequence();
            // Zero occurrences are allowed, so a request may carry no top-level field values.
            standAloneNodeSequence.MinOccurs = 0;

            foreach (EISGatewayOpItem opitem in CurrentOperation.OpItems.Filter(opitem => (opitem.ObjectType == EISFieldType.StandAloneField) && (opitem.ParentObjectID == 0)))
            {
                XmlSchemaElement eformNode = new XmlSchemaElement();
                eformNode.Name = opitem.CanonicalName + Collection;

                XmlSchemaComplexType eformNodeComplexType = new XmlSchemaComplexType();
                XmlSchemaSequence eformNodeSequence = new XmlSchemaSequence();
                eformNodeComplexType.Particle = eformNodeSequence;
                eformNode.SchemaType = eformNodeComplexType;

                XmlSchemaElement arrayRootElement = EISServiceUtil.CreateUnboundedNode(opitem.CanonicalName);
                arrayRootElement.SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace);
                eformNodeSequence.Items.Add(arrayRootElement);
                standAloneNodeSequence.Items.Add(eformNode);
            }

            standAloneNodeComplexType.Particle = standAloneNodeSequence;
            standAloneNode.SchemaType = standAloneNodeComplexType;
            sequence.Items.Add(standAloneNode);
        }

        /// <summary>
        /// Adds one element per repeated section op item, named after the section, holding a
        /// Collection wrapper for each stand-alone field that belongs to that section.
        /// </summary>
        private void addRepeaterFields(XmlSchemaSequence sequence)
        {
            XmlSchemaElement repeaterNode = new XmlSchemaElement();
            repeaterNode.Name = Repeated;
            XmlSchemaComplexType repeaterNodeComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence repeaterNodeSequence = new XmlSchemaSequence();
            repeaterNodeSequence.MinOccurs = 0;

            foreach (EISGatewayOpItem group in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.RepeatedSection))
            {
                XmlSchemaElement eformNode = new XmlSchemaElement();
                eformNode.Name = group.CanonicalName;

                XmlSchemaComplexType eformNodeComplexType = new XmlSchemaComplexType();
                XmlSchemaSequence eformNodeSequence = new XmlSchemaSequence();
                eformNodeComplexType.Particle = eformNodeSequence;
                eformNode.SchemaType = eformNodeComplexType;


                // Fields are linked to a section when their ParentObjectID equals the section op
                // item's ID (not its ObjectID). A field whose ParentObjectID is 0 goes to
                // addStandAloneFields instead.
                foreach (EISGatewayOpItem opitem in CurrentOperation.OpItems.Filter(opitem => (opitem.ObjectType == EISFieldType.StandAloneField) && (opitem.ParentObjectID == group.ID)))
                {
                    XmlSchemaElement standAloneItem = new XmlSchemaElement();
                    standAloneItem.Name = opitem.CanonicalName + Collection;

                    XmlSchemaComplexType standAloneNodeComplexType = new XmlSchemaComplexType();
                    XmlSchemaSequence standAloneNodeSequence = new XmlSchemaSequence();
                    XmlSchemaElement arrayRootElement = EISServiceUtil.CreateUnboundedNode(opitem.CanonicalName);
                    arrayRootElement.SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace);
                    standAloneNodeSequence.Items.Add(arrayRootElement);

                    standAloneNodeComplexType.Particle = standAloneNodeSequence;
                    standAloneItem.SchemaType = standAloneNodeComplexType;
                    eformNodeSequence.Items.Add(standAloneItem);
                }

                repeaterNodeSequence.Items.Add(eformNode);
            }

            repeaterNodeComplexType.Particle = repeaterNodeSequence;
            repeaterNode.SchemaType = repeaterNodeComplexType;
            sequence.Items.Add(repeaterNode);
        }

        public override string ExecuteOperation(string inputMessage)
        {
            Guard.VerifyArgumentNotNull(_docType, "DocumentType", "Invalid DocumentType assigned to the operation '" + CurrentOperation.Name + "'");

            // Stays empty only when CurrentOperation is null; for Create it becomes the response
            // XML that createEform returns.
            string result = string.Empty;

            if (CurrentOperation != null)
            {
                EISActionType actionType = CurrentOperation.ActionType;
                if (actionType == EISActionType.Create)
                {
                    result = createEform(inputMessage);
                }
                else
                {
                    throw new Exception(string.Format("Operation {0} not supported in {1} category.", actionType, CurrentOperation.ObjectType));
                }
            }

            return result;
        }

        /// <summary>
        /// Parses the request, turns each recognised value into a named PostData parameter,
        /// validates required op items, stores a new document built from the page data and returns
        /// a response element holding the new document id. Keyword parameters are named
        /// OBKey__{ObjectID}_{index}, top-level fields by the op item's ObjectName, and repeater
        /// fields by ObjectName_{index}.
        /// </summary>
        private string createEform(string inputXml)
        {
            // get the indexes
            KeywordRecordList keywordRecordList = new KeywordRecordList();

            PostData parameters = new PostData();



            // The whole request is loaded into an XmlDocument, so malformed XML fails here before
            // any parameter is collected.
            using (XmlReader reader = XmlReader.Create(new StringReader(inputXml)))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);

                XmlNamespaceManager nsmgr = new XmlNamespaceManager(xmlDoc.NameTable);
                // The ns0 prefix is only a local alias; matching depends on the namespace URI, so
                // a request may use any prefix bound to ProjectNamespace.
                nsmgr.AddNamespace("ns0", ProjectNamespace);

                // The root must be in the project namespace with the operation's canonical name,
                // otherwise the request is rejected before any parsing.
                if (xmlDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName, nsmgr) == null)
                {
                    throw new MissingRequiredValueException("Invalid root node.");
                }

                KeywordList dataKeyList = new KeywordList();

                //Add StandAlone
                XmlNode standAloneRoot = xmlDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:EformData/ns0:Keywords/ns0:StandAlone", nsmgr);
                // Each container is optional: a missing StandAlone, group or field node is skipped
                // and only validateParameters decides whether its values were required.
                if (standAloneRoot != null)
                {
                    XmlNodeList childNodes = standAloneRoot.ChildNodes;
                    if (childNodes.Count > 0)
                    {
                        foreach (XmlNode multiKeysNode in childNodes)
                        {
                            // The index restarts at 1 for each keyword collection and advances for
                            // every child, even empty ones. Values "A", "", "C" for keyword 7 give
                            // OBKey__7_1=A and OBKey__7_3=C.
                            int index = 1;
                            foreach (XmlNode eformKeywordNode in multiKeysNode.ChildNodes)
                            {
                                // The collection name must end with the Collection suffix; a name
                                // shorter than the suffix makes Substring throw.
                                string canonicalName = multiKeysNode.LocalName.Substring(0, multiKeysNode.LocalName.Length - Collection.Length);
                                EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName);
                                if (opItem != null && !String.IsNullOrEmpty(eformKeywordNode.InnerText))
                                {
                                    // mark the item as used so we don't give validation errors
                                    markOpItemAsAvailable(canonicalName, EISFieldType.Keyword);

                                    // The keyword is addressed by the op item's ObjectID, not its
                                    // canonical name.
                                    string keywordName = string.Format("OBKey__{0}_{1}", opItem.ObjectID, index);
                                    parameters.Add(keywordName, eformKeywordNode.InnerText);
                                }

                                index++;
                            }
                        }
                    }
                }

                //Add multikeys
                XmlNode MIKGroot = xmlDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:EformData/ns0:Keywords/ns0:Multi_Instance_Keyword_Group", nsmgr);
                if (MIKGroot != null)
                {
                    foreach (XmlNode childNode in MIKGroot.ChildNodes)
                    {
                        // The instance counter restarts for each collection element and advances
                        // only for instances that have children. Two filled instances of a group
                        // give keyword suffixes _1 and _2.
                        int mgroupIndex = 1;
                        foreach (XmlNode mikgNode in childNode.ChildNodes)
                        {
                            // An instance element counts only if its name matches a multi-instance
                            // group op item; any other element is ignored.
                            EISGatewayOpItem mikg = CurrentOperation.OpItems.Find(it => it.CanonicalName == mikgNode.LocalName && it.ObjectType == EISFieldType.MultiInstanceKeywordGroup);
                            if (mikg != null)
                            {
                                if (mikgNode.ChildNodes.Count > 0)
                                {
                                    foreach (XmlNode multiKeysNode in mikgNode.ChildNodes)
                                    {
                                        string canonicalName = multiKeysNode.LocalName;
                                        // Whitespace-only values are treated as empty, while the
                                        // BlankDateFormat comparison uses the untrimmed text.
                                        // Either case marks the keyword as missing in the repeater
                                        // sense and adds no parameter.
                                        if (!string.IsNullOrEmpty(multiKeysNode.InnerText.Trim()) && multiKeysNode.InnerText != BlankDateFormat)
                                        {
                                            EISGatewayOpItem keywordItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName);
                                            if (keywordItem != null)
                                            {
                                                // mark the keyword as used so we don't give a validation error
                                                markOpItemAsAvailable(keywordItem.CanonicalName, EISFieldType.Keyword);
                                                // All keywords of one instance share mgroupIndex,
                                                // which keeps the values of one instance together
                                                // under the same numeric suffix.
                                                string keywordName = string.Format("OBKey__{0}_{1}", keywordItem.ObjectID, mgroupIndex);
                                                parameters.Add(keywordName, multiKeysNode.InnerText);
                                            }

                                        }
                                        else
                                        {
                                            // mark keyword indexes that are missing as used so we don't validation errors with the MIKG

                                            markRepeaterItemAsMissing(canonicalName, EISFieldType.Keyword);
                                        }
                                    }
                                    // Incremented after all keywords of the instance, so the next
                                    // instance gets the next suffix.
                                    mgroupIndex++;
                                }

                                // mark the group as used so we don't give a validation error
                                markOpItemAsAvailable(mikg.CanonicalName, EISFieldType.MultiInstanceKeywordGroup);
                            }

                        }
                    }
                }


                //Add single keys
                XmlNode SIKGroot = xmlDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:EformData/ns0:Keywords/ns0:Single_Instance_Keyword_Group", nsmgr);
                if (SIKGroot != null)
                {
                    foreach (XmlNode sikgNode in SIKGroot.ChildNodes)
                    {
                        // Because the counter restarts for each group element and advances only
                        // after its keywords are read, single-instance keywords always receive
                        // suffix _1.
                        int singleIndex = 1;
                        if (CurrentOperation.OpItems.Find(it => it.CanonicalName == sikgNode.LocalName && it.ObjectType == EISFieldType.SingleKeywordGroup) != null)
                        {
                            // The group is marked available as soon as its name matches, before
                            // its keywords are checked.
                            markOpItemAsAvailable(sikgNode.LocalName, EISFieldType.SingleKeywordGroup);
                            if (sikgNode.ChildNodes.Count > 0)
                            {
                                foreach (XmlNode sikgKeys in sikgNode.ChildNodes)
                                {
                                    // Same emptiness rule as for multi-instance keywords, but a
                                    // blank value here is simply skipped without being marked
                                    // missing.
                                    if (!string.IsNullOrEmpty(sikgKeys.InnerText.Trim()) && sikgKeys.InnerText != BlankDateFormat)
                                    {
                                        string canonicalName = sikgKeys.LocalName;
                                        EISGatewayOpItem keywordItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName);
                                        if (keywordItem != null)
                                        {
                                            markOpItemAsAvailable(keywordItem.CanonicalName, EISFieldType.Keyword);
                                            string keywordName = string.Format("OBKey__{0}_{1}", keywordItem.ObjectID, singleIndex);
                                            parameters.Add(keywordName, sikgKeys.InnerText);
                                        }
                                    }
                                }
                                singleIndex++;
                            }
                        }
                    }
                }

                //Stand alone fields
                XmlNode standAloneRootNode = xmlDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:EformData/ns0:Fields/ns0:StandAlone", nsmgr);
                if (standAloneRootNode != null)
                {
                    XmlNodeList childNodes = standAloneRootNode.ChildNodes;
                    if (childNodes.Count > 0)
                    {
                        foreach (XmlNode standAloneChildNode in childNodes)
                        {
                            foreach (XmlNode opItemNode in standAloneChildNode.ChildNodes)
                            {
                                // As with stand-alone keywords, the suffix is stripped to recover
                                // the field's canonical name, and the lookup is restricted to
                                // stand-alone field op items.
                                string canonicalName = standAloneChildNode.LocalName.Substring(0, standAloneChildNode.LocalName.Length - Collection.Length);
                                EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName && it.ObjectType == EISFieldType.StandAloneField);
                                if (opItem != null)
                                {
                                    markOpItemAsAvailable(canonicalName, EISFieldType.StandAloneField);
                                    // The parameter is keyed by the field's ObjectName with no
                                    // index, so each value node under the wrapper adds another
                                    // entry with the same key.
                                    parameters.Add(opItem.ObjectName, opItemNode.InnerText);
                                }
                            }
                        }
                    }
                }

                //Repeater fields
                XmlNode repeaterRootNode = xmlDoc.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName + "/ns0:EformData/ns0:Fields/ns0:Repeated", nsmgr);
                if (repeaterRootNode != null)
                {
                    // Each child is a repeated section (or the Ungrouped pseudo-group), whose
                    // children are field collection wrappers.
                    foreach (XmlNode repeaterGroups in repeaterRootNode.ChildNodes)
                    {
                        string repeaterGroupName = repeaterGroups.LocalName;

                        foreach (XmlNode opGroupIndex in repeaterGroups.ChildNodes)
                        {
                            string opItemCanonicalName = opGroupIndex.LocalName;
                            // The index restarts for each field collection and advances only when
                            // the field is recognised. Rows "x", "y" of field Qty give Qty_1=x and
                            // Qty_2=y.
                            int index = 1;
                            foreach (XmlNode opItemNode in opGroupIndex.ChildNodes)
                            {
                                string canonicalName = opItemCanonicalName.Substring(0, opItemCanonicalName.Length - Collection.Length);
                                EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == canonicalName && it.ObjectType == EISFieldType.StandAloneField);
                                if (opItem != null)
                                {
                                    markOpItemAsAvailable(canonicalName, EISFieldType.StandAloneField);
                                    // The field's ObjectName is combined with the row index; the
                                    // keyword OBKey__ prefix is not used for fields.
                                    string indexedOpItemName = string.Format("{0}_{1}", opItem.ObjectName, index);
                                    if (String.Equals(repeaterGroupName, Ungrouped, StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        indexedOpItemName = string.Format("{0}_{1}", opItem.ObjectName, index);

                                    }
                                    else
                                    {
                                        // A real section name is also marked available, so a
                                        // required repeated section is satisfied by any recognised
                                        // row in it.
                                        markOpItemAsAvailable(repeaterGroupName, EISFieldType.StandAloneField);
                                    }
                                    parameters.Add(indexedOpItemName, opItemNode.InnerText);
                                    index++;
                                }
                            }
                        }
                    }
                }
            }

            //all verification is done, verify required values
            validateParameters();

            // Storage starts only after validateParameters returns, so a request with missing
            // required items stores nothing.
            StorageProvider sp = new StorageProvider(_session);

            // The fixed id 24 is the default file type; the document type's own file type replaces
            // it only when its display type is Electronic2 or Flag.
            long fileTypeId = 24;
            if (_docType.FileType.DisplayType == DisplayType.Electronic2 || _docType.FileType.DisplayType == DisplayType.Flag)
            {
                fileTypeId = _docType.FileTypeID;
            }

            DocumentStorageProperties docStorageProperties = new DocumentStorageProperties();
            docStorageProperties.DocumentProperties.DocumentType = _docType;
            // The file type is chosen from the list for the session's data source by the id
            // selected above.
            docStorageProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(fileTypeId);


            Document emptyDocument = null;
            // PostData turns the collected name/value pairs into page data for the session's data
            // source; both page objects are disposed once the document is stored.
            using (PageData pageData = parameters.CreatePageData(_session.DataSourceName))
            {
                using (PageDataList pList = new PageDataList(pageData))
                    emptyDocument = sp.StoreNewDocument(pList, docStorageProperties);
            }

            //append element name with 'Response'
            string outputXml;

            StringBuilder outputStringBuilder = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            // No XML declaration is written, so the result can be embedded directly as the
            // response body.
            settings.OmitXmlDeclaration = true;
            // The writer must be disposed before the builder is read; disposing flushes the
            // closing tags into the StringBuilder.
            using (XmlWriter writer = XmlWriter.Create(outputStringBuilder, settings))
            {
                writer.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                writer.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                // The stored document's id is the only payload, matching the long value in
                // GetResponseSchema.
                writer.WriteValue(emptyDocument.ID);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }

            outputXml = outputStringBuilder.ToString();

            return outputXml;
        }

        /// <summary>
        /// Checks that every required op item was seen while parsing, then hands the collected
        /// messages to CheckForErrors.
        /// </summary>
        private void validateParameters()
        {
            // The dictionary is refreshed first so that values marked available during createEform
            // are reflected before any missing items are read.
            updateRequiredItemDictionary();

            List<string> errorMessages = new List<string>();

            // first do Keywords
            AppendValidationErrorMessages(_requiredItemsDictionary.Where(kvp => (kvp.Key.ObjectType == EISFieldType.Keyword) && !kvp.Value).Select(kv => kv.Key), Keyword, errorMessages);
            // next do Single-Instance Keyword Groups
            AppendValidationErrorMessages(GetMissingItems(EISFieldType.SingleKeywordGroup), Sikg, errorMessages);
            // next do Multi-Instance Keyword Groups
            AppendValidationErrorMessages(GetMissingItems(EISFieldType.MultiInstanceKeywordGroup), Mikg, errorMessages);
            // next do Standalone Fields and Repeater Fields
            AppendValidationErrorMessages(_requiredItemsDictionary.Where(kvp => (kvp.Key.ObjectType == EISFieldType.StandAloneField) && !kvp.Value).Select(kv => kv.Key), "EformField", errorMessages);

            // Messages are ordered keywords, single-instance groups, multi-instance groups, then
            // fields, and all are passed together in one call.
            CheckForErrors(errorMessages);
        }
    }
}
