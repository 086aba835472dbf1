using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using Meldanix.Common.Core.Integrations.Exceptions;
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView;
using Meldanix;

namespace Meldanix.Integrations.WebServicesPublishing.Core
{
    internal class WorkviewHandlerBase : CategoryHandlerBase
    {
        #region Constants
        private const string WorkViewAttributes = "Attributes";
        private const string WorkViewCreateData = "WorkViewCreateData";
        private const string WorkViewReadData = "WorkViewReadData";
        private const string WorkViewDeleteData = "WorkViewDeleteData";
        private const string WorkViewUpdateData = "WorkViewUpdateData";
        private const string WorkViewExecuteData = "WorkViewExecuteData";
        private const string WorkViewObjectID = "workviewObjectID";
        private const string WorkViewUserConstraints = "UserConstraints";
        private const string DisplayColumns = "DisplayColumns";
        private const string Value = "Value";
        private const string Operator = "Operator";
        private const string Connector = "Connector";
        #endregion

        #region Constructor
        public WorkviewHandlerBase(Session session, EISGatewayOperation operation, string projectNamespace)
            : base(session, operation, projectNamespace)
        {
            // A null operation leaves ActionType at 0 without throwing, and ExecuteOperation then
            // returns an empty string because CurrentOperation is null.
            ActionType = (EISActionType)(operation?.ActionType ?? 0);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Executes the operation defined in the IDM delegate
        /// </summary>
        /// <param name="inputXml"></param>
        /// <returns></returns>
        public override string ExecuteOperation(string inputXml)
        {
            string operationOutput = string.Empty;
            // With no current operation the method returns an empty string instead of throwing.
            if (CurrentOperation != null)
            {
                switch (ActionType)
                {
                    //for CreateObject
                    case EISActionType.Insert:
                        operationOutput = workviewCreateObject(inputXml);
                        break;

                    //for DeleteObject
                    case EISActionType.Delete:
                        operationOutput = workviewDeleteObject(inputXml);
                        break;

                    //for ReadObject
                    case EISActionType.Index:
                        operationOutput = workviewReadObject(inputXml);
                        break;

                    //for UpdateObject
                    case EISActionType.Update:
                        operationOutput = workviewUpdateObject(inputXml);
                        break;
                    //for ExecuteFilter
                    case EISActionType.Execute:
                        operationOutput = workviewExecuteFilter(inputXml);
                        break;

                    default:
                        // Upsert and any other action fall through to this error. The same rule is
                        // repeated in GetRequestSchema and GetResponseSchema, which keeps the
                        // schemas and the execution in step.
                        throw new Exception(string.Format("Operation {0} not supported in {1} category.", ActionType, CurrentOperation.ObjectType));
                }
            }

            return operationOutput;
        }

        /// <summary>
        /// Executes the filter specified in the IDM delegate.
        /// Inputs accepted as user constraints.
        /// Sample input xml in the WSP Sample Application Configuration Guide page, 16.
        /// Output is returned as set of outputs for the Display Columns defined in the filter.
        /// </summary>
        /// <param name="inputXml"></param>
        /// <returns></returns>
        private string workviewExecuteFilter(string inputXml)
        {
            //Load input xml. Same xml is used for the _inputXPathNavigator variable in the base class.
            //But you cannot find nodes with colons in them using XPath. Also, this method gives validations for invalid namespace.
            //Hence, loading again.
            var inputDocument = new XmlDocument();
            // The request is parsed again into an XmlDocument here so that prefixed element names
            // can be found through a namespace manager and a wrong namespace is rejected. Every
            // operation below repeats this load, so the checks stay the same across create, read,
            // update, delete and filter.
            SecureXmlDocument.SecureLoadXml(inputDocument, inputXml);
            var nsMgr = new XmlNamespaceManager(inputDocument.NameTable);
            // The prefix ns0 is local to this lookup and only has to match the XPath strings
            // below. The namespace it maps to must equal ProjectNamespace, or no node will match.
            nsMgr.AddNamespace("ns0", ProjectNamespace);

            // Check for invalid root node
            if (inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName, nsMgr) == null)
            {
                throw new MissingRequiredValueException("Invalid root node or namespace.");
            }

            long filterId = CurrentOperation.ObjectID;
            // The filter is loaded from the operation's own ObjectID, not from WVClassID. For this
            // action type the delegate's object is the filter itself.
            IFilter wvFilter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(_session, filterId, false);
            EISServiceUtil.VerifyArgumentNotNull(wvFilter, "WorkView Filter", filterId);

            var userConstraints = new List<IFilterQueryConstraintProps>();

            //Construct User Constraints from the input xml. This node is optional.
            //When provided, needs atleast one definition column - UserConstraintValue.
            //Operator and Connector are optional. Defaults to '=' and 'And' respectively.
            var constraintsNode = inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName
                        + "/ns0:" + WorkViewExecuteData + "/ns0:" + WorkViewUserConstraints, nsMgr);
            if (constraintsNode != null)
            {
                foreach (XmlNode nodeList in constraintsNode.ChildNodes)
                {
                    foreach (XmlNode constr in nodeList)
                    {
                        // A child element whose local name matches no FilterUserConstraint op item
                        // is ignored without an error. Only names that come from the generated
                        // schema take effect.
                        EISGatewayOpItem opItem = CurrentOperation.OpItems.Find(opitem => opitem.ObjectType == EISFieldType.FilterUserConstraint
                                    && opitem.CanonicalName == constr.LocalName);

                        if (opItem != null)
                        {
                            string value = string.Empty;
                            // Operator and connector defaults apply when their nodes are absent or
                            // empty. For example, <Last_Name><Value>Smith</Value></Last_Name>
                            // becomes Last_Name Equal "Smith" joined with And.
                            var filterOperator = wvOperator.Equal;
                            var connector = wvConnector.And;

                            var valueNode = constr.SelectSingleNode("ns0:" + Value, nsMgr);
                            if (valueNode != null && !string.IsNullOrEmpty(valueNode.InnerText))
                            {
                                value = valueNode.InnerText;
                            }

                            var operatorNode = constr.SelectSingleNode("ns0:" + Operator, nsMgr);
                            // Enum.TryParse without the ignore-case flag is case-sensitive. The
                            // text must match a wvOperator member name exactly, or the request
                            // fails with BadRequest.
                            if (operatorNode != null && !string.IsNullOrEmpty(operatorNode.InnerText)
                                && !Enum.TryParse(operatorNode.InnerText, out filterOperator))
                            {
                                throw new BadRequestException("Invalid operator specified: " + operatorNode.InnerText + ".");
                            }


                            var connectorNode = constr.SelectSingleNode("ns0:" + Connector, nsMgr);
                            if (connectorNode != null && !string.IsNullOrEmpty(connectorNode.InnerText))
                            {
                                connector = getConnector(connectorNode.InnerText);
                            }

                            // Add the user constraints to the list only if the value is not empty, else skip the property
                            if (!string.IsNullOrEmpty(value))
                            {
                                //add to available nodes list
                                markOpItemAsAvailable(constr.LocalName, EISFieldType.FilterUserConstraint);

                                // Grouping is always None, so the caller cannot group conditions.
                                // Constraints combine in document order through their connectors.
                                userConstraints.Add(new FilterQueryConstraintProps(
                                                                                    opItem.ObjectName,
                                                                                    filterOperator,
                                                                                    value,
                                                                                    connector,
                                                                                    wvGrouping.None));
                            }
                        }
                    }
                }
            }

