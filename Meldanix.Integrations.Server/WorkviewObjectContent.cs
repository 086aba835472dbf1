/*
 * Serializes one WorkView object into an IFormatWriter as a nested tree: a root element named
 * after the operation, then workflow properties, the root class's attribute elements, one array
 * per related class, and attachments. The constructor resolves the root operation item, which must
 * match the object's class or one of its base classes. GetChildData builds a FieldDataList tree by
 * querying related objects level by level, and RecurseThroughObject walks that tree to write rows
 * and nested child arrays. Empty values and empty or incomplete related data go to
 * markOperationItemAsMissingIfRequired, and getValidationErrors later turns those marks into
 * messages for each class path.
 */
using Meldanix.Core;
using Meldanix.Integrations.Server;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.ERS;
using Meldanix.WorkView.Core;
using Meldanix.Common.Core;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Serialize the Workview Object to Xml
    /// </summary>
    public class WorkviewObjectContent : OnBaseObjectContent
    {
        private const string OBJECT_ID_DATAADDRESS = "1";
        private const string OBJECT_ID = "objectid";
        private const string PARENT_OBJECT_ID = "parentobjectid";

        /// <summary>
        /// Initializes the WorkviewObjectContent.
        /// </summary>
        /// <param name="session">The Workview Session.</param>
        /// <param name="wvObject">The Workview object to be serialized.</param>
        /// <param name="msgGeneratorType">Message Generation.</param>
        /// <param name="serializerOptions">Serializer Options.</param>
        public WorkviewObjectContent(Session session, IObject wvObject, IMessageGeneratorType msgGeneratorType,
             SerializerOptions serializerOptions)
             : base(session, msgGeneratorType, serializerOptions)
        {
            // _wvObject must be set before GetRootNodeOpItem runs, because that method compares
            // the object's class and base classes with the root operation item.
            _wvObject = wvObject;
            // Loaded once for the session's data source; GetChildData looks up each related class
            // operation item's ObjectID in this list to find its relation attribute.
            _relationAttributeList = ServiceProvider.GetRequiredService<IAttributeProvider>().GetAttributes(session.DataSourceName);

            _rootOperationItem = GetRootNodeOpItem();
        }

        /// <inheritdoc />
        /// <summary>
        /// Serializes the data from the Workview object into an IFormatWriter.
        /// </summary>
        protected override void formatData(IFormatWriter formatWriter)
        {
            // The root element takes the operation's canonical name and the generator's target
            // namespace.
            SerializeWorkviewObject(formatWriter, _msgGeneratorType.Operation.CanonicalName,
                _msgGeneratorType.TargetNamespace);
        }

        /// <summary>
        /// Serializes the Workview object into an IFormatWriter. 
        /// </summary>
        /// <param name="formatWriter">The IFormatWriter to write into.</param>
        /// <param name="rootName">Root operation item ObjectName.</param>
        /// <param name="targetNamespace">Target namespace for root element.</param>
        private void SerializeWorkviewObject(IFormatWriter formatWriter, string rootName, string targetNamespace)
        {
            // Every step below writes inside one OverallSerialization element, so the end
            // indicator must come last.
            formatWriter.WriteStartIndicator(FormatWriterTagType.OverallSerialization, rootName, targetNamespace);

            WriteWorkflowProperties(formatWriter);

            writeClassLevelData(formatWriter);

            WriteAttachments(formatWriter);

            formatWriter.WriteEndIndicator(FormatWriterTagType.OverallSerialization);
        }

        /// <summary>
        /// Writes the data from the Workview Object into an IFormatWriter. 
        /// </summary>
        /// <param name="formatWriter">The IFormatWriter to write into.</param>
        private void writeClassLevelData(IFormatWriter formatWriter)
        {
            // The object element is named by the root operation item, so an object of a subclass
            // is written under the configured class name.
            formatWriter.WriteStartIndicator(FormatWriterTagType.Object, _rootOperationItem.CanonicalName);

            // Only WorkViewAttribute children of the root item are written here, and each child's
            // ObjectID is used as an attribute ID.
            foreach (var childOpItem in _operationItems.GetChildOpItemsOfType(_rootOperationItem.ID,
                         EISFieldType.WorkViewAttribute))
            {
                IAttribute wvAttribute = ServiceProvider.GetRequiredService<IAttributeProvider>()
                    .FromID(_session.DataSourceName, childOpItem.ObjectID);

                string wvValue = _wvObject.GetAttributeValueBy(childOpItem.ObjectID);
                // Date and DateTime values go through ConverWVDateNDateTimeObject before the empty
                // check; other types are written as returned.
                if (wvAttribute.Type == AttributeType.Date || wvAttribute.Type == AttributeType.DateTime)
                {
                    wvValue = EISServiceUtil.ConverWVDateNDateTimeObject(wvAttribute, wvValue);
                }

                if (string.IsNullOrEmpty(wvValue))
                {
                    markOperationItemAsMissingIfRequired(childOpItem);
                }

                // The element is written even when the value is empty, so the output keeps one
                // element per configured attribute.
                WriteKeyAndValue(formatWriter, childOpItem.CanonicalName, wvValue, FormatWriterTagType.Element);
            }

            // Each related class starts its own query chain from the root object; passing
            // _wvObject lets an outbound relation read its related object ID from it.
            foreach (var relatedClass in _operationItems.GetChildOpItemsOfType(_rootOperationItem.ID,
                         EISFieldType.WVRelatedClass))
            {
                WorkviewUtility.FieldDataList fieldDataList = GetChildData(relatedClass, null, _wvObject);

                // No rows means no related object was found, so the related class item itself is
                // reported; RecurseThroughObject still writes an empty array for it.
                if (fieldDataList.RowList.Count == 0)
                {
                    markOperationItemAsMissingIfRequired(relatedClass);
                }

                RecurseThroughObject(formatWriter, fieldDataList);
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Object);
        }

        /// <summary>
        /// Gets the root node's OpItem.
        /// </summary>
        private EISGatewayOpItem GetRootNodeOpItem()
        {
            // Takes the first WVClass item with ParentObjectID 0; Find returns null when there is
            // none, and the verify call rejects that.
            EISGatewayOpItem rootNodeOpItem =
                _operationItems.Find(op => op.ObjectType == EISFieldType.WVClass && op.ParentObjectID == 0);

            EISServiceUtil.VerifyArgumentNotNull(rootNodeOpItem, "EISGatewayOpItem");

            // The object's own class is checked first, then each base class, so an object of a
            // subclass can use an operation defined on a parent class.
            if (_wvObject.ClassID == rootNodeOpItem.ObjectID)
            {
                return rootNodeOpItem;
            }

            foreach (var wvClass in _wvObject.BaseClasses)
            {
                if (wvClass.ID == rootNodeOpItem.ObjectID)
                {
                    return rootNodeOpItem;
                }
            }

            // Thrown from the constructor, so no content object exists for an object of an
            // unrelated class.
            throw new Exception(string.Format(
                "Workview Class ID {0} and it's base classes does not match the serialization operation's Workview Class with ID {1}.",
                _wvObject.ClassID, rootNodeOpItem.ObjectID));
        }

        /// <summary>
        /// Recursively iterates through all the Fieldiv information to be written
        /// </summary>
        /// <param name="formatWriter">The IFormatWriter to write into.</param>
        /// <param name="childData">Fields Data to be serialized</param>
        private void RecurseThroughObject(IFormatWriter formatWriter, WorkviewUtility.FieldDataList childData, string groupByType = "")
        {
            IEnumerable<WorkviewUtility.FieldData> fieldsToWrite = null;

            // With no group key (the top level, or under an outbound row) every row is written;
            // otherwise only rows whose ParentObjectID equals the parent row's GroupByType.
            // QueryResultsToFieldDataList stores each row's own object ID as GroupByType and the
            // relation value as ParentObjectID, so a parent row with GroupByType "42" writes only
            // child rows whose ParentObjectID is "42".
            if (string.IsNullOrEmpty(groupByType))
            {
                fieldsToWrite = childData.RowList;
            }
            else
            {
                fieldsToWrite = childData.RowList.Where(ffdl => ffdl.ParentObjectID == groupByType);
            }

            // The array wrapper and each row element share the class's canonical name;
            // XmlFormatWriter appends "_Collection" to the array name.
            formatWriter.WriteStartIndicator(FormatWriterTagType.Array, childData.ClassName);

            foreach (WorkviewUtility.FieldData data in fieldsToWrite)
            {
                formatWriter.WriteStartIndicator(FormatWriterTagType.ObjectWithinArray, childData.ClassName);

                foreach (WorkviewUtility.Field field in data.ReturnFields)
                {
                    IAttribute wvAttribute = ServiceProvider.GetRequiredService<IAttributeProvider>()
                        .FromID(_session.DataSourceName, Convert.ToInt64(field.DataAddress));
                    string wvValue = field.Value;
                    if (wvAttribute.Type == AttributeType.Date ||
                        wvAttribute.Type == AttributeType.DateTime)
                    {
                        // Dates are reformatted and booleans are normalized through
                        // StandardizeBooleanLiteral; other types pass through unchanged.
                        wvValue = EISServiceUtil.ConverWVDateNDateTimeObject(wvAttribute, field.Value);
                    }
                    else if (wvAttribute.Type == AttributeType.Boolean)
                    {
                        wvValue = WorkViewUtility.StandardizeBooleanLiteral(field.Value).ToString();
                    }

                    if (string.IsNullOrEmpty(wvValue))
                    {
                        // field.OpItem is the operation item attached to the ReturnValue in
                        // GetChildData, so the missing mark lands on the configured attribute.
                        markOperationItemAsMissingIfRequired(field.OpItem);
                    }

                    WriteKeyAndValue(formatWriter, field.Name, wvValue, FormatWriterTagType.Element);
                }

                // Every child list is visited for each row, so an empty child list goes to the
                // missing check once per parent row.
                foreach (WorkviewUtility.FieldDataList childClassData in childData.ChildClassData)
                {
                    if (childClassData.RowList.Count == 0)
                    {
                        markOperationItemAsMissingIfRequired(childClassData.ClassOpItem);
                    }

                    // Passing this row's GroupByType limits the nested array to the children of
                    // this row.
                    RecurseThroughObject(formatWriter, childClassData, data.GroupByType);
                }

                formatWriter.WriteEndIndicator(FormatWriterTagType.ObjectWithinArray);
            }

            formatWriter.WriteEndIndicator(FormatWriterTagType.Array);
        }

        /// <summary>
        /// Gets the child class Field Data from the current Parent Object data
        /// </summary>
        /// <param name="classitem">Data Export Class Opitem, must be WV Class</param>
        /// <param name="parentIds">Parent Class IDs</param>
        /// <param name="workviewObject">Object to get data from, if null we use the top level object</param>
        private WorkviewUtility.FieldDataList GetChildData(EISGatewayOpItem classitem, IEnumerable<string> parentIds = null, IObject workviewObject = null)
        {
            // Starts as an empty list named after the class; the query branch replaces it with the
            // query result, and the outbound branch adds at most one row.
            WorkviewUtility.FieldDataList childFieldData = new WorkviewUtility.FieldDataList(classitem.CanonicalName);
            IObject relatedWorkviewObject = null;

            // An outbound relation stores the related object's ID in an attribute of the current
            // object, so it needs that object; without one, the related class is queried instead.
            if (classitem.IsOutboundRelatedClass && workviewObject != null)
            {
                WorkviewUtility.FieldData fieldData = new WorkviewUtility.FieldData();
                List<WorkviewUtility.Field> fieldList = new List<WorkviewUtility.Field>();

                // The related class item's ObjectID is a relation attribute ID, resolved through
                // the list loaded in the constructor.
                IAttribute wvClassAttribute = _relationAttributeList.Find(classitem.ObjectID);
                EISServiceUtil.VerifyArgumentNotNull(wvClassAttribute, "ClassAttribute", classitem.ObjectID);

                IClass relatedClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(_session, wvClassAttribute.RelatedClassID);
                EISServiceUtil.VerifyArgumentNotNull(relatedClass, "Workview class", wvClassAttribute.RelatedClassID);

                // Convert.ToInt64 turns a null value into 0, which skips the block below and
                // leaves the list empty for the caller's missing check.
                long outboundRelatedObjectId = Convert.ToInt64(workviewObject.GetAttributeValueBy(classitem.ObjectID));

                if (outboundRelatedObjectId > 0)
                {
                    // Query parent again to ensure most up to date data.
                    relatedWorkviewObject = ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(_session, relatedClass, outboundRelatedObjectId);
                    EISServiceUtil.VerifyArgumentNotNull(relatedWorkviewObject,
                        $"Cannot find workview object {outboundRelatedObjectId} in the class {wvClassAttribute.RelatedClassID}");

                    // Values come straight from the fetched related object; the row gets no
                    // GroupByType, so its children are not filtered by parent.
                    foreach (var classAttribute in _operationItems.GetChildOpItemsOfType(classitem.ID,
                                 EISFieldType.WorkViewAttribute))
                    {
                        IAttribute wvAttribute = ServiceProvider.GetRequiredService<IAttributeProvider>()
                            .FromID(_session.DataSourceName, classAttribute.ObjectID);
                        string wvValue = relatedWorkviewObject.GetAttributeValueBy(classAttribute.ObjectID);
                        if (wvAttribute.Type == AttributeType.Date ||
                            wvAttribute.Type == AttributeType.DateTime)
                        {
                            wvValue = EISServiceUtil.ConverWVDateNDateTimeObject(wvAttribute, wvValue);
                        }

                        // The attribute ID is stored as text in DataAddress so
                        // RecurseThroughObject can parse it back to find the attribute type.
                        fieldList.Add(new WorkviewUtility.Field(classAttribute, wvAttribute.Name,
                            classAttribute.ObjectID.ToString(), wvValue));
                    }

                    fieldData.ReturnFields = fieldList;
                    childFieldData.AddRow(fieldData);
                }
            }
            else
            {
                // Each configured attribute becomes a ReturnValue carrying its operation item, so
                // RecurseThroughObject can report empty values against the right item.
                List<WorkviewUtility.ReturnValue> viewAttributes = new List<WorkviewUtility.ReturnValue>();

                IAttribute wvClassAttribute = _relationAttributeList.Find(classitem.ObjectID);
                EISServiceUtil.VerifyArgumentNotNull(wvClassAttribute, "ClassAttribute", classitem.ObjectID);

                // Add Attributes to be filtered on in the chosen class
                foreach (var classAttribute in _operationItems.GetChildOpItemsOfType(classitem.ID,
                             EISFieldType.WorkViewAttribute))
                {
                    WorkviewUtility.ReturnValue returnValue =
                        new WorkviewUtility.ReturnValue(classAttribute.ObjectID.ToString(), classAttribute.CanonicalName);
                    returnValue.OpItemID = classAttribute;
                    viewAttributes.Add(returnValue);
                }

                // Query out the object data to map back to the parent workview object
                long relatedObjectId = workviewObject == null ? _wvObject.ID : workviewObject.ID;
                // The query runs on the class that owns the relation attribute, filtered on the
                // relation's object-ID address; with parentIds it matches any of those parents
                // instead of the single object ID, which defaults to the root object when none is
                // passed.
                childFieldData = WorkviewUtility.QueryRelatedObject(_session,
                    relatedObjectId,
                    wvClassAttribute.ClassID,
                    classitem.ObjectID,
                    classitem.CanonicalName,
                    viewAttributes,
                    parentIds);
            }

            // go through once to find out what fields to group on for the child attributes.
            childFieldData.ClassOpItem = classitem;

            // Children are only queried when this level has rows, so an empty level ends the
            // recursion.
            if (childFieldData.RowList.Count > 0)
            {
                List<string> ids = null;

                // Query rows carry their own object IDs as GroupByType, and these become the
                // parentIds for the next level; outbound rows have none, so ids stays null and the
                // child query uses a single object ID.
                if (childFieldData.RowList.Any(fd => fd.GroupByType != null))
                {
                    ids = childFieldData.RowList.Select(fd => fd.GroupByType).ToList();
                }

                foreach (EISGatewayOpItem classGetAttribute in _operationItems.GetChildOpItemsOfType(classitem.ID, EISFieldType.WVRelatedClass))
                {
                    // relatedWorkviewObject is only set on an outbound level, letting a nested
                    // outbound class read its ID from that object; otherwise null is passed.
                    WorkviewUtility.FieldDataList childData = GetChildData(classGetAttribute, ids, relatedWorkviewObject);

                    long currentClassesMatched = 0;

                    if (childData.RowList.Count > 0)
                    {
                        // Counts how many distinct parents, compared case-insensitively, have at
                        // least one child row.
                        currentClassesMatched = childData.RowList.Select(fd => fd.ParentObjectID).Distinct(StringComparer.InvariantCultureIgnoreCase).Count();
                    }

                    // When fewer parents than parent rows have children, some parent lacks this
                    // related class; e.g. 3 parent rows with children pointing at only 2 distinct
                    // parents gives 3 != 2, so the related class is reported.
                    if (ids != null && ids.Count != currentClassesMatched)
                    {
                        markOperationItemAsMissingIfRequired(classGetAttribute);
                    }

                    childFieldData.AddChildClassData(childData);
                }
            }

            return childFieldData;
        }

        private const string STR_WORKVIEW_ATTRIBUTE = "Workview attribute";
        private const string STR_CLASS = "class";
        private const string STR_RELATED_CLASS = "Related class";

        /// <summary>
        /// Gets validation errors recursively for all related classes
        /// </summary>
        protected override List<string> getValidationErrors()
        {
            // Starts at the root operation item's ID and name; the recursion extends the path with
            // each related class.
            List<string> validationErrors = new List<string>();

            getValidationErrors(_rootOperationItem.ID, _rootOperationItem.CanonicalName, validationErrors);

            return validationErrors;
        }

        /// <summary>
        /// Recursively fetches related workview class validation errors
        /// </summary>
        /// <param name="parentObjectID">ObjectID corresponding to the OpItem of the workview class being validated.</param>
        /// <param name="parentCanonicalName">Current canonical name of recursion.</param>
        private void getValidationErrors(long parentObjectID, string parentCanonicalName, List<string> validationErrors)
        {
            // Missing attributes and missing related classes directly under this parent are
            // reported against the current path.
            EISServiceUtil.AppendValidationErrorMessages(
                GetMissingItemsByParentID(EISFieldType.WorkViewAttribute, parentObjectID), STR_WORKVIEW_ATTRIBUTE,
                validationErrors, STR_CLASS, parentCanonicalName);

            EISServiceUtil.AppendValidationErrorMessages(
                GetMissingItemsByParentID(EISFieldType.WVRelatedClass, parentObjectID), STR_RELATED_CLASS,
                validationErrors, STR_CLASS, parentCanonicalName);

            // Only related classes flagged in _requiredItemsDictionary are descended into.
            foreach (EISGatewayOpItem wvClass in _requiredItemsDictionary
                .Where(kvp => kvp.Key.ObjectType == EISFieldType.WVRelatedClass &&
                              kvp.Key.ParentObjectID == parentObjectID &&
                              kvp.Value) // related classes with missing data
                .Select(kv => kv.Key))
            {
                // The path grows by one segment for the recursive call and is trimmed back
                // afterwards so the next sibling starts from the same prefix; e.g. "Order" becomes
                // "Order/Line" and returns to "Order".
                parentCanonicalName = parentCanonicalName + '/' + wvClass.CanonicalName;
                getValidationErrors(wvClass.ID, parentCanonicalName, validationErrors);
                int lastSlashindex = parentCanonicalName.LastIndexOf("/", StringComparison.Ordinal);
                if (lastSlashindex >= 0)
                {
                    parentCanonicalName = parentCanonicalName.Remove(lastSlashindex);
                }
            }
        }

        /// <summary>
        /// Workview Object to be serialized.
        /// </summary>
        private IObject _wvObject = null;

        /// <summary>
        /// Workview AttributeList
        /// </summary>
        private ICoreObjectList<IAttribute> _relationAttributeList = null;

        /// <summary>
        /// Resolved once in the constructor; serialization and validation both start from it.
        /// </summary>
        private EISGatewayOpItem _rootOperationItem;

        /// <summary>
        /// Returns the current Workview Object's Id.
        /// </summary>
        public override long MessageObjectID
        {
            // Comes from the wrapped object, so it is the root object's ID even though related
            // objects are written too.
            get { return _wvObject.ID; }
        }
    }
}
