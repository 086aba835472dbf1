/*
 * Serves the Unity Form operations of a published web service. For each operation it builds the
 * XSD for the request and response messages, and it carries out Create, Read, Update and Delete
 * requests against form documents. Both the schema builders and the request parsers start from the
 * operation's op items, ordered case-insensitively by canonical name, and match them to the form
 * template that the constructor loads into _unityForm. Create and Update read the Fields,
 * Repeaters and NestedTables sections into dictionaries and mark the op items they find as
 * available. They then run validateParameters and pass the collected data to
 * WSPUnityFormsUtility.StoreUnityForm. Read writes document properties and stored values back in
 * the same element layout that generateResponseSequenceForRead describes. Delete needs only a
 * document handle.
 */
using Meldanix.Common.Core.Integrations.Exceptions;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core;
using Meldanix.Core.Forms;
using Meldanix.Core.Forms.UnityAPI;
using Meldanix.Integrations.Server;
using Meldanix.WorkView;
using Meldanix.Workflow.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;
using DateTimeFormat = Meldanix.Common.DateTimeFormat;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    /// <summary>
    /// UnityFormHandlerBase handles incoming Unity Form Policy operation requests, and
    /// generates the request and response schemas for each operation.
    /// </summary>
    class UnityFormHandlerBase : CategoryHandlerBase
    {
        #region constants

        /// <summary>
        /// Key element name for create a UnityForm instance.
        /// </summary>
        public const string UnityFormData = "UnityFormData";

        /// <summary>
        /// Key element name for deleting a UnityForm instance.
        /// </summary>
        public const string UnityFormDeleteData = "UnityFormDeleteData";

        /// <summary>
        /// Key element name for updating a UnityForm instance.
        /// </summary>
        public const string UnityFormUpdateData = "UnityFormUpdateData";
        
        /// <summary>
        /// Key element name for reading a UnityForm instance data.
        /// </summary>
        public const string UnityFormReadData = "UnityFormReadData";
        /// <summary>
        /// Suffix added to a repeater, nested table or subtable canonical name to name its wrapper
        /// element, for example "Lines" becomes "Lines_Collection". createNestedTableLookup and
        /// createRepeaterFieldList strip the literal text "_Collection" rather than this constant,
        /// so changing the value here would also need those two places changed.
        /// </summary>
        internal const string Collection = "_Collection";

        /// <summary>
        /// The section names Fields, Repeaters and NestedTables appear in the request schemas, in
        /// the XPath queries of createUnityForm and updateUnityForm, and as literal strings in
        /// writeunityformFields. All of these must keep the same text.
        /// </summary>
        private const string Fields = "Fields";
        private const string Repeaters = "Repeaters";
        private const string NestedTables = "NestedTables";
        /// <summary>
        /// First child of UnityFormProperties in the Read response. It carries the operation's
        /// ObjectID, which readUnityForm has already matched to the template ID of the document's
        /// form instance.
        /// </summary>
        private const string UnityFormId = "unityformId";
        /// <summary>
        /// Wrapper element for the seven document properties in the Read response.
        /// generateResponseSequenceForRead and createReadUnityformResponse both use it, in the same
        /// position.
        /// </summary>
        internal const string UnityFormProperties = "UnityFormProperties";
        #endregion

        #region members

        /// <summary>
        /// Form template whose ID is CurrentOperation.ObjectID. It is loaded once per handler and
        /// shared by every schema builder and by the create and update parsers. readUnityForm loads
        /// its own copy of the template at the revision of the stored instance instead.
        /// </summary>
        private Meldanix.Common.Forms.UnityForm _unityForm;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor for UnityFormHandlerBase.
        /// </summary>
        /// <param name="session">WorkView Session.</param>
        /// <param name="operation">EISGatewayOpeation.</param>
        /// <param name="projectNamespace">project namespace.</param>
        public UnityFormHandlerBase(Session session, EISGatewayOperation operation, string projectNamespace) :
            base(session, operation, projectNamespace)
        {
            // The template is looked up by the operation's ObjectID once, here, so every later
            // schema or request on this handler works against that same template object.
            FormTemplateRepository unityFormRespository = new FormTemplateRepository(session);
            _unityForm = unityFormRespository.GetFormTemplateByID(CurrentOperation.ObjectID);
        }
        #endregion

        #region public methods

        /// <summary>
        /// GetRequestSchema generates the Default Request schemas.
        /// </summary>
        /// <returns>The request message schema.</returns>
        public override XmlSchema GetRequestSchema()
        {
            // The action type alone picks which request shape is generated. Each shape wraps a
            // single data element inside the root element.
            EISActionType operationActionType = CurrentOperation.ActionType;

            // Qualified element form puts every nested element, not just the root, in
            // ProjectNamespace. This is why the execute methods prefix each XPath step with the
            // namespace prefix that they map to ProjectNamespace.
            XmlSchema xmlSchema = new XmlSchema();
            xmlSchema.TargetNamespace = ProjectNamespace;
            xmlSchema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement xmlSchemaElement = new XmlSchemaElement();
            // The root element is named after the operation's canonical name. Create, Update and
            // Read locate their data with an XPath that starts from this element.
            xmlSchemaElement.Name = CurrentOperation.CanonicalName;

            XmlSchemaComplexType xmlSchemaComplexType = new XmlSchemaComplexType();

            XmlSchemaSequence xmlSchemaSequence = null;
            // Each request wraps one data element: UnityFormData, UnityFormUpdateData,
            // UnityFormReadData or UnityFormDeleteData. Only Create and Update also carry the
            // Fields, Repeaters and NestedTables sections.
            switch (operationActionType)
            {
                case EISActionType.Create:
                    xmlSchemaSequence = generateSequenceForCreate();
                    break;
                case EISActionType.Delete:
                    xmlSchemaSequence = generateSequenceForDelete();
                    break;
                case EISActionType.Read:
                    xmlSchemaSequence = generateSequenceForRead();
                    break;
                case EISActionType.Update:
                    xmlSchemaSequence = generateSequenceForUpdate();
                    break;
                default:
                    // Any action other than the four handled here is refused with a plain
                    // exception, the same way GetResponseSchema and ExecuteOperation refuse it.
                    throw new Exception(String.Format("Operation {0} not supported in Unity Form category.", operationActionType));
            }
            xmlSchemaComplexType.Particle = xmlSchemaSequence;

            xmlSchemaElement.SchemaType = xmlSchemaComplexType;

            xmlSchema.Items.Add(xmlSchemaElement);

            return xmlSchema;
        }

        /// <summary>
        /// GetResponseSchema generates the Default Reponse schemas.
        /// </summary>
        /// <returns>The response message schema.</returns>
        public override XmlSchema GetResponseSchema()
        {
            EISActionType operationActionType = CurrentOperation.ActionType;

            XmlSchema xmlSchema = new XmlSchema();
            xmlSchema.TargetNamespace = ProjectNamespace;
            xmlSchema.ElementFormDefault = XmlSchemaForm.Qualified;

            XmlSchemaElement xmlSchemaElement = new XmlSchemaElement();
            // The response root is the canonical name plus the Response suffix. createUnityForm,
            // updateUnityForm, deleteUnityForm and createReadUnityformResponse write exactly this
            // name.
            xmlSchemaElement.Name = CurrentOperation.CanonicalName + Constants.ActionStrings.Response;

            XmlSchemaComplexType xmlSchemaComplexType = new XmlSchemaComplexType();
            XmlSchemaSequence xmlSchemaSequence = null;
            switch (operationActionType)
            {
                // Create answers with a long result, filled in by createUnityForm with the new
                // document's ID.
                case EISActionType.Create:
                    xmlSchemaSequence = generateSequenceWithResult(LongType);
                    break;
                case EISActionType.Delete:
                    // Delete answers with a result declared as boolean. deleteUnityForm writes the
                    // bool's ToString text into it.
                    xmlSchemaSequence = generateSequenceWithResult(BooleanType);
                    break;
                case EISActionType.Read:
                    // Read is the only action whose response has nested content: the property
                    // block followed by the three data sections.
                    xmlSchemaSequence = generateResponseSequenceForRead();
                    break;
                case EISActionType.Update:
                    // Update also declares a long result. updateUnityForm always writes the
                    // constant 1 when storing succeeds.
                    xmlSchemaSequence = generateSequenceWithResult(LongType);
                    break;
                default:
                    throw new Exception(String.Format("Operation {0} not supported in Unity Form category.", operationActionType));
            }
            xmlSchemaComplexType.Particle = xmlSchemaSequence;

            xmlSchemaElement.SchemaType = xmlSchemaComplexType;
            xmlSchema.Items.Add(xmlSchemaElement);

            return xmlSchema;
        }

        /// <summary>
        /// ExecuteOperation executes the Unity Form operation with the given input xml.
        /// </summary>
        /// <param name="inputXml">The xml string needed for operation.</param>
        /// <returns>The response xml of the operation.</returns>
        public override string ExecuteOperation(string inputXml)
        {
            // When CurrentOperation is null, no branch runs and the caller gets an empty string
            // instead of an exception.
            string resultString = string.Empty;
            if (CurrentOperation != null)
            {
                // The same four action types as the schema builders are dispatched here. Each
                // helper parses inputXml on its own and returns the finished response XML.
                EISActionType actionType = CurrentOperation.ActionType;
                switch (actionType)
                {
                    case EISActionType.Create:
                        resultString = createUnityForm(inputXml);
                        break;
                    case EISActionType.Delete:
                        resultString = deleteUnityForm(inputXml);
                        break;
                    case EISActionType.Read:
                        resultString = readUnityForm(inputXml);
                        break;
                    case EISActionType.Update:
                        resultString = updateUnityForm(inputXml);
                        break;
                    default:
                        throw new Exception(String.Format("Operation {0} not supported in Unity Form category.", actionType));
                }
            }
            return resultString;
        }
        #endregion

        #region private methods
        /// <summary>
        /// The update shape is the create shape with a leading DocumentHandle element naming the
        /// document to change. Its order is handle, Fields, Repeaters, NestedTables.
        /// </summary>
        private XmlSchemaSequence generateSequenceForUpdate()
        {
            XmlSchemaSequence xmlSchemaSequence = new XmlSchemaSequence();
            XmlSchemaElement updateDataElement = new XmlSchemaElement();
            updateDataElement.Name = UnityFormUpdateData;

            XmlSchemaComplexType updateDataType = new XmlSchemaComplexType();
            XmlSchemaSequence updateDataSequence = new XmlSchemaSequence();
            // The handle is declared as a string. updateUnityForm parses it as a long, and a value
            // that does not parse leaves the ID at 0 and is rejected.
            updateDataSequence.Items.Add(new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            addFields(updateDataSequence);
            addRepeaters(updateDataSequence);
            addNestedTables(updateDataSequence);

            updateDataType.Particle = updateDataSequence;
            updateDataElement.SchemaType = updateDataType;
            xmlSchemaSequence.Items.Add(updateDataElement);
            return xmlSchemaSequence;
        }

        /// <summary>
        /// Read takes only the document handle. Which fields come back is decided by the op items
        /// when the response is written.
        /// </summary>
        private XmlSchemaSequence generateSequenceForRead()
        {
            XmlSchemaSequence xmlSchemaSequence = new XmlSchemaSequence();
            XmlSchemaElement readDataElement = new XmlSchemaElement();
            readDataElement.Name = UnityFormReadData;

            XmlSchemaComplexType readDataType = new XmlSchemaComplexType();
            XmlSchemaSequence readDataSequence = new XmlSchemaSequence();
            readDataSequence.Items.Add(new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });

            readDataType.Particle = readDataSequence;
            readDataElement.SchemaType = readDataType;
            xmlSchemaSequence.Items.Add(readDataElement);
            return xmlSchemaSequence;
        }

        /// <summary>
        /// Delete, like Read, takes only a document handle inside its data element.
        /// </summary>
        private XmlSchemaSequence generateSequenceForDelete()
        {
            XmlSchemaSequence xmlSchemaSequence = new XmlSchemaSequence();
            XmlSchemaElement deleteDataElement = new XmlSchemaElement();
            deleteDataElement.Name = UnityFormDeleteData;

            XmlSchemaComplexType deleteDataType = new XmlSchemaComplexType();
            XmlSchemaSequence deleteDataSequence = new XmlSchemaSequence();
            deleteDataSequence.Items.Add(new XmlSchemaElement { Name = DocumentHandle, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });

            deleteDataType.Particle = deleteDataSequence;
            deleteDataElement.SchemaType = deleteDataType;
            xmlSchemaSequence.Items.Add(deleteDataElement);
            return xmlSchemaSequence;
        }

        /// <summary>
        /// Create carries no document handle, because storing the form makes a new document whose
        /// ID is returned in the response.
        /// </summary>
        private XmlSchemaSequence generateSequenceForCreate()
        {
            XmlSchemaSequence xmlSchemaSequence = new XmlSchemaSequence();
            XmlSchemaElement createDataElement = new XmlSchemaElement();
            createDataElement.Name = UnityFormData;

            XmlSchemaComplexType createDataType = new XmlSchemaComplexType();
            XmlSchemaSequence createDataSequence = new XmlSchemaSequence();
            addFields(createDataSequence);
            addRepeaters(createDataSequence);
            addNestedTables(createDataSequence);

            createDataType.Particle = createDataSequence;
            createDataElement.SchemaType = createDataType;
            xmlSchemaSequence.Items.Add(createDataElement);
            return xmlSchemaSequence;
        }

        /// <summary>
        /// Adds a Fields element holding one string element per top-level field op item, meaning an
        /// op item with ParentObjectID 0. A field is included only when its ObjectName equals the
        /// ID of a template field that IsPropertyField does not exclude.
        /// </summary>
        private void addFields(XmlSchemaSequence sequence)
        {
            XmlSchemaElement fieldsElement = new XmlSchemaElement();
            fieldsElement.Name = Fields;
            XmlSchemaComplexType fieldsType = new XmlSchemaComplexType();
            XmlSchemaSequence fieldsSequence = new XmlSchemaSequence();

            EISGatewayOpItemList opItems = CurrentOperation.GetOpItems(_session);
            // Property-sourced fields and auto-increment keyword fields are dropped, so they never
            // appear in a request or in the Fields part of the Read response schema.
            List<FormField> dataFields = _unityForm.Fields.Where(fl => !IsPropertyField(fl, _session)).ToList();

            // Ordering uses InvariantCultureIgnoreCase, so op items named "b" and "A" come out as
            // A, b. The read writer uses the same ordering, so its elements follow the schema's
            // sequence order.
            foreach (EISGatewayOpItem attribute in EISServiceUtil.Filter<EISGatewayOpItem>(opItems, opitem => opitem.ObjectType == EISFieldType.Field && opitem.ParentObjectID == 0)
                .OrderBy(opItem => opItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
            {
                // The template field ID must equal the op item's ObjectName exactly, with case
                // significant. An op item with no such field is left out of the schema without any
                // error.
                if (dataFields.Find(f => string.Equals(f.ID, attribute.ObjectName, StringComparison.InvariantCulture)) != null)
                {
                    fieldsSequence.Items.Add(new XmlSchemaElement { Name = attribute.CanonicalName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
                }
            }

            fieldsType.Particle = fieldsSequence;
            fieldsElement.SchemaType = fieldsType;
            sequence.Items.Add(fieldsElement);
        }

        /// <summary>
        /// Builds the Repeaters section. For each repeater container op item that has a matching
        /// template repeater, it adds an optional collection element that holds an unbounded item
        /// element. Example: operation "CreateOrder" with repeater "Lines" yields Lines_Collection
        /// containing repeated CreateOrder_Lines elements.
        /// </summary>
        private void addRepeaters(XmlSchemaSequence sequence)
        {
            XmlSchemaElement repeatersElement = new XmlSchemaElement();
            repeatersElement.Name = Repeaters;
            IEnumerable<RepeaterFormField> repeaterFormFields = _unityForm.Repeaters;
            XmlSchemaComplexType repeatersType = new XmlSchemaComplexType();
            XmlSchemaSequence repeatersSequence = new XmlSchemaSequence();

            foreach (EISGatewayOpItem repeater in EISServiceUtil.Filter<EISGatewayOpItem>(CurrentOperation.OpItems, opitem => opitem.ObjectType == EISFieldType.RepeaterFieldContainer)
                .OrderBy(opItem => opItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
            {
                // Container op items whose ObjectName matches no template repeater are skipped, so
                // they get no collection element.
                RepeaterFormField repeaterField = repeaterFormFields.FirstOrDefault(rp => rp.ID == repeater.ObjectName);
                if (repeaterField != null)
                {
                    List<FormField> dataFields = repeaterField.Fields.Where(fl => !IsPropertyField(fl, _session)).ToList();

                    XmlSchemaElement collectionElement = new XmlSchemaElement();
                    collectionElement.Name = repeater.CanonicalName + Collection;
                    XmlSchemaComplexType collectionType = new XmlSchemaComplexType();
                    XmlSchemaSequence collectionSequence = new XmlSchemaSequence();
                    collectionType.Particle = collectionSequence;
                    collectionElement.SchemaType = collectionType;
                    // MinOccurs 0 makes each repeater collection optional in the schema. The
                    // execute methods still require the Repeaters element itself.
                    collectionElement.MinOccurs = 0;

                    XmlSchemaElement itemElement = EISServiceUtil.CreateUnboundedNode(CurrentOperation.CanonicalName + "_" + repeater.CanonicalName);
                    XmlSchemaComplexType itemType = new XmlSchemaComplexType();
                    XmlSchemaSequence itemSequence = new XmlSchemaSequence();

                    // Only field op items whose ParentObjectID is this repeater op item's ID
                    // become item children, and only if the repeater's own non-property fields
                    // include them.
                    foreach (EISGatewayOpItem attribute in EISServiceUtil.Filter<EISGatewayOpItem>(CurrentOperation.OpItems, opitem => opitem.ObjectType == EISFieldType.Field && opitem.ParentObjectID == repeater.ID)
                        .OrderBy(childOpItem => childOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
                    {
                        if (dataFields.Find(f => string.Equals(f.ID, attribute.ObjectName, StringComparison.InvariantCulture)) != null)
                        {
                            itemSequence.Items.Add(new XmlSchemaElement { Name = attribute.CanonicalName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
                        }
                    }

                    itemType.Particle = itemSequence;
                    itemElement.SchemaType = itemType;
                    collectionSequence.Items.Add(itemElement);
                    repeatersSequence.Items.Add(collectionElement);
                }
            }

            repeatersType.Particle = repeatersSequence;
            repeatersElement.SchemaType = repeatersType;
            sequence.Items.Add(repeatersElement);
        }

        /// <summary>
        /// Builds the NestedTables section in the same collection and item pattern as addRepeaters.
        /// In addition, an item element can contain one optional subtable collection for the child
        /// table.
        /// </summary>
        private void addNestedTables(XmlSchemaSequence sequence)
        {
            XmlSchemaElement nestedTablesElement = new XmlSchemaElement();
            nestedTablesElement.Name = NestedTables;
            XmlSchemaComplexType nestedTablesType = new XmlSchemaComplexType();
            XmlSchemaSequence nestedTablesSequence = new XmlSchemaSequence();

            foreach (EISGatewayOpItem nestedTable in EISServiceUtil.Filter<EISGatewayOpItem>(CurrentOperation.OpItems, opitem => opitem.ObjectType == EISFieldType.NestTableFieldContainer)
                .OrderBy(opItem => opItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
            {
                // A table container op item without a matching template nested table field is
                // skipped, and no element is written for it.
                NestedTableFormField nestedTableField = _unityForm.NestedTableFields.FirstOrDefault(rp => rp.ID == nestedTable.ObjectName);
                if (nestedTableField != null)
                {
                    List<FormField> dataFields = nestedTableField.Fields.Where(fl => !IsPropertyField(fl, _session)).ToList();

                    XmlSchemaElement collectionElement = new XmlSchemaElement();
                    collectionElement.Name = nestedTable.CanonicalName + Collection;
                    XmlSchemaComplexType collectionType = new XmlSchemaComplexType();
                    XmlSchemaSequence collectionSequence = new XmlSchemaSequence();
                    collectionType.Particle = collectionSequence;
                    collectionElement.SchemaType = collectionType;
                    collectionElement.MinOccurs = 0;

                    XmlSchemaElement itemElement = EISServiceUtil.CreateUnboundedNode(CurrentOperation.CanonicalName + "_" + nestedTable.CanonicalName);
                    XmlSchemaComplexType itemType = new XmlSchemaComplexType();
                    XmlSchemaSequence itemSequence = new XmlSchemaSequence();

                    foreach (EISGatewayOpItem attribute in EISServiceUtil.Filter<EISGatewayOpItem>(CurrentOperation.OpItems, opitem => opitem.ObjectType == EISFieldType.Field && opitem.ParentObjectID == nestedTable.ID)
                        .OrderBy(childOpItem => childOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
                    {
                        if (dataFields.Find(f => string.Equals(f.ID, attribute.ObjectName, StringComparison.InvariantCulture)) != null)
                        {
                            itemSequence.Items.Add(new XmlSchemaElement { Name = attribute.CanonicalName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
                        }
                    }

                    // nested subtable
                    EISGatewayOpItem nestedSubtable = CurrentOperation.OpItems.Find(opitem => opitem.ObjectType == EISFieldType.NestedTableInstance && opitem.ParentObjectID == nestedTable.ID);
                    if (nestedSubtable != null)
                    {
                        XmlSchemaElement subtableCollectionElement = new XmlSchemaElement();
                        subtableCollectionElement.Name = nestedSubtable.CanonicalName + Collection;
                        XmlSchemaComplexType subtableCollectionType = new XmlSchemaComplexType();
                        XmlSchemaSequence subtableCollectionSequence = new XmlSchemaSequence();
                        subtableCollectionType.Particle = subtableCollectionSequence;
                        subtableCollectionElement.SchemaType = subtableCollectionType;
                        subtableCollectionElement.MinOccurs = 0;

                        // Subtable rows are named after the operation plus the subtable's
                        // canonical name, for example CreateOrder_Details, and may repeat without
                        // limit.
                        XmlSchemaElement subtableItemElement = EISServiceUtil.CreateUnboundedNode(CurrentOperation.CanonicalName + "_" + nestedSubtable.CanonicalName);
                        XmlSchemaComplexType subtableItemType = new XmlSchemaComplexType();
                        XmlSchemaSequence subtableItemSequence = new XmlSchemaSequence();

                        foreach (EISGatewayOpItem attribute in EISServiceUtil.Filter<EISGatewayOpItem>(CurrentOperation.OpItems, opitem => opitem.ObjectType == EISFieldType.Field && opitem.ParentObjectID == nestedSubtable.ID)
                            .OrderBy(opItem => opItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
                        {
                            if (nestedTableField.ChildNestedTable.Fields.FirstOrDefault(f => string.Equals(f.ID, attribute.ObjectName, StringComparison.InvariantCulture)) != null)
                            {
                                subtableItemSequence.Items.Add(new XmlSchemaElement { Name = attribute.CanonicalName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
                            }
                        }

                        // The subtable collection goes into the row's sequence after the row's
                        // field elements, so in a request it must follow those fields.
                        subtableCollectionSequence.Items.Add(subtableItemElement);
                        subtableItemType.Particle = subtableItemSequence;
                        subtableItemElement.SchemaType = subtableItemType;
                        itemSequence.Items.Add(subtableCollectionElement);
                    }

                    itemType.Particle = itemSequence;
                    itemElement.SchemaType = itemType;
                    collectionSequence.Items.Add(itemElement);
                    nestedTablesSequence.Items.Add(collectionElement);
                }
            }

            nestedTablesType.Particle = nestedTablesSequence;
            nestedTablesElement.SchemaType = nestedTablesType;
            sequence.Items.Add(nestedTablesElement);
        }

        /// <summary>
        /// Reports whether a field is kept out of the data fields. That is true for
        /// Property-sourced fields, and for Keyword-sourced fields whose keyword type, found by the
        /// numeric ID in FieldSourceParameter, is auto-increment. Any other source, or a keyword
        /// type that is not found, counts as a data field.
        /// </summary>
        private static bool IsPropertyField(FormField field, Session session)
        {
            bool isPropertyField = false;
            if (field.FieldSource == FormFieldSource.Property)
            {
                isPropertyField = true;
            }
            else if (field.FieldSource == FormFieldSource.Keyword)
            {
                // The keyword type list for the session's data source is searched by the ID
                // converted from FieldSourceParameter. A null result leaves the field treated as a
                // data field.
                KeywordType kwType = KeywordType.GetKeywordTypes(session.DataSourceName).Find(Convert.ToInt64(field.FieldSourceParameter));
                if (kwType != null && kwType.IsAutoIncrement)
                {
                    isPropertyField = true;
                }
            }
            return isPropertyField;
        }

        /// <summary>
        /// Read response content is a Result element holding UnityFormProperties, then Fields,
        /// Repeaters and NestedTables. This matches the element order that
        /// createReadUnityformResponse and writeunityformFields produce.
        /// </summary>
        private XmlSchemaSequence generateResponseSequenceForRead()
        {
            XmlSchemaSequence xmlSchemaSequence = new XmlSchemaSequence();
            XmlSchemaElement resultElement = new XmlSchemaElement();
            resultElement.Name = CurrentOperation.CanonicalName + ActionStrings.Result;

            XmlSchemaComplexType resultType = new XmlSchemaComplexType();
            XmlSchemaSequence resultSequence = new XmlSchemaSequence();

            XmlSchemaElement propertiesElement = new XmlSchemaElement();
            propertiesElement.Name = UnityFormProperties;
            XmlSchemaComplexType propertiesType = new XmlSchemaComplexType();
            XmlSchemaSequence propertiesSequence = new XmlSchemaSequence();
            // These seven property names, in this order, must match the CreateXmlNode calls in
            // createReadUnityformResponse. Changing one side alone makes the response disagree
            // with its schema.
            foreach (string propertyName in new[] { UnityFormId, DocumentHandle, DocumentName, DocTypeName, DocTypeNumber, DocumentDate, DateStored })
            {
                propertiesSequence.Items.Add(new XmlSchemaElement { Name = propertyName, SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace) });
            }
            propertiesType.Particle = propertiesSequence;
            propertiesElement.SchemaType = propertiesType;
            resultSequence.Items.Add(propertiesElement);

            // The same field, repeater and nested table builders as the request schemas are
            // reused, so Read returns the same section layout that Create and Update accept.
            addFields(resultSequence);
            addRepeaters(resultSequence);
            addNestedTables(resultSequence);

            resultType.Particle = resultSequence;
            resultElement.SchemaType = resultType;
            xmlSchemaSequence.Items.Add(resultElement);
            return xmlSchemaSequence;
        }

        /// <summary>
        /// Shared by Create, Delete and Update. It builds a single Result element whose XSD type
        /// name is passed in, such as LongType or BooleanType.
        /// </summary>
        private XmlSchemaSequence generateSequenceWithResult(string type)
        {
            XmlSchemaSequence xmlSchemaSequence = new XmlSchemaSequence();
            XmlSchemaElement resultElement = new XmlSchemaElement();
            resultElement.Name = CurrentOperation.CanonicalName + ActionStrings.Result;
            resultElement.SchemaTypeName = new XmlQualifiedName(type, XmlNamespace);
            xmlSchemaSequence.Items.Add(resultElement);
            return xmlSchemaSequence;
        }

        /// <summary>
        /// Replaces the data of an existing form document. It reads the handle, checks that the
        /// document exists and is not locked, then reads the three sections. It marks existing
        /// repeater and nested table rows as deleted before adding the submitted ones, validates
        /// that required items were supplied, and stores the data.
        /// </summary>
        private string updateUnityForm(string inputXml)
        {
            //Load inputXml -> UnityFormData, handle doc, Fields, Repeaters, and NestedTables
            XmlDocument doc = new XmlDocument();
            doc.SecureLoadXml(inputXml);

            // XPath cannot match qualified elements without a prefix, so the prefix is bound to
            // ProjectNamespace to match the schema's qualified elements.
            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace(Constants.NamespaceManagerPrefix, ProjectNamespace);

            //Read out UnityForm Fields ->Dictionary<string, FieldValue> 
            Dictionary<string, FieldValue> fieldValues = new Dictionary<string, FieldValue>();
            Dictionary<string, List<RepeaterItem>> repeaterFields = new Dictionary<string, List<RepeaterItem>>();
            Dictionary<string, NestedTableInstance> nestedTableInstances = new Dictionary<string, NestedTableInstance>();

            long documentID = 0;
            XmlNode docHandleNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
            CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormUpdateData + "/" + Constants.NamespaceManagerPrefix + ":"  + DocumentHandle, xmlns);
            if (docHandleNode != null)
            {
                // TryParse sets the ID to 0 when parsing fails, so "abc", an empty handle and a
                // missing handle are all rejected by the check that follows.
                long.TryParse(docHandleNode.InnerText, out documentID);
            }

            if (documentID == 0)
            {
                throw new MissingRequiredValueException("Invalid dochandle or dochandle not found.");
            }

            // Get the Document Entity object for the specified DocumentID
            Document docEntity = Meldanix.Core.Document.FromID(_session, documentID);
            // Verify that the appropriate document entity is now loaded
            Meldanix.Integrations.Server.EISServiceUtil.VerifyArgumentNotNull(docEntity, Document, documentID);

            // If this document is locked by another application/user, throw exception for update request.
            if (documentID > 0 && Meldanix.Integrations.Server.EISServiceUtil.IsDocumentLocked(docEntity))
            {
                throw new Exception(string.Format("Unable to update the unity form instance. Document with ID {0} is currently locked.", documentID));
            }

            // Adapter over the document's stored form data. It lets the repeater and nested table
            // parsers see the existing rows, and StoreUnityForm later writes through it.
            UnityFormDocumentDataAdapter unityFormData = new UnityFormDocumentDataAdapter(_session, _unityForm, documentID, false);

            // fields	
            XmlNode fieldsNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
            CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormUpdateData + "/" + Constants.NamespaceManagerPrefix + ":"  + Fields, xmlns);
            // The Fields section must be present, though it may be empty. A missing section fails
            // as a malformed request.
            if (fieldsNode != null)
            {
                XmlNodeList fieldNodeList = fieldsNode.ChildNodes;
                getFieldsDictionary(fieldValues, fieldNodeList);
            }
            else
            {
                throw new BadRequestException("Unityform update request is not well formed.");
            }

            // repeaters	
            XmlNode repeatersNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
            CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormUpdateData + "/" + Constants.NamespaceManagerPrefix + ":"  + Repeaters, xmlns);

            if (repeatersNode != null)
            {
                XmlNodeList repeatersElementList = repeatersNode.ChildNodes;
                // With forUpdate true, every existing row of each named repeater is added as a
                // deleted item before the submitted rows. The request therefore replaces that
                // repeater's whole content.
                createRepeaterFieldList(repeaterFields, repeatersElementList, forUpdate: true, dataAdapter: unityFormData);
            }
            else
            {
                throw new BadRequestException("Unityform update request is not well formed.");
            }

            // nestedtables
            XmlNode nestedTablesNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
            CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormUpdateData + "/" + Constants.NamespaceManagerPrefix + ":"  + NestedTables, xmlns);
            if (nestedTablesNode != null)
            {
                XmlNodeList nestedTableNodeList = nestedTablesNode.ChildNodes;
                // isUpdate true makes createNestedTableLookup append a deleted marker for each
                // stored row, so the submitted rows replace the stored ones.
                createNestedTableLookup(nestedTableInstances, unityFormData, _unityForm.NestedTableFields, nestedTableNodeList, isUpdate: true);
            }
            else
            {
                throw new BadRequestException("Unityform update request is not well formed.");
            }
            // Must run after all three sections are parsed, because the parsers mark op items as
            // available and validation looks for required items that were never marked.
            validateParameters();

            BasicUnityFormInput unityFormInput = new BasicUnityFormInput(fieldValues, repeaterFields, nestedTableInstances);
            StoreFormResult result = WSPUnityFormsUtility.StoreUnityForm(_session, _unityForm, unityFormInput, unityFormData);
            if (!result.Success)
            {
                // CheckForStorageErrors always throws, so a failed store ends the request and no
                // response XML is written.
                CheckForStorageErrors(result);
            }

            StringBuilder sb = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Response, ProjectNamespace);
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Result, ProjectNamespace);
                // The result is always the constant 1 here. Any failure has already thrown before
                // this point.
                xmlWriter.WriteValue(1L);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            return sb.ToString();
        }
        /// <summary>
        /// Returns a stored form document. The handle is resolved to a form instance, and the
        /// instance must belong to this operation's template. That template is then reloaded at the
        /// instance's own revision before the response is written.
        /// </summary>
        private string readUnityForm(string inputMessage)
        {
            long documentID = 0;
            XmlDocument doc = new XmlDocument();
            doc.SecureLoadXml(inputMessage);

            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace(Constants.NamespaceManagerPrefix, ProjectNamespace);
            XmlNode docHandleNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
            CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormReadData + "/" + Constants.NamespaceManagerPrefix + ":"  + DocumentHandle, xmlns);

            if (docHandleNode != null)
            {
                long.TryParse(docHandleNode.InnerText, out documentID);
            }

            // As in update, a missing, zero or unparseable handle all reach this check with the ID
            // at 0.
            if (documentID == 0)
            {
                throw new MissingRequiredValueException("Invalid dochandle or dochandle not found.");
            }

            IUnityFormRepository unityFormRespository = new FormTemplateRepository(_session);
            Document doc1 = Meldanix.Core.Document.FromID(_session, documentID);
            // Verify that the appropriate document entity is now loaded
            Meldanix.Integrations.Server.EISServiceUtil.VerifyArgumentNotNull(doc1, Document, documentID);
            var formInstanceData = FormInstanceData.GetDocumentInstanceData(documentID);
            // The instance is resolved from the document's stored form instance data. A document
            // that is not a form instance can leave this null, which the check below rejects.
            UnityFormInstance unityFormInstance = unityFormRespository.GetFormInstance(formInstanceData);
            UnityForm template = null;
            // Both a null instance and an instance of a different template fall to the exception,
            // so Read never returns data through another template's op items.
            if (unityFormInstance != null && unityFormInstance.Template.ID == CurrentOperation.ObjectID)
            {
                // The template is loaded at the instance's RevisionNum rather than reusing
                // _unityForm, so fields are read with the revision the document was stored with.
                template = unityFormRespository.GetFormTemplateByID(unityFormInstance.Template.ID,
                    unityFormInstance.Template.RevisionNum, true, true);
            }
            else
            {
                throw new Exception(string.Format("Document {0} is not an instance of UnityForm template with ID '{1}'", documentID, CurrentOperation.ObjectID));
            }

            return createReadUnityformResponse(doc1, template);
        }

        private string deleteUnityForm(string inputXml)
        {
            long documentID = 0;
            XmlDocument doc = new XmlDocument();
            doc.SecureLoadXml(inputXml);

            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace(Constants.NamespaceManagerPrefix, ProjectNamespace);
            // This XPath does not include the operation root element, so it matches
            // UnityFormDeleteData at any depth in the message.
            XmlNode docHandleNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
            UnityFormDeleteData + "/" + Constants.NamespaceManagerPrefix + ":" + DocumentHandle, xmlns);

            if (docHandleNode != null)
            {
                long.TryParse(docHandleNode.InnerText, out documentID);
            }

            if (documentID == 0)
            {
                throw new MissingRequiredValueException("Invalid dochandle or dochandle not found.");
            }

            // The boolean returned by WSPUnityFormsUtility.DeleteUnityForm becomes the response
            // value. The template ID is passed along with the handle.
            bool deleted = WSPUnityFormsUtility.DeleteUnityForm(_session, CurrentOperation.ObjectID, documentID);

            StringBuilder sb = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Response, ProjectNamespace);
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Result, ProjectNamespace);
                // The bool is written through ToString, giving the text of the .NET bool value.
                xmlWriter.WriteValue(deleted.ToString());
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            return sb.ToString();
        }
        /// <summary>
        /// Stores a new form document built from the request's Fields, Repeaters and NestedTables
        /// sections. It returns the ID of the new document.
        /// </summary>
        private string createUnityForm(string inputXml)
        {
            //Load inputXml -> UnityFormData, Fields, Repeaters, NestedTables
            XmlDocument doc = new XmlDocument();
            doc.SecureLoadXml(inputXml);

            XmlNamespaceManager xmlns = new XmlNamespaceManager(doc.NameTable);
            xmlns.AddNamespace(Constants.NamespaceManagerPrefix, ProjectNamespace);

            //Read out UnityForm Fields ->Dictionary<string, FieldValue> 
            Dictionary<string, FieldValue> fieldValues = new Dictionary<string, FieldValue>();
            Dictionary<string, List<RepeaterItem>> repeaterFields = new Dictionary<string, List<RepeaterItem>>();
            Dictionary<string, NestedTableInstance> nestedTableInstances = new Dictionary<string, NestedTableInstance>();

            // No document ID is given here, only fresh storage properties. Storing through this
            // adapter is what creates the document.
            UnityFormDocumentDataAdapter unityFormData = new UnityFormDocumentDataAdapter(_session, _unityForm, null, new DocumentStorageProperties(), false);

            // fields	
            XmlNode fieldsNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" + 
                CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormData + "/" + Constants.NamespaceManagerPrefix + ":"  + Fields, xmlns);
            if (fieldsNode != null)
            {
                XmlNodeList fieldNodeList = fieldsNode.ChildNodes;
                getFieldsDictionary(fieldValues, fieldNodeList);            
            }
            else
            {
                throw new BadRequestException("Unityform create request is not well formed.");
            }

            // repeaters	
            XmlNode repeatersNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
                CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormData + "/" +  Constants.NamespaceManagerPrefix + ":" + Repeaters, xmlns);

            if (repeatersNode != null)
            {
                XmlNodeList repeatersElementList = repeatersNode.ChildNodes;
                // With forUpdate false there are no existing rows to delete, and new repeater item
                // IDs start at 1.
                createRepeaterFieldList(repeaterFields, repeatersElementList, forUpdate: false, dataAdapter: unityFormData);
            }
            else
            {
                throw new BadRequestException("Unityform create request is not well formed.");
            }

            // nestedtables
            XmlNode nestedTablesNode = doc.SelectSingleNode("//" + Constants.NamespaceManagerPrefix + ":" +
                CurrentOperation.CanonicalName + "/" + Constants.NamespaceManagerPrefix + ":" + UnityFormData + "/" +  Constants.NamespaceManagerPrefix + ":" + NestedTables, xmlns);
            if (nestedTablesNode != null)
            {
                XmlNodeList nestedTableNodeList = nestedTablesNode.ChildNodes;
                // isUpdate is left at its default of false, so only the submitted rows are added
                // to each table instance.
                createNestedTableLookup(nestedTableInstances, unityFormData, _unityForm.NestedTableFields, nestedTableNodeList);
            }
            else
            {
                throw new BadRequestException("Unityform create request is not well formed.");
            }
            // Required items must have been marked available by the section parsers above.
            // Otherwise validation reports them before anything is stored.
            validateParameters();

            BasicUnityFormInput unityFormInput = new BasicUnityFormInput(fieldValues, repeaterFields, nestedTableInstances);
            StoreFormResult result = WSPUnityFormsUtility.StoreUnityForm(_session, _unityForm, unityFormInput, unityFormData);
            if (!result.Success)
            {
                CheckForStorageErrors(result);
            }

            // NewDocumentID is read only after a successful store, since a failed store has
            // already thrown.
            long generatedDocumentID = result.NewDocumentID;
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Response, ProjectNamespace);
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Result, ProjectNamespace);
                xmlWriter.WriteValue(generatedDocumentID);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Checks Retrieve privilege on the document before writing anything. It then emits
        /// Response, Result, the UnityFormProperties block and the three data sections, nested as
        /// generateResponseSequenceForRead declares.
        /// </summary>
        private string createReadUnityformResponse(Document doc, UnityForm template)
        {
            WSPDocumentUtility.CheckDocumentPrivilege(_session, doc, DocumentPrivilege.Retrieve);

            StringBuilder sb = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Response, ProjectNamespace);
                xmlWriter.WriteStartElement(CurrentOperation.CanonicalName + ActionStrings.Result, ProjectNamespace);
             
                 xmlWriter.WriteStartElement(UnityFormProperties, ProjectNamespace);
                    // unityformId echoes the operation's ObjectID. readUnityForm has already
                    // confirmed that it equals the instance's template ID.
                    CreateXmlNode(xmlWriter, UnityFormId, CurrentOperation.ObjectID.ToString(), ProjectNamespace);
                    CreateXmlNode(xmlWriter, DocumentHandle, doc.ID.ToString(), ProjectNamespace);
                    CreateXmlNode(xmlWriter, DocumentName, doc.NameLocalized, ProjectNamespace);
                    CreateXmlNode(xmlWriter, DocTypeName, doc.DocumentType.NameLocalized, ProjectNamespace);
                    CreateXmlNode(xmlWriter, DocTypeNumber, doc.DocumentTypeID.ToString(), ProjectNamespace);
                    CreateXmlNode(xmlWriter, DocumentDate, doc.KeywordModifiedDate.ToString(), ProjectNamespace);
                    CreateXmlNode(xmlWriter, DateStored, doc.DateStored.ToString(), ProjectNamespace);
                xmlWriter.WriteEndElement();
                // The data sections are written inside the Result element, after the properties,
                // using the revision-specific template and the document ID.
                writeunityformFields(xmlWriter, template, doc.ID);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
            return sb.ToString();
        }
        /// <summary>
        /// Writes stored values for every op item the schema lists. Values are read through an
        /// adapter over the document, while nested tables that have calculated fields get their
        /// rows from a loaded FormInstance. Empty collections and empty field elements are still
        /// written, so the schema's element names always appear.
        /// </summary>
        private void writeunityformFields(XmlWriter msgWriter, UnityForm template, long dochandle)
        {
            UnityFormDataAdapter unityFormDataAdapter = new UnityFormDocumentDataAdapter(_session, template, dochandle, false);
            msgWriter.WriteStartElement("Fields", ProjectNamespace);
            foreach (EISGatewayOpItem fldOpItem in
                CurrentOperation.OpItems.Where(opItem => opItem.ObjectType == EISFieldType.Field).OrderBy(filteredOpItem => filteredOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
            {
                // Only Property-sourced fields are excluded here. An op item whose ObjectName
                // matches no remaining top-level template field produces no element.
                FormField field = template.Fields.Where(f => f.FieldSource != FormFieldSource.Property).FirstOrDefault(f => f.ID == fldOpItem.ObjectName);
                if (field != null)
                {
                    FieldValue fieldValue = null;
                    // A field with no stored value still gets an element, with empty text, so the
                    // element is present even without data.
                    if (unityFormDataAdapter.TryGetValue(field, out fieldValue))
                    {
                        ValueFormat format = GetValueFormat(field, _session.DataSourceName);
                        CreateXmlNode(msgWriter, fldOpItem.CanonicalName, fieldValue.GetNormalizedString(format), ProjectNamespace);
                    }
                    else
                    {
                        CreateXmlNode(msgWriter, fldOpItem.CanonicalName, string.Empty, ProjectNamespace);
                    }
                }
            }
            msgWriter.WriteEndElement();

            msgWriter.WriteStartElement("Repeaters", ProjectNamespace);
            foreach (EISGatewayOpItem rptrOpItem in CurrentOperation.OpItems.FindAll(opItem => opItem.ObjectType == EISFieldType.RepeaterFieldContainer).OrderBy(filteredOpItem => filteredOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
            {
                RepeaterFormField repeater = template.Repeaters.FirstOrDefault(r => r.ID == rptrOpItem.ObjectName);
                if (repeater != null)
                {
                    // The collection element is opened even when TryGetRepeaterItems finds no
                    // items, so an empty repeater yields an empty Lines_Collection.
                    msgWriter.WriteStartElement("" + rptrOpItem.CanonicalName + Collection + "", ProjectNamespace);

                    long counter = 0;
                    IEnumerable<RepeaterItem> items = null;
                    if (unityFormDataAdapter.TryGetRepeaterItems(repeater, out counter, out items))
                    {
                        foreach (RepeaterItem repeaterItem in items)
                        {
                           
                                //Write out 1 Item
                                msgWriter.WriteStartElement("" + CurrentOperation.CanonicalName + "_" + rptrOpItem.CanonicalName + "", ProjectNamespace);
                                IList<RepeaterFieldValue> values = repeaterItem.Values;

                                // For each row, every field op item is tried against the row's
                                // values by field ID. Only fields with a value in that row are
                                // written.
                                foreach (EISGatewayOpItem rptrFieldOpItem in CurrentOperation.OpItems.Where(opItem => opItem.ObjectType == EISFieldType.Field).OrderBy(filteredOpItem => filteredOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
                                {
                                    RepeaterFieldValue fieldvalue = values.FirstOrDefault(r => r.Field.ID == rptrFieldOpItem.ObjectName);
                                    if (fieldvalue != null)
                                    {

                                    ValueFormat format = GetValueFormat(fieldvalue.Field, _session.DataSourceName);
                                    // A value entry whose Value is null passes null text to
                                    // CreateXmlNode through the null-conditional call.
                                    CreateXmlNode(msgWriter, rptrFieldOpItem.CanonicalName, fieldvalue.Value?.GetNormalizedString(format), ProjectNamespace);
                                    }
                                }

                                msgWriter.WriteEndElement();
                            }

                        
                    }
                    msgWriter.WriteEndElement();
                }
            }
            msgWriter.WriteEndElement();
            msgWriter.WriteStartElement("NestedTables", ProjectNamespace);
            // The full form instance is loaded only to produce rows for nested tables that have
            // calculated fields. reload false keeps the values the instance already read rather
            // than reading them again.
            FormInstance instance = FormInstance.LoadInstance(template, unityFormDataAdapter);
            foreach (EISGatewayOpItem nestedTableOpItem in
                        CurrentOperation.OpItems.Where(opItem => opItem.ObjectType == EISFieldType.NestTableFieldContainer).OrderBy(filteredOpItem => filteredOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
            {
                NestedTableFormField nestedTableField = template.NestedTableFields.FirstOrDefault(t => t.ID == nestedTableOpItem.ObjectName);
                if (nestedTableField != null)
                {
                    NestedTableInstance tableInstance = null;
                    // Tables with calculated fields take their rows from the loaded form instance,
                    // so the calculated values are included. Other tables read their stored rows
                    // directly through the adapter.
                    if (nestedTableField.CalculatedFields.HasItems())
                    {
                        instance.TryGetNestedTableInstanceData(nestedTableField, ref tableInstance, false);
                    }
                    else
                    {
                        unityFormDataAdapter.TryGetNestedTableInstance(nestedTableField, out tableInstance);
                    }
                    // When neither source yields an instance, an empty one stands in, so the
                    // collection element below is still written with no rows.
                    if (tableInstance == null)
                    {
                        tableInstance = new NestedTableInstance(nestedTableField);
                    }

                    msgWriter.WriteStartElement("" + nestedTableOpItem.CanonicalName + Collection + "", ProjectNamespace);
                    // Each stored row becomes one element named operation plus table name, holding
                    // the row's field values in op item order.
                    foreach (NestedTableItemInstance nestedTableItem in tableInstance.Items)
                    {
                        //Write out 1 Item
                        msgWriter.WriteStartElement("" + CurrentOperation.CanonicalName + "_" + nestedTableOpItem.CanonicalName + "", ProjectNamespace);
                        IList<RepeaterFieldValue> values = nestedTableItem.Values;
                        foreach (EISGatewayOpItem rptrFieldOpItem in CurrentOperation.OpItems.Where(opItem => opItem.ObjectType == EISFieldType.Field).OrderBy(filteredOpItem => filteredOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
                        {
                            RepeaterFieldValue fieldvalue = values.FirstOrDefault(v => v.Field.ID == rptrFieldOpItem.ObjectName);
                            if (fieldvalue != null)
                            {
                                ValueFormat format = GetValueFormat(fieldvalue.Field, _session.DataSourceName);
                                CreateXmlNode(msgWriter, rptrFieldOpItem.CanonicalName, fieldvalue.Value?.GetNormalizedString(format), ProjectNamespace);
                            }
                        }

                        // nested subtable
                        if (nestedTableItem.SubTable != null)
                        {
                            // The subtable op item is found by matching its ObjectName to the
                            // child table's ID. If none exists, the row's subtable data is not
                            // written.
                            EISGatewayOpItem nestedSubtable = CurrentOperation.OpItems.Find(opItem => opItem.ObjectName == nestedTableField.ChildNestedTable.ID && opItem.ObjectType == EISFieldType.NestedTableInstance);

                            if (nestedSubtable != null)
                            {
                                msgWriter.WriteStartElement(nestedSubtable.CanonicalName + Collection, ProjectNamespace);

                                foreach (NestedTableItemInstance nestedSubTableItem in nestedTableItem.SubTable.Items)
                                {
                                    //Write out 1 Item
                                    msgWriter.WriteStartElement(CurrentOperation.CanonicalName + "_" + nestedSubtable.CanonicalName + "", ProjectNamespace);

                                    foreach (EISGatewayOpItem rptrFieldOpItem in CurrentOperation.OpItems.Where(opItem => opItem.ObjectType == EISFieldType.Field).OrderBy(filteredOpItem => filteredOpItem.CanonicalName, StringComparer.InvariantCultureIgnoreCase))
                                    {
                                        RepeaterFieldValue fieldvalue = nestedSubTableItem.Values.FirstOrDefault(v => v.Field.ID == rptrFieldOpItem.ObjectName);
                                        if (fieldvalue != null)
                                        {
                                            ValueFormat format = GetValueFormat(fieldvalue.Field, _session.DataSourceName);
                                            CreateXmlNode(msgWriter, rptrFieldOpItem.CanonicalName, fieldvalue.Value?.GetNormalizedString(format), ProjectNamespace);
                                        }
                                    }
                                    msgWriter.WriteEndElement();
                                }

                                msgWriter.WriteEndElement();
                            }
                        }

                        msgWriter.WriteEndElement();
                    }
                    msgWriter.WriteEndElement();
                }
            }
            msgWriter.WriteEndElement();
        }
        /// <summary>
        /// Returns normalization settings for one value: unmasked, with the common Date and
        /// DateTime formats. Masked is set only for a keyword-sourced FormField with a non-empty
        /// Mask whose keyword type has StoreMask set. Any other FormFieldBase, including one that
        /// is not a FormField, gets the defaults.
        /// </summary>
        private static ValueFormat GetValueFormat(FormFieldBase field, string dataSource)
        {
            ValueFormat format = new ValueFormat
            {
                Masked = false,
                NormalizedDateFormat = DateTimeFormat.Date,
                NormalizedDateTimeFormat = DateTimeFormat.DateTime
            };

            FormField dataField = field as FormField;
            if (dataField != null && dataField.FieldSource == FormFieldSource.Keyword)
            {
                if (!string.IsNullOrEmpty(dataField.Mask))
                {
                    // FieldSourceParameter holds the keyword type ID for keyword-sourced fields.
                    // It is converted and looked up in the data source's keyword types, and an
                    // unknown ID leaves the value unmasked.
                    long kwTypeID = Convert.ToInt64(dataField.FieldSourceParameter);
                    KeywordType kwType = KeywordType.GetKeywordTypes(dataSource).Find(kwTypeID);
                    if (kwType != null)
                    {
                        if (kwType.StoreMask)
                        {
                            format.Masked = true;
                        }
                    }
                }
            }
            return format;
        }

        /// <summary>
        /// Reads each child of the Fields element into the dictionary, keyed by template field ID.
        /// An element name is matched to a Field op item by exact canonical name, and through that
        /// op item to a top-level template field. Names that match neither are ignored.
        /// </summary>
        private void getFieldsDictionary(Dictionary<string, FieldValue> fieldValues, XmlNodeList fields)
        {
            foreach (XmlNode fieldNode in fields)
            {
                EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == fieldNode.LocalName && it.ObjectType == EISFieldType.Field);
                if (opItem != null)
                {
                    FormField field = _unityForm.Fields.FirstOrDefault(fld => fld.ID == opItem.ObjectName);
                    if (field != null)
                    {
                        // Dictionary.Add throws if two elements resolve to the same field ID, so a
                        // field repeated in a request fails the call.
                        fieldValues.Add(field.ID, WSPUnityFormsUtility.CreateFieldValue(field, fieldNode.InnerText));
                        // An element with empty text still stores a value but does not mark the op
                        // item available. A required field sent empty is therefore reported by
                        // validateParameters.
                        if (!string.IsNullOrEmpty(fieldNode.InnerText))
                        {
                            markOpItemAsAvailable(opItem.CanonicalName, EISFieldType.Field);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Checks errors during Unity Form storage.
        /// </summary>
        /// <param name="storeResult">Unity Store Form result.</param>
        private static void CheckForStorageErrors(StoreFormResult storeResult)
        {
            StringBuilder msgBuilder = new StringBuilder();
            msgBuilder.AppendLine("Unable to store UnityForm Data.");
            foreach (StorageError err in storeResult.StorageErrors)
            {
                foreach (string ruleName in err.BrokenRules)
                {
                    msgBuilder.AppendLine(string.Format("Field {0} : {1}", err.FieldID, ruleName));
                }
            }

            throw new Exception(msgBuilder.ToString());
        }
        /// <summary>
        /// Refreshes the inherited required-item dictionary and collects a message for every
        /// required op item still unmarked. It covers four kinds: fields, repeater containers,
        /// nested table containers and nested subtables. All messages are handed to CheckForErrors
        /// together.
        /// </summary>
        private void validateParameters()
        {
            updateRequiredItemDictionary();

            List<string> errorMessages = new List<string>();
            // An entry whose value is false means the item is required but no parser marked it
            // available during this request.
            CategoryHandlerBase.AppendValidationErrorMessages(_requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.Field && !kvp.Value)
                .Select(kv => kv.Key), EISFieldType.Field.ToString(), errorMessages);

            //Other errors arealso appended.
            CategoryHandlerBase.AppendValidationErrorMessages(_requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.RepeaterFieldContainer && !kvp.Value)
            .Select(kv => kv.Key), EISFieldType.RepeaterFieldContainer.ToString(), errorMessages);

            CategoryHandlerBase.AppendValidationErrorMessages(_requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.NestTableFieldContainer && !kvp.Value)
                .Select(kv => kv.Key), EISFieldType.NestTableFieldContainer.ToString(), errorMessages);

            CategoryHandlerBase.AppendValidationErrorMessages(_requiredItemsDictionary.Where(kvp => kvp.Key.ObjectType == EISFieldType.NestedTableInstance && !kvp.Value)
                .Select(kv => kv.Key), EISFieldType.NestedTableInstance.ToString(), errorMessages);

            CategoryHandlerBase.CheckForErrors(errorMessages);
        }

        #endregion

        #region create unform item helper methods
        /// <summary>
        /// Builds one NestedTableInstance per table named in the request. Collection names with
        /// "_Collection" removed are matched to container op items, and unknown names are skipped.
        /// A matched op item whose template table is missing raises InvalidOperationException. The
        /// rows are then parsed into the instance, and a table named twice has its rows merged into
        /// the first entry.
        /// </summary>
        private void createNestedTableLookup(Dictionary<string, NestedTableInstance> nestedTableDictionary, UnityFormDataAdapter dataAdapter, IEnumerable<NestedTableFormField> nestedTables, XmlNodeList nestedTableNodeList, bool isUpdate = false)
        {
            if (nestedTableNodeList != null)
            {
                foreach (XmlNode nestedTable in nestedTableNodeList)
                {
                    string nestedTableID = nestedTable.LocalName.Replace("_Collection", string.Empty);

                    EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == nestedTableID && it.ObjectType == EISFieldType.NestTableFieldContainer);
                    if (opItem != null)
                    {
                        NestedTableFormField nestedTableControl;
                        if (Meldanix.Common.Forms.UnityFormUtility.TryGetField(nestedTables, opItem.ObjectName, out nestedTableControl))
                        {
                            NestedTableInstance nestedTableInstance;
                            // If the adapter has no stored instance, as on create, an empty
                            // instance is started. On update, an existing instance keeps its
                            // stored rows and gets a deleted marker for each of them.
                            if (!dataAdapter.TryGetNestedTableInstance(nestedTableControl, out nestedTableInstance))
                            {
                                nestedTableInstance = new NestedTableInstance(nestedTableControl);
                            }
                            else if (isUpdate)
                            {
                                //Handle Deleted Items
                                var itemIds = nestedTableInstance.Items.Select(it => it.ID).ToList();

                                for (int idx = 0; idx < itemIds.Count; ++idx)
                                {
                                    nestedTableInstance.Items.Add(NestedTableItemInstance.CreateDeletedItem(nestedTableControl, itemIds[idx]));
                                }
                            }
                            // The same instance is passed as both the top and the current table,
                            // so its ItemIDCounter numbers this table's rows and any subtable rows
                            // alike.
                            populateTableInstanceItemsFromXmlNode(nestedTableInstance, nestedTableInstance, nestedTable);
                            // A second collection element for the same table has its rows appended
                            // to the entry already stored, rather than replacing it.
                            if (nestedTableDictionary.ContainsKey(nestedTableControl.ID))
                            {
                                nestedTableDictionary[nestedTableControl.ID].Items.AddRange(nestedTableInstance.Items);
                            }
                            else
                            {
                                nestedTableDictionary.Add(nestedTableControl.ID, nestedTableInstance);
                            }
                        }
                        else
                        {
                            throw new InvalidOperationException(string.Format("The specified nested table field '{0}' was not found on the form template.", nestedTableID));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns each repeater collection into a list of added items keyed by repeater ID. On
        /// update, the stored rows are listed first as deleted items, and new IDs continue after
        /// the largest stored ID. Example: stored IDs 2 and 7 give new items 8, 9 and so on. On
        /// create, IDs start at 1.
        /// </summary>
        private void createRepeaterFieldList(Dictionary<string, List<RepeaterItem>> repeaterFields, XmlNodeList repeatersElementList, bool forUpdate, UnityFormDataAdapter dataAdapter)
        {
            foreach (XmlNode repeaterNode in repeatersElementList)
            {
                string repeaterName = repeaterNode.LocalName.Replace("_Collection", string.Empty);

                EISGatewayOpItem rptrOpItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == repeaterName && it.ObjectType == EISFieldType.RepeaterFieldContainer);
                if (rptrOpItem != null)
                {
                    // A matched op item whose template repeater is missing is skipped without
                    // error, unlike the nested table case, which throws.
                    RepeaterFormField repeater = _unityForm.Repeaters.FirstOrDefault(rp => rp.ID == rptrOpItem.ObjectName);
                    List<RepeaterItem> rptrItems = new List<RepeaterItem>();
                    if (repeater != null)
                    {
                        long itemIDCont = 0;
                        if (forUpdate)
                        {
                            long existingItemCount = 0;
                            IEnumerable<RepeaterItem> existingItems = null;
                            if (dataAdapter.TryGetRepeaterItems(repeater, out existingItemCount, out existingItems))
                            {
                                // The existing item chosen by FindMax on ID seeds the counter.
                                // When there is none, the counter stays at 0 and new IDs start at
                                // 1.
                                var maxItem = existingItems.FindMax(rpItem => rpItem.ID);
                                if (maxItem != null)
                                {
                                    itemIDCont = maxItem.ID;
                                }

                                if (existingItems.Any())
                                {
                                    //Handle Deleted Items
                                    foreach (var rptItem in existingItems)
                                    {
                                        var rptrItemToDelete = RepeaterItem.CreateDeletedItem(repeater, rptItem.ID, rptItem.RecordNum);
                                        rptrItems.Add(rptrItemToDelete);
                                    }
                                }
                            }
                        }

                        // The counter now holds the first free ID, whether it was left at 0 or set
                        // to the largest existing ID.
                        itemIDCont++;

                        foreach (XmlNode repeaterChildNode in repeaterNode.ChildNodes)
                        {
                            List<RepeaterFieldValue> rptrFVs = new List<RepeaterFieldValue>();
                         
                                    // Every child element of the collection becomes one added
                                    // item, even one with no recognized fields. Each grandchild is
                                    // matched to a Field op item by exact local name.
                                    foreach (XmlNode rptrFieldNode in repeaterChildNode.ChildNodes)
                                    {
                                        EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(it => it.CanonicalName == rptrFieldNode.LocalName && it.ObjectType == EISFieldType.Field);
                                        if (opItem != null)
                                        {
                                            // get field and get field value template
                                            FormField field = repeater.Fields.FirstOrDefault(fld => fld.ID == opItem.ObjectName);
                                            RepeaterFieldValue fieldValue = new RepeaterFieldValue();
                                            fieldValue.Field = field;
                                            fieldValue.Value = WSPUnityFormsUtility.CreateFieldValue(field, rptrFieldNode.InnerText);
                                            rptrFVs.Add(fieldValue);
                                        }
                                    }

                                    // The repeater container counts as supplied only if some item
                                    // carried at least one recognized field.
                                    if (rptrFVs.Count > 0)
                                    {
                                        markOpItemAsAvailable(rptrOpItem.CanonicalName, EISFieldType.RepeaterFieldContainer);
                                    }

                                    rptrItems.Add(RepeaterItem.CreateAddedItem(repeater, itemIDCont, rptrFVs));
                                    itemIDCont++;
                            
                        }
                        // repeaterFields.Add throws if the same repeater appears twice in one
                        // request.
                        repeaterFields.Add(repeater.ID, rptrItems);
                    }
                }
            }
        }

        /// <summary>
        /// Recursively turns each child element of a collection node into an added row, with a
        /// subtable built from a matching nested subtable collection. Row IDs come from the top
        /// instance's counter, so parent and subtable rows share one sequence.
        /// </summary>
        private void populateTableInstanceItemsFromXmlNode(NestedTableInstance topTableInstance, NestedTableInstance tableInstance, XmlNode nestedTableNode, bool isChildTable = false)
        {
            topTableInstance.VerifyArgumentNotNull("topTableInstance");
            tableInstance.VerifyArgumentNotNull("tableInstance");
            NestedTableFormField nestedTableField = tableInstance.NestedTableField;

            if (nestedTableField != null)
            {
                XmlNodeList itemNodes = nestedTableNode.ChildNodes;
                if (itemNodes != null)
                {
                    foreach (XmlNode itemElement in itemNodes)
                    {

                        // Post-increment takes the current counter and then advances it. The
                        // parent row's ID is taken before recursion, so with the counter at 4 and
                        // two rows each holding one subtable row, the IDs are 4, 5, 6 and 7.
                        var itemID = topTableInstance.ItemIDCounter++;
                        List<RepeaterFieldValue> fieldValues = new List<RepeaterFieldValue>();

                        XmlNode childTableItemNode = null;
                        foreach (XmlNode fieldNode in itemElement.ChildNodes)
                        {
                            EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(op => op.ObjectType == EISFieldType.Field && op.CanonicalName == fieldNode.LocalName);
                            if (opItem != null)
                            {
                                RepeaterFieldValue fieldValue = new RepeaterFieldValue();
                                FormField field;
                                // Op items whose ObjectName is not a field of this table are
                                // ignored, so a row keeps only values that belong to its own
                                // table.
                                if (Meldanix.Common.Forms.UnityFormUtility.TryGetField(nestedTableField.Fields, opItem.ObjectName, out field))
                                {
                                    fieldValue.Field = field;
                                    fieldValue.Value = WSPUnityFormsUtility.CreateFieldValue(field, fieldNode.InnerText);
                                    fieldValues.Add(fieldValue);
                                }
                            }

                            // A child element whose name minus "_Collection" matches a
                            // NestedTableInstance op item is taken as this row's subtable. If
                            // several match, the last one seen is used.
                            if (CurrentOperation.OpItems.Find(op => op.ObjectType == EISFieldType.NestedTableInstance && op.CanonicalName == fieldNode.LocalName.Replace(Collection, string.Empty)) != null)
                            {
                                childTableItemNode = fieldNode;
                            }
                        }

                        // Availability is marked by the table's ID, as a subtable at child level
                        // or as a table container at top level, but only for rows that carried at
                        // least one field value.
                        if (fieldValues.Count > 0)
                        {
                            if (isChildTable)
                            {
                                markOpItemAsAvailableWithObjectName(nestedTableField.ID, EISFieldType.NestedTableInstance);
                            }
                            else
                            {
                                markOpItemAsAvailableWithObjectName(nestedTableField.ID, EISFieldType.NestTableFieldContainer);

                            }
                        }

                        NestedTableItemInstance newItem = null;
                        NestedTableInstance childTable = null;

                        // A subtable is built only when the template defines a child table and the
                        // row supplied a subtable collection. Otherwise the row is added with no
                        // child table.
                        if (nestedTableField.ChildNestedTable != null && childTableItemNode != null)
                        {
                            childTable = new NestedTableInstance(nestedTableField.ChildNestedTable);
                            populateTableInstanceItemsFromXmlNode(topTableInstance, childTable, childTableItemNode, isChildTable: true);
                        }

                        // A null result from CreateAddedItem is skipped rather than added as a
                        // row.
                        newItem = NestedTableItemInstance.CreateAddedItem(nestedTableField, itemID, fieldValues, childTable);
                        if (newItem != null)
                        {
                            tableInstance.Items.Add(newItem);
                        }

                    }
                }
            }
            else
            {
                // Reached when the instance passed in has no NestedTableField, so its rows cannot
                // be matched to template fields.
                throw new InvalidOperationException("Unable to access the table field on the specified table instance.");
            }
        }
        #endregion
    }
}