            //validate if required parameters are present
            validateParameters();

            // The filter only runs once validation has passed, so a request with missing required
            // values never reaches the data store.
            IQueryResults queryResults = WSPWorkviewUtility.ExecuteFilter(_session, wvFilter, userConstraints);

            // create the xml output for the response
            var stringWriter = new StringBuilder();
            var xmlWriterSettings = new XmlWriterSettings();
            // The declaration is omitted because the string is embedded in a larger response,
            // where a second XML declaration would be invalid.
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (var replywriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);

                // The Response/Result wrapper names must stay in step with
                // generateResponseSequenceForExecuteFilter, or replies will not match the
                // published schema.
                writeFilterResponse(replywriter, queryResults, wvFilter);

                replywriter.WriteEndElement();
                replywriter.WriteEndElement();
            }

            return stringWriter.ToString();
        }

        /// <summary>
        /// Update Existing WorkView Object data.
        /// Input type for the create object operation.
        /// Input holds workviewObjectID and Attributes Node. The "Attribute" node should be created from the 'Attribute' OpItem.
        /// Errors/Custom Messages are raised for operator/delegate mapping mismatches. Update cannot be done if request input is erroneous.
        /// </summary>
        /// <param name="inputXml"></param>
        /// <returns></returns>
        private string workviewUpdateObject(string inputXml)
        {
            long objectId = 0;
            var attributeValList = new AttributeValueList();

            //Load input xml. Same xml is used for the _inputXPathNavigator variable in the base class.
            //But you cannot find nodes with colons in them using XPath. Also, this method gives validations for invalid namespace.
            //Hence, loading again.
            var inputDocument = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(inputDocument, inputXml);
            var nsMgr = new XmlNamespaceManager(inputDocument.NameTable);
            nsMgr.AddNamespace("ns0", ProjectNamespace);

            // Check for invalid root node
            if (inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName, nsMgr) == null)
            {
                throw new MissingRequiredValueException("Invalid root node or namespace.");
            }

            // Gets the Workview Object Id to Update
            var objectNode = inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName
                        + "/ns0:" + WorkViewUpdateData + "/ns0:" + WorkViewObjectID, nsMgr);
            if (objectNode != null)
            {
                // A value that fails to parse leaves objectId at 0, so non-numeric text and an
                // explicit 0 are both reported as a missing ID by the check below.
                long.TryParse(objectNode.InnerText, out objectId);
            }

            if (objectId == 0)
            {
                throw new MissingRequiredValueException("Workview Object ID not found.");
            }

            // gets all custom attributes specified in the input request and creates an attribute list for update.
            var attributesNode = inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName
                        + "/ns0:" + WorkViewUpdateData + "/ns0:" + WorkViewAttributes, nsMgr);
            if (attributesNode != null)
            {
                // The class comes from WVClassID. An update can only target objects of the class
                // configured on the delegate, whatever ID the caller sends.
                IClass wvClass = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session, WVClassID);

                // Building the list also runs required-field validation. A request that lacks a
                // required attribute throws before any update is attempted.
                attributeValList = createWVAttributeList(wvClass, attributesNode);

                // updates the object with the id specified in the input
                WSPWorkviewUtility.UpdateWorkviewObject(_session, objectId, wvClass, attributeValList);
            }
            else
            {
                // An update with no Attributes node is rejected rather than treated as a no-op.
                throw new BadRequestException("Attributes node not found.");
            }

            // create the xml output for the response
            var stringWriter = new StringBuilder();
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (var replywriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                // The result is the literal true. Failures surface as exceptions, never as false,
                // which matches the boolean response schema.
                replywriter.WriteValue(true);
                replywriter.WriteEndElement();
                replywriter.WriteEndElement();
            }

            return stringWriter.ToString();
        }

        /// <summary>
        /// Read Existing WorkViewObject data.
        /// Input type = Workview Object ID.
        /// Read operation is used to capture workview object data.
        /// Output defines the list of text type attributes used by the class (excludes parent data)
        /// </summary>
        /// <param name="inputXml"></param>
        /// <returns></returns>
        private string workviewReadObject(string inputXml)
        {
            //Load input xml. Same xml is used for the _inputXPathNavigator variable in a base class.
            //But you cannot find nodes with colons in them using XPath. Also, this method gives validations for invalid namespace.
            //Hence, loading again.
            var inputDocument = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(inputDocument, inputXml);
            var nsMgr = new XmlNamespaceManager(inputDocument.NameTable);
            nsMgr.AddNamespace("ns0", ProjectNamespace);

            // Check for invalid root node
            if (inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName, nsMgr) == null)
            {
                throw new MissingRequiredValueException("Invalid root node or namespace.");
            }

            //Gets the workview object id from the input xml
            var objectNode = inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName
                        + "/ns0:" + WorkViewReadData + "/ns0:" + WorkViewObjectID, nsMgr);
            long workviewObjectId = 0;
            if (objectNode != null)
                long.TryParse(objectNode.InnerText, out workviewObjectId);

            if (workviewObjectId == 0)
            {
                throw new MissingRequiredValueException("Workview Object ID not found.");
            }

            IClass wvClass = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session, WVClassID);
            // Only column data is requested through GetObjectFlags.Columns. The reply lists
            // attribute values only.
            IObject wvObject = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IObjectProvider>().GetObject(_session, wvClass,
                                                                                                                                workviewObjectId, GetObjectFlags.Columns);

            if (wvObject == null)
                throw new Exception(string.Format("Unable to retrieve workview object with ID '{0}'", workviewObjectId));

            IAttributeValueList attributeValList = wvObject.AttributeValues;

            // create the xml output for the response
            var stringWriter = new StringBuilder();
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (var replywriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                replywriter.WriteStartElement(WorkViewAttributes, ProjectNamespace);
                // The output walks the configured Attribute op items, not the object's values.
                // Every configured attribute yields an element, and values the object lacks are
                // written as empty text.
                foreach (EISGatewayOpItem attrOpItem in CurrentOperation.OpItems.Where(op => op.ObjectType == EISFieldType.Attribute))
                {
                    //opItems defined in input schema may not be present in class attributeValueList, hence null check is performed.
                    IAttributeValue wvAttr = attributeValList.FindByAttributeName(attrOpItem.ObjectName);
                    string wvAttrValue = string.Empty;
                    if (wvAttr != null && wvAttr.Value != null)
                        wvAttrValue = wvAttr.Value;

                    CreateXmlNode(replywriter, attrOpItem.CanonicalName, wvAttrValue, ProjectNamespace);
                }
                // Three end calls close Attributes, Result and Response, in reverse order of the
                // three start calls above.
                replywriter.WriteEndElement();
                replywriter.WriteEndElement();
                replywriter.WriteEndElement();
            }

            return stringWriter.ToString();
        }

        /// <summary>
        /// Delete Existing WorkView Object.
        /// Input defines the object id of WorkView to be deleted.
        /// Output returns true if deletion was successful and false for unsuccessful transactions
        /// </summary>
        /// <param name="inputXml"></param>
        /// <returns></returns>
        private string workviewDeleteObject(string inputXml)
        {
            long objectId = 0;

            //Load input xml. Same xml is used for the _inputXPathNavigator variable in a base class.
            //But you cannot find nodes with colons in them using XPath. Also, this method gives validations for invalid namespace.
            //Hence, loading again.
            var inputDocument = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(inputDocument, inputXml);
            var nsMgr = new XmlNamespaceManager(inputDocument.NameTable);
            nsMgr.AddNamespace("ns0", ProjectNamespace);

            // Check for invalid root node
            if (inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName, nsMgr) == null)
            {
                throw new MissingRequiredValueException("Invalid root node or namespace.");
            }

            // Get ObjectId of Workview Object to be deleted.
            var objectNode = inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName
                        + "/ns0:" + WorkViewDeleteData + "/ns0:" + WorkViewObjectID, nsMgr);
            if (objectNode != null)
            {
                // An ID that does not parse becomes 0 and is rejected below before any delete is
                // attempted.
                long.TryParse(objectNode.InnerText, out objectId);
            }

            if (objectId == 0)
            {
                throw new MissingRequiredValueException("Workview Object ID not found.");
            }

            // The delete is scoped to WVClassID together with the object ID.
            WSPWorkviewUtility.DeleteObject(_session, WVClassID, objectId);

            // create the xml output for the response
            var stringWriter = new StringBuilder();
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (var replywriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                // True is written unconditionally. A failed delete shows up only as an exception
                // from the call above.
                replywriter.WriteValue(true);
                replywriter.WriteEndElement();
                replywriter.WriteEndElement();
            }

            return stringWriter.ToString();
        }

        /// <summary>
        /// Creates a new WorkView Object.
        /// Input type for the create object operation.
        /// Input attribute data should be provided in the form of IDM OpItems.
        /// "Attribute" should be selected to capture the text type attributes of the workview object.
        /// The "Attribute" node should be created from the 'Attribute' OpItem.
        /// Errors/Custom Messages are raised for operator/delegate mapping mismatches. Create cannot be done if request input is erroneous.
        /// </summary>
        /// <param name="inputXml"></param>
        /// <returns></returns>
        private string workviewCreateObject(string inputXml)
        {
            long objectId = 0;
            var attributeValueList = new AttributeValueList();

            //Load input xml. Same xml is used for the _inputXPathNavigator variable in the base class.
            //But you cannot find nodes with colons in them using XPath. Also, this method gives validations for invalid namespace.
            //Hence, loading again.
            var inputDocument = new XmlDocument();
            SecureXmlDocument.SecureLoadXml(inputDocument, inputXml);
            var nsMgr = new XmlNamespaceManager(inputDocument.NameTable);
            nsMgr.AddNamespace("ns0", ProjectNamespace);

            // Check for invalid root node
            if (inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName, nsMgr) == null)
            {
                throw new MissingRequiredValueException("Invalid root node or namespace.");
            }

            // gets all custom custom attributes specified in the input request and creates the attribute list.
            var attributesNode = inputDocument.SelectSingleNode("//ns0:" + CurrentOperation.CanonicalName
                            + "/ns0:" + WorkViewCreateData + "/ns0:" + WorkViewAttributes, nsMgr);
            if (attributesNode != null)
            {
                IClass wvClass = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().FromID(_session, WVClassID);

                // Validation of required attributes happens inside this call, before the object is
                // created.
                attributeValueList = createWVAttributeList(wvClass, attributesNode);

                // creates an object for the class specified in the input
                objectId = WSPWorkviewUtility.CreateWorkviewObject(_session, wvClass, attributeValueList);
            }
            else
            {
                throw new BadRequestException("Attributes node not found.");
            }

            // create the xml output for the response
            var stringWriter = new StringBuilder();
            var xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.OmitXmlDeclaration = true;
            using (var replywriter = XmlWriter.Create(stringWriter, xmlWriterSettings))
            {
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Response", ProjectNamespace);
                replywriter.WriteStartElement(CurrentOperation.CanonicalName + "Result", ProjectNamespace);
                // WriteValue on a long emits its invariant decimal form, for example 50.
                replywriter.WriteValue(objectId);
                replywriter.WriteEndElement();
                replywriter.WriteEndElement();
            }

            return stringWriter.ToString();
        }

        /// <summary>
        /// Creates an AttributeValueList for a given class using the workview custom attributes specified in the input.
        /// </summary>
        /// <param name="attributesNode"></param>
        /// <returns></returns>
        private AttributeValueList createWVAttributeList(IClass wvClass, XmlNode attributesNode)
        {
            // Builds one value per child element of Attributes, keyed by the Attribute op item
            // whose canonical name matches the element name.
            AttributeValueList attributeValueList = new AttributeValueList();

            // A null class, for example from an unknown WVClassID, fails here with the class ID in
            // the message, before any element is read.
            EISServiceUtil.VerifyArgumentNotNull(wvClass, "WorkView Class", WVClassID);

            ICoreObjectList<IAttribute> wvAttributes = wvClass.Attributes;

            if (attributesNode != null)
            {
                foreach (XmlNode attrNode in attributesNode.ChildNodes)
                {
                    // Elements are matched by local name only, so the prefix used by the caller
                    // does not matter.
                    EISGatewayOpItem opitem = CurrentOperation.OpItems.Find(it => it.CanonicalName == attrNode.LocalName &&
                                           it.ObjectType == EISFieldType.Attribute);

                    // An element that has no matching op item gets ID 0. The attribute lookup
                    // below then decides whether the request fails.
                    long attributeId = opitem?.ObjectID ?? 0;

                    string attributeValue = string.Empty;
                    // Only non-blank text counts as supplying the attribute. Whitespace-only text
                    // does not mark a required attribute as present.
                    if (!string.IsNullOrWhiteSpace(attrNode?.InnerText) && attributeId != 0)
                    {
                        attributeValue = attrNode.InnerText;
                        markOpItemAsAvailable(attrNode.LocalName, EISFieldType.Attribute);
                    }

                    // The attribute must belong to the class's own attribute list. An op item that
                    // points at an attribute of another class causes an exception.
                    IAttribute wvAttribute = wvAttributes.Find(attributeId);

                    if (wvAttribute == null)
                        throw new Exception(string.Format("Could not find the attribute with id '{0}'", attributeId));

                    // Blank elements are still added, with an empty value. Sending an empty
                    // element therefore writes an empty value rather than leaving the attribute
                    // out.
                    IAttributeValue tempAttributeValue = AttributeValue.CreateAttributeValue(_session, wvAttribute, attributeValue);

                    attributeValueList.Add(tempAttributeValue);
                }
            }

            //validate if required parameters are present
            validateParameters();

            return attributeValueList;
        }

        /// <summary>
        /// Write the xml output for the FilterResponse from the execution of a workview filter
        /// </summary>
        /// <param name="replywriter"></param>
        /// <param name="results">IQueryResults</param>
        /// <param name="wvFilter">IFilter</param>
        private void writeFilterResponse(XmlWriter replywriter, IQueryResults results, IFilter wvFilter)
        {

            // The collection element is always written, even when the query returns no rows. In
            // that case it is empty.
            replywriter.WriteStartElement("DisplayColumns_Collection", ProjectNamespace);

            foreach (IViewData row in results)
            {
                // One row element is written per result row. Its name joins DisplayColumns and the
                // canonical name, for example DisplayColumnsSampleFilter.execute.
                replywriter.WriteStartElement(DisplayColumns + CurrentOperation.CanonicalName, ProjectNamespace);

                // Get all the Display Columns from the input schema by going through the Attribute OpItems.

                foreach (IFilterViewAttribute viewattribute in wvFilter.ViewAttributes)
                {
                    // The match is on DataAddress with an exact, case-sensitive comparison. The
                    // schema builder compares ignoring case, so a name that differs only in case
                    // appears in the schema but is left out here.
                    EISGatewayOpItem attrOpItem = CurrentOperation.OpItems.Find(opitem => opitem.ObjectType == EISFieldType.DisplayColumn
                                    && opitem.ObjectName == viewattribute.DataAddress);

                    if (attrOpItem != null)
                    {
                        var value = string.Empty;
                        // get current data row of the query result
                        object fieldValue = row.GetFieldValueBy(viewattribute.DataAddress);
                        // obtain the node contents
                        if (fieldValue != null)
                        {
                            // Null field values become empty elements, so every matched column
                            // appears in every row.
                            value = fieldValue.ToString();
                        }

                        // create the xml output for the node
                        CreateXmlNode(replywriter, attrOpItem.CanonicalName, value, ProjectNamespace);
                    }
                }

                replywriter.WriteEndElement();
            }

            replywriter.WriteEndElement();
        }


        /// <summary>
        /// Helper method to return the wvConnector value for the string passed
        /// </summary>
        /// <param name="connector">string</param>
        /// <returns>wvConnector value</returns>
        private static wvConnector getConnector(string connector)
        {
            // The connector is compared ignoring case and culture. Only And and Or are accepted,
            // and any other text throws BadRequest.
            if (string.Equals(connector, "And", StringComparison.InvariantCultureIgnoreCase))
            {
                return wvConnector.And;
            }
            else if (string.Equals(connector, "Or", StringComparison.InvariantCultureIgnoreCase))
            {
                return wvConnector.Or;
            }
            else
            {
                throw new BadRequestException("Invalid connector specified: " + connector + ".");
            }
        }

        #endregion

        #region Pubilc Properties

        /// <summary>
        /// Sets the WVClassID property with the objectID in the delegate.
        /// Based on the IDM input enum, the objectID could be the Claass or the Folder ID.
        /// </summary>
        public long WVClassID
        {
            get
            {
                // Upsert is not handled by ExecuteOperation. For every action handled there, the
                // class ID is the operation's ObjectID.
                if (ActionType == EISActionType.Upsert)
                    return CurrentOperation.SubObjectID;
                else
                    return CurrentOperation.ObjectID;
            }
        }

        /// <summary>
        /// Set once in the constructor. A null operation becomes action 0.
        /// </summary>
        public EISActionType ActionType { get; private set; }
        #endregion

        #region GetSchema

        /// <summary>
        /// Gets a definition of the required request format for the chosen syncpush webservice.
        /// </summary>
        public override XmlSchema GetRequestSchema()
        {
            var operation = new XmlSchema();
            // Define global Schema Attributes.
            operation.TargetNamespace = ProjectNamespace;
            // Qualified form means nested elements must carry the target namespace. The request
            // parsers rely on this when they look up every step with the ns0 prefix.
            operation.ElementFormDefault = XmlSchemaForm.Qualified;

            var requestElement = new XmlSchemaElement();
            requestElement.Name = CurrentOperation.CanonicalName;

            var requestComplexType = new XmlSchemaComplexType();

            // Every supported action replaces this null before it is used. Unsupported actions
            // throw in the default branch.
            XmlSchemaSequence requestSequence = null;

            switch (ActionType)
            {
                //for CreateObject
                case EISActionType.Insert:
                    requestSequence = generateSequenceForCreateObject();
                    break;

                //for DeleteObject
                case EISActionType.Delete:
                    requestSequence = generateSequenceForDeleteObject();
                    break;

                //for ReadObject
                case EISActionType.Index:
                    requestSequence = generateSequenceForReadObject();
                    break;

                //for UpdateObject
                case EISActionType.Update:
                    requestSequence = generateSequenceForUpdateObject();
                    break;
                //for ExecuteFilter
                case EISActionType.Execute:
                    requestSequence = generateSequenceForExecuteFilter();
                    break;

                default:
                    throw new Exception(string.Format("Operation {0} not supported in {1} category.", ActionType, CurrentOperation.ObjectType));
            }
            requestComplexType.Particle = requestSequence;
            requestElement.SchemaType = requestComplexType;
            operation.Items.Add(requestElement);

            return operation;
        }

        /// <summary>
        /// Generate an XML sequence schema for the user inputs for operation Execute.
        /// The op item used is ObjectType.FilterUserConstraint
        /// <para>Example input </para>
        /// <para><ns0:SampleFilter.execute></para>
        /// <para><ns0:SampleFilter.execute_WorkViewExecuteData></para>
        /// <para><UserConstraints></para>
        /// <para><Last_Name><Value>Smith</Value></Last_Name></para>
        /// <para><Status><Value><Operator><Connector></para>
        /// <para></UserConstraints></para>
        /// <para></ns0:SampleFilter.execute_WorkViewExecuteData></para>
        /// <para></ns0:SampleFilter.execute></para>
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateSequenceForExecuteFilter()
        {
            var userInputSequence = new XmlSchemaSequence();

            // <Operation>_WorkViewExecuteData
            var executeDataElem = new XmlSchemaElement();
            executeDataElem.Name = WorkViewExecuteData;

            var executeDataElemComplexType = new XmlSchemaComplexType();
            var executeDataElemSequence = new XmlSchemaSequence();

            // <UserConstraints>
            addFilterUserConstraints(executeDataElemSequence);

            executeDataElemComplexType.Particle = executeDataElemSequence;
            executeDataElem.SchemaType = executeDataElemComplexType;

            // <Operation>
            userInputSequence.Items.Add(executeDataElem);

            return userInputSequence;
        }

        /// <summary>
        /// Generate an XML sequence schema for the user inputs for operation Update.
        /// The Workview custom attributes are obtained and sequenced in a separate method addAttributesForCreateUpdate.
        /// <para>Example input </para>
        /// <para><ns0:SampleAttribute.update></para>
        /// <para><ns0:SampleAttribute.update_WorkViewUpdateData></para>
        /// <para><workviewObjectID>50</workviewObjectID></para>
        /// <para><Attributes></para>
        /// <para><First_Name>John</First_Name></para>
        /// <para><Last_Name>Smith</Last_Name></para>
        /// <para></Attributes></para>
        /// <para></ns0:SampleAttribute.update_WorkViewUpdateData></para>
        /// <para></ns0:SampleAttribute.update></para>
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateSequenceForUpdateObject()
        {
            var userInputSequence = new XmlSchemaSequence();

            // <Operation>_WorkViewUpdateData
            var updateDataElem = new XmlSchemaElement();
            updateDataElem.Name = WorkViewUpdateData;

            var updateDataElemComplexType = new XmlSchemaComplexType();
            var updateDataElemSequence = new XmlSchemaSequence();

            // <workviewObjectID>
            updateDataElemSequence.Items.Add(new XmlSchemaElement()
            {
                Name = WorkViewObjectID,
                SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
            });

            // <Attributes>
            addAttributesForCreateUpdate(updateDataElemSequence);

            updateDataElemComplexType.Particle = updateDataElemSequence;
            updateDataElem.SchemaType = updateDataElemComplexType;

            // <Operation>
            userInputSequence.Items.Add(updateDataElem);

            return userInputSequence;
        }

        /// <summary>
        /// Generate an XML sequence schema for the user inputs for operation Read.
        /// <para>Example input </para>
        /// <para><ns0:SampleAttribute.index></para>
        /// <para><ns0:SampleAttribute.index_WorkViewReadData></para>
        /// <para><workviewObjectID>120</workviewObjectID></para>
        /// <para></ns0:SampleAttribute.index_WorkViewReadData></para>
        /// <para></ns0:SampleAttribute.index></para>
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateSequenceForReadObject()
        {
            var readInputSequence = new XmlSchemaSequence();

            // <Operation>_WorkViewReadData
            var readDataElem = new XmlSchemaElement();
            readDataElem.Name = WorkViewReadData;

            var readDataElemComplexType = new XmlSchemaComplexType();
            var readDataElemSequence = new XmlSchemaSequence();

            // <workviewObjectID>
            readDataElemSequence.Items.Add(new XmlSchemaElement()
            {
                Name = WorkViewObjectID,
                SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
            });


            readDataElemComplexType.Particle = readDataElemSequence;
            readDataElem.SchemaType = readDataElemComplexType;

            // <Operation>
            readInputSequence.Items.Add(readDataElem);

            return readInputSequence;
        }

        /// <summary>
        /// Generate an XML sequence schema for the user inputs for operation Delete.
        /// <para>Example input </para>
        /// <para><ns0:SampleAttribute.delete></para>
        /// <para><ns0:SampleAttribute.delete_WorkViewDeleteData></para>
        /// <para><workviewObjectID>120</workviewObjectID></para>
        /// <para></ns0:SampleAttribute.delete_WorkViewDeleteData></para>
        /// <para></ns0:SampleAttribute.delete></para>
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateSequenceForDeleteObject()
        {
            var deleteInputSequence = new XmlSchemaSequence();

            // <Operation>_WorkViewDeleteData
            var deleteDataElem = new XmlSchemaElement();
            deleteDataElem.Name = WorkViewDeleteData;

            var deleteDataElemComplexType = new XmlSchemaComplexType();
            var deleteDataElemSequence = new XmlSchemaSequence();


            // <workviewObjectID>
            deleteDataElemSequence.Items.Add(new XmlSchemaElement()
            {
                Name = WorkViewObjectID,
                SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
            });

            deleteDataElemComplexType.Particle = deleteDataElemSequence;
            deleteDataElem.SchemaType = deleteDataElemComplexType;

            // <Operation>
            deleteInputSequence.Items.Add(deleteDataElem);

            return deleteInputSequence;
        }

        /// <summary>
        /// Generate an XML sequence schema for the user inputs for operation Create
        /// The Workview custom attributes are obtained and sequenced in a separate method addAttributesForCreateUpdate.
        /// <para><ns0:SampleAttribute.insert></para>
        /// <para><ns0:SampleAttribute.insert_WorkViewCreateData></para>
        /// <para><Attributes></para>
        /// <para><First_Name>John</First_Name></para>
        /// <para><Last_Name>Smith</Last_Name></para>
        /// <para></Attributes></para>
        /// <para></ns0:SampleAttribute.insert_WorkViewCreateData></para>
        /// <para></ns0:SampleAttribute.insert></para>
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateSequenceForCreateObject()
        {
            var createInputSequence = new XmlSchemaSequence();

            // <Operation>_WorkViewCreateData
            var createDataElem = new XmlSchemaElement();
            createDataElem.Name = WorkViewCreateData;

            var createDataElemComplexType = new XmlSchemaComplexType();
            var createDataElemSequence = new XmlSchemaSequence();

            // <Attributes>
            addAttributesForCreateUpdate(createDataElemSequence);

            createDataElemComplexType.Particle = createDataElemSequence;
            createDataElem.SchemaType = createDataElemComplexType;

            // <Operation>
            createInputSequence.Items.Add(createDataElem);

            return createInputSequence;
        }

        /// <summary>
        /// Generate a generic <Attributes> XML request node for Read operation.
        /// The op item used is ObjectType.Attribute
        /// </summary>
        /// <param name="sequence">XML restricted sequence</param>
        private void addAttributesForRead(XmlSchemaSequence sequence)
        {
            var attributesNode = new XmlSchemaElement();
            attributesNode.Name = WorkViewAttributes;

            var attributesComplexType = new XmlSchemaComplexType();
            var attributesSequence = new XmlSchemaSequence();

            CoreObjectList<IAttribute> wvAttributes = WSPWorkviewUtility.GetWorkviewAttributes(_session, WVClassID);
            CoreObjectList<IAttribute> wvStockAttributes = WSPWorkviewUtility.GetStockWVAttributes(_session);

            // Only top-level op items, with ParentObjectID 0, are included. Stock attributes are
            // allowed here, unlike in the create and update schema.
            foreach (EISGatewayOpItem attrOpItem in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.Attribute
                                                         && opitem.ParentObjectID == 0))
            {

                // An op item is published only if its attribute belongs to the class or is a stock
                // attribute. Stale op items are left out of the schema.
                if (wvAttributes.Find(attrOpItem.ObjectID) != null || wvStockAttributes.Find(attrOpItem.ObjectID) != null)
                {
                    var attribute = new XmlSchemaElement();
                    attribute.Name = attrOpItem.CanonicalName;

                    attribute.SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace);

                    attributesSequence.Items.Add(attribute);
                }
            }

            attributesComplexType.Particle = attributesSequence;
            attributesNode.SchemaType = attributesComplexType;

            sequence.Items.Add(attributesNode);
        }

        /// <summary>
        /// Generate a generic <Attributes> XML request node for the operations Create and Update.
        /// The op item used is ObjectType.Attribute
        /// </summary>
        /// <param name="sequence">XML restricted sequence</param>
        private void addAttributesForCreateUpdate(XmlSchemaSequence sequence)
        {
            var attributesNode = new XmlSchemaElement();
            attributesNode.Name = WorkViewAttributes;

            var attributesComplexType = new XmlSchemaComplexType();
            var attributesSequence = new XmlSchemaSequence();

            CoreObjectList<IAttribute> wvAttributes = WSPWorkviewUtility.GetWorkviewAttributes(_session, WVClassID);

            // This schema is limited to custom attributes of the class, so stock attributes cannot
            // be set through create or update.
            foreach (EISGatewayOpItem attrOpItem in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.Attribute
                                                         && opitem.ParentObjectID == 0))
            {
                // custom attriubutes only, skipping those whose default value holds a %S token
                var wvAttr = wvAttributes.Find(attrOpItem.ObjectID);
                // Attributes whose default value contains %S are left out of the input schema.
                // This relies on DefaultValue being non-null.
                if (wvAttr != null && !wvAttr.IsStockAttribute && !wvAttr.DefaultValue.Contains("%S"))
                {
                    var attribute = new XmlSchemaElement();
                    attribute.Name = attrOpItem.CanonicalName;

                    attribute.SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace);

                    attributesSequence.Items.Add(attribute);
                }
            }

            attributesComplexType.Particle = attributesSequence;
            attributesNode.SchemaType = attributesComplexType;

            sequence.Items.Add(attributesNode);
        }

        /// <summary>
        /// Adds an <UserConstraints> XML request node for ExecuteFilter operation.
        /// The op item used here is ObjectType.FilterUserConstraint. 
        /// The input is the attribute to be filtered.
        /// Optional inputs include Operator - 'EQ' by override, Connector - 'And' by default.
        /// Uses FilterUserConstraintComparer to remove duplicates if any.
        /// </summary>
        /// <param name="sequence">XML restricted sequence</param>
        private void addFilterUserConstraints(XmlSchemaSequence sequence)
        {
            var userConstraintsNode = new XmlSchemaElement();
            userConstraintsNode.Name = WorkViewUserConstraints;

            var userConstraintsComplexType = new XmlSchemaComplexType();
            var userConstraintsSequence = new XmlSchemaSequence();

            //get filter entries and use the userconstrint comparer to remove duplicates if any.

            var filterId = CurrentOperation.ObjectID;

            IFilter wvFilter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(_session, filterId, false);
            //Not validating user constraints. Filter entries are optional.
            ServiceProvider.GetRequiredService<Meldanix.WorkView.ISecurityResolverFactory>().CreateSecurityResolver(_session.DataSourceName, SecurityContext.FilterEdit).ValidateAccessToFilter(_session.User, filterId);

            EISServiceUtil.VerifyArgumentNotNull(wvFilter, "WorkView Filter", filterId);

            // Entry attributes are de-duplicated through FilterUserConstraintComparer, so the same
            // attribute can match at most once per op item below.
            var entityAttributes = wvFilter.EntryAttributes.Distinct(new FilterUserConstraintComparer());

            //user constraints can hold only text attributes.
            foreach (EISGatewayOpItem attrOpItem in CurrentOperation.OpItems.Filter(opitem => opitem.ObjectType == EISFieldType.FilterUserConstraint))
            {
                // The match ignores case here, unlike the name match in the execute path.
                if (entityAttributes.FirstOrDefault(ct => string.Equals(ct.DataAddress, attrOpItem.ObjectName, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    var userConstrAttributesInner = new XmlSchemaElement();
                    // The wrapper is named from the canonical name joined with Collection, which
                    // produces the two levels the execute parser walks through.
                    userConstrAttributesInner.Name = attrOpItem.CanonicalName + Collection;

                    var compAttrInner = new XmlSchemaComplexType();
                    var collectAttrSequenceInner = new XmlSchemaSequence();

                    //<attribute>
                    var userConstrAttributes = new XmlSchemaElement();
                    userConstrAttributes.Name = attrOpItem.CanonicalName;

                    var userConstrAttributeComp = new XmlSchemaComplexType();
                    var collectionAttrSequence = new XmlSchemaSequence();

                    //<Value>
                    collectionAttrSequence.Items.Add(new XmlSchemaElement()
                    {
                        Name = Value,
                        SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
                    });

                    //<Operator>
                    collectionAttrSequence.Items.Add(new XmlSchemaElement()
                    {
                        Name = Operator,
                        SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
                    });

                    //<Connector>
                    collectionAttrSequence.Items.Add(new XmlSchemaElement()
                    {
                        Name = Connector,
                        SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
                    });

                    userConstrAttributeComp.Particle = collectionAttrSequence;
                    userConstrAttributes.SchemaType = userConstrAttributeComp;
                    // Both levels are optional, so a request may leave out any constraint.
                    // Required constraints are enforced by validateParameters at run time, not by
                    // the schema.
                    userConstrAttributes.MinOccurs = 0;
                    collectAttrSequenceInner.Items.Add(userConstrAttributes);


                    compAttrInner.Particle = collectAttrSequenceInner;
                    userConstrAttributesInner.SchemaType = compAttrInner;
                    userConstrAttributesInner.MinOccurs = 0;
                    userConstraintsSequence.Items.Add(userConstrAttributesInner);

                    // </attribute>
                }
            }

            userConstraintsComplexType.Particle = userConstraintsSequence;
            userConstraintsNode.SchemaType = userConstraintsComplexType;
            sequence.Items.Add(userConstraintsNode);
        }

        /// <summary>
        /// Gets a definition of the sync push webservice response.
        /// </summary>
        public override XmlSchema GetResponseSchema()
        {
            var operation = new XmlSchema();
            // Define global Schema Attributes.
            operation.TargetNamespace = ProjectNamespace;
            operation.ElementFormDefault = XmlSchemaForm.Qualified;

            var responseElement = new XmlSchemaElement();
            responseElement.Name = CurrentOperation.CanonicalName + "Response";

            var responseComplexType = new XmlSchemaComplexType();

            XmlSchemaSequence responseSequence = null;

            switch (ActionType)
            {
                //for CreateObject
                case EISActionType.Insert:
                    // Create returns the new object ID as a long, which matches the WriteValue
                    // call in workviewCreateObject.
                    responseSequence = generateResponseSequenceWithSimpleType(LongType);
                    break;

                //for DeleteObject
                case EISActionType.Delete:
                    // Delete and update both return a boolean that is always true on success.
                    responseSequence = generateResponseSequenceWithSimpleType(BooleanType);
                    break;

                //for ReadObject
                case EISActionType.Index:
                    responseSequence = generateResponseSequenceForReadObject();
                    break;

                //for UpdateObject
                case EISActionType.Update:
                    responseSequence = generateResponseSequenceWithSimpleType(BooleanType);
                    break;
                //for ExecuteFilter
                case EISActionType.Execute:
                    responseSequence = generateResponseSequenceForExecuteFilter();
                    break;

                default:
                    throw new Exception(string.Format("Operation {0} not supported in {1} category.", ActionType, CurrentOperation.ObjectType));
            }

            responseComplexType.Particle = responseSequence;
            responseElement.SchemaType = responseComplexType;
            operation.Items.Add(responseElement);

            return operation;
        }

        /// <summary>
        /// Generate an XML response sequence schema for the results from execution of the ExecuteFilter operation.
        /// <para>Example output </para> 
        /// <para><ns0:SampleFilter.executeResponse></para>
        /// <para><ns0:SampleFilter.executeResult></para>
        /// <para><DisplayColumns_Collection></para>
        /// <para><DisplayColumnsSampleFilter.execute></para>
        /// <para><First_Name>John</First_Name></para>
        /// <para><Last_Name>Smith</Last_Name></para>
        /// <para></DisplayColumnsSampleFilter.execute></para>       
        /// <para></DisplayColumns_Collection></para>      
        /// <para></ns0:SampleFilter.executeResult></para>
        /// <para></ns0:SampleFilter.executeResponse></para>
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateResponseSequenceForExecuteFilter()
        {
            //This sequence is same as the SOAP envelope of the response
            //this sequence will be included in the response for webservice definition

            var responseSequence = new XmlSchemaSequence();

            var responseElem = new XmlSchemaElement();
            responseElem.Name = CurrentOperation.CanonicalName + "Result";

            var responseElemComplextype = new XmlSchemaComplexType();
            var responseElemComplexSequence = new XmlSchemaSequence();

            // <DisplayColumns_Collection>
            var displayColParent = new XmlSchemaElement();
            displayColParent.Name = "DisplayColumns_Collection";

            var displayColParentComplexType = new XmlSchemaComplexType();
            var displayColParentSequence = new XmlSchemaSequence();

            displayColParentComplexType.Particle = displayColParentSequence;
            displayColParent.SchemaType = displayColParentComplexType;
            // MinOccurs 0 lets a client accept a reply without the collection, although the writer
            // always emits it.
            displayColParent.MinOccurs = 0;

            // <DisplayColumns_OperationName>
            var displayColumnElem = Meldanix.Integrations.Server.EISServiceUtil.CreateUnboundedNode(DisplayColumns + CurrentOperation.CanonicalName);

            var displayColNodeComplexType = new XmlSchemaComplexType();
            var displayColNodeSequence = new XmlSchemaSequence();

            //displayColumn attributes are obtained based on the attributes specified in the input.

            var filterId = CurrentOperation.ObjectID;

            IFilter wvFilter = ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IFilterProvider>().FromID(_session, filterId, false);

            // The same filter-edit access check as for the request schema applies to the response
            // schema.
            ServiceProvider.GetRequiredService<Meldanix.WorkView.ISecurityResolverFactory>().CreateSecurityResolver(_session.DataSourceName, SecurityContext.FilterEdit).ValidateAccessToFilter(_session.User, filterId);

            EISServiceUtil.VerifyArgumentNotNull(wvFilter, "WorkView Filter", filterId);

            // View attributes are de-duplicated through FilterViewAttributeComparer, so each
            // column is declared at most once per op item.
            var viewAttributes = wvFilter.ViewAttributes.Distinct(new FilterViewAttributeComparer());


            //Tried to re-use the <First_Name> node generated for input schema.
            //Unable to find a way to link both the nodes(input and output) so that the output node references the input.
            //Hence, formed both the nodes separately.
            foreach (EISGatewayOpItem opItem in CurrentOperation.OpItems.Where(opItem => opItem.ObjectType == EISFieldType.DisplayColumn))
            {
                // Only DisplayColumn op items that match a view attribute of the filter become
                // response columns, which keeps the schema in step with what writeFilterResponse
                // can fill.
                if (viewAttributes.FirstOrDefault(ct => string.Equals(ct.DataAddress, opItem.ObjectName, StringComparison.InvariantCultureIgnoreCase)) != null)
                {
                    displayColNodeSequence.Items.Add(new XmlSchemaElement()
                    {
                        Name = opItem.CanonicalName,
                        SchemaTypeName = new XmlQualifiedName(StringType, XmlNamespace)
                    });
                }
            }

            displayColNodeComplexType.Particle = displayColNodeSequence;
            displayColumnElem.SchemaType = displayColNodeComplexType;

            // </DisplayColumns_OperationName>

            displayColParentSequence.Items.Add(displayColumnElem);

            // </DisplayColumns_Collection>

            responseElemComplexSequence.Items.Add(displayColParent);

            responseElemComplextype.Particle = responseElemComplexSequence;
            responseElem.SchemaType = responseElemComplextype;

            responseSequence.Items.Add(responseElem);

            return responseSequence;
        }

        /// <summary>
        /// Generate an XML response sequence schema for the results from execution of the ReadObject operation.
        /// <para>Example output </para>      
        /// <para><ns0:SampleAttribute.indexResponse></para>
        /// <para><ns0:SampleAttribute.indexResult></para>
        /// <para><Attributes></para>
        /// <para><First_Name>John</First_Name></para>
        /// <para><Last_Name>Smith</Last_Name></para>
        /// <para></Attributes></para>
        /// <para></ns0:SampleAttribute.indexResult></para>
        /// <para></ns0:SampleAttribute.indexResponse></para>
        /// </summary>
        /// <returns></returns>
        private XmlSchemaSequence generateResponseSequenceForReadObject()
        {
            //This sequence is same as the SOAP envelope of the response
            //this sequence will be included in the response for webservice definition

            var responseSequence = new XmlSchemaSequence();

            //<Operation>Result
            var responseElem = new XmlSchemaElement();
            responseElem.Name = CurrentOperation.CanonicalName + "Result";

            var responseElemComplexType = new XmlSchemaComplexType();
            var responseElemComplexSequence = new XmlSchemaSequence();

            // The read response reuses the attribute list that includes stock attributes. The read
            // output can therefore declare more fields than create or update accept.
            addAttributesForRead(responseElemComplexSequence);

            //</Operation>Result

            responseElemComplexType.Particle = responseElemComplexSequence;
            responseElem.SchemaType = responseElemComplexType;

            responseSequence.Items.Add(responseElem);

            return responseSequence;
        }

        #endregion

        #region Validation Methods
        /// <summary>
        /// A required item is counted as missing while its dictionary value is false. Values are
        /// set to true only through markOpItemAsAvailable, for non-blank input.
        /// </summary>
        private void validateParameters()
        {
            var requestValidationErrors = new List<string>();

            // Missing attributes and missing constraints are collected into one list, so a single
            // reply reports every absent item, not only the first.
            AppendValidationErrorMessages(_requiredItemsDictionary
                        .Where(kvp => kvp.Key.ObjectType == EISFieldType.Attribute && kvp.Value == false)
                        .Select(kv => kv.Key), EISFieldType.Attribute.ToString(), requestValidationErrors);
            AppendValidationErrorMessages(_requiredItemsDictionary
                        .Where(kvp => kvp.Key.ObjectType == EISFieldType.FilterUserConstraint && kvp.Value == false)
                        .Select(kv => kv.Key), EISFieldType.FilterUserConstraint.ToString(), requestValidationErrors);

            //check for error messages
            CheckForErrors(requestValidationErrors);
        }

        public static void CheckForErrors(List<string> requestvalidationErrors)
        {
            // An empty list means nothing is missing, and the method returns without throwing.
            if (requestvalidationErrors.Count > 0)
            {
                var errors = new StringBuilder();
                errors.AppendLine(string.Format("Failed to execute operation."));
                errors.AppendLine(string.Join(Environment.NewLine, requestvalidationErrors));
                // All messages go into one MissingRequiredValueException, starting with a fixed
                // header line followed by one line per error.
                throw new MissingRequiredValueException(errors.ToString());
            }
        }
        #endregion

    }
}
