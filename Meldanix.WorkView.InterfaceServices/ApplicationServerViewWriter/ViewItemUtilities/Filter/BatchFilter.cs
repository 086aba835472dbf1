using static Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.ViewItemUtilities;
using System;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using System.Text;
using System.Collections.Generic;
using System.Web;
using Meldanix.WorkView.Core;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Html;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// Base class for filter operations
    /// </summary>
	abstract class BatchFilterOperation
	{
        /// <summary>
        /// The unique identifier
        /// </summary>
        private string _uuid = null;
        /// <summary>
        /// The operation type
        /// </summary>
        private BatchFilterOperationTypes _operationType;
        /// <summary>
        /// The filter cursor
        /// </summary>
        private Guid _filterCursor = Guid.Empty;
        /// <summary>
        /// The component manager
        /// </summary>
		protected IComponentManager _componentManager = null;
        /// <summary>
        /// The session
        /// </summary>
		protected Meldanix.Core.Session _session = null;
        /// <summary>
        /// The screen identifier
        /// </summary>
		protected long _screenId = 0;
        /// <summary>
        /// The view item identifier
        /// </summary>
		protected long _viewItemId = 0;
        /// <summary>
        /// The filter identifier
        /// </summary>
		protected long _filterId = 0;
        /// <summary>
        /// The results text
        /// </summary>
		protected string _resultsText = null;
        /// <summary>
        /// The filter unique identifier
        /// </summary>
		protected string _filterGUID = null;
        /// <summary>
        /// The json constraints
        /// </summary>
		protected string _jsonConstraints = null;
        /// <summary>
        /// The base API constraints
        /// </summary>
		protected List<APIConstraintModel> _baseAPIConstraints = null;
        /// <summary>
        /// The source address where the filter is being used 
        /// </summary>
        protected string bl = null;
        /// <summary>
        /// The linked dotted address of a selected filter in a CVI or field
        /// </summary>
        protected string _linkedDottedAddress = null;

        /// <summary>
        /// Executes using context of the BatchFilterRequest.
        /// </summary>
        /// <param name="request">A BatchFilterRequest containing the context information.</param>
        /// <returns>True if the execution completes successfully, otherwise false.</returns>
        internal abstract bool ExecuteWithContext(BatchFilterRequest request);

        /// <summary>
        /// Executes the BatchFilterOperation.
        /// </summary>
        /// <returns>True if the execution is successful, otherwise false.</returns>
        internal virtual bool Execute()
        {
            // The operations that carry no query state of their own (group, save settings, export,
            // print) answer with the filter's results for their view item, unbound to an object.
            return writeFilterQueryResultsToJSON(_viewItemId, 0, 0, false, false, null, bl, _linkedDottedAddress);
        }

        /// <summary>
        /// Initializes a new instance of the BatchFilterOperation class.
        /// </summary>
        /// <param name="session">The session object used to interact with the backend system.</param>
        /// <param name="screenId">The ID of the current Screen.</param>
        /// <param name="uuid">The UUID of the request.</param>
        /// <param name="viewItemId">The ID of the current ViewItemFilter.</param>
        /// <param name="filterId">The ID of the current Filter.</param>
        /// <param name="filterGUID">The GUID of the current Filter.</param>
        /// <param name="sourceDottedAddress">The source dotted address.</param>
        /// <param name="linkDottedAddress">The dotted address of the linked field.</param>
        /// <param name="jsonConstraints">The JSON representation of the relationship constraints (optional).</param>
        public BatchFilterOperation(Meldanix.Core.Session session, long screenId, string uuid, long viewItemId, long filterId, string filterGUID, string sourceDottedAddress, string linkDottedAddress, string jsonConstraints = null)
        {
            // The component manager is resolved when the operation is constructed, so a missing
            // IComponentManager registration fails while the request is being parsed, before any
            // operation runs.
            _componentManager = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IComponentManager>();
            _session = session;
            _screenId = screenId;
            _uuid = uuid;
            _viewItemId = viewItemId;
            _filterId = filterId;
            _filterGUID = filterGUID;
            _jsonConstraints = jsonConstraints;
            // The source dotted address is kept in bl, and subclasses pass bl as the source
            // address when they query.
            bl = sourceDottedAddress;
            _linkedDottedAddress = linkDottedAddress;
        }

        /// <summary>
        /// Gets the ID of the filter used in the operation.
        /// </summary>
        public long FilterId
        {
            get { return _filterId; }
        }

        /// <summary>
        /// Gets the UUID of the request handled by the operation.
        /// </summary>
        public string UUID
        {
            get { return _uuid; }
        }

        /// <summary>
        /// Gets or sets the type of batch filter operation.
        /// </summary>
        public BatchFilterOperationTypes OperationType
        {
            get { return _operationType; }
            set { _operationType = value; }
        }

        /// <summary>
        /// Gets or sets the cursor used to iterate through a collection of filter results.
        /// </summary>
        public Guid FilterCursor
        {
            get { return _filterCursor; }
            set { _filterCursor = value; }
        }

        /// <summary>
        /// Gets the text of the results from the batch filter operation.
        /// </summary>
        public string ResultsText
        {
            get { return _resultsText; }
        }

        /// <summary>
        /// Query filter data in the database and write filter results to Json format to be sent back to client
        /// </summary>
        /// <param name="viewItemId">view item id</param>
        /// <param name="baseClassId">base class id</param>
        /// <param name="baseObjectId">base object id</param>
        /// <param name="bindToParent">bind to parent</param>
        /// <param name="isInlineEdit">is inline edit</param>
        /// <param name="paginationDirection">pagination direction</param>
        /// <param name="itemsPerPage">items per page</param>
        /// <returns></returns>
        protected bool writeFilterQueryResultsToJSON( long viewItemId,
                                                     long baseClassId,
                                                     long baseObjectId,
                                                     bool bindToParent,
                                                     bool isInlineEdit,
                                                     Dictionary<string, SortType> sorts,
                                                     string sourceDottedAddress,
                                                     string linkedDottedAddress,
                                                     PaginationType paginationDirection = PaginationType.NONE,
                                                     int itemsPerPage = 0)
        {
            // The JSON is built by hand so that the uuid is always written first, whether or not
            // the query succeeds.
            bool success = false;
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            // The uuid comes from the client request and is escaped before it is placed between
            // quotes.
            sb.AppendFormat("\"uuid\":\"{0}\",", HttpUtility.JavaScriptStringEncode(UUID));

            //find if there are editable column additional values that should be appended.
            ICoreObjectList<IViewItemFilterColumn> editableColumns= null;
            // The view item can be missing or of another kind; editableColumns then stays null and
            // is passed on as null.
            IViewItemFilter filterViewItem = _componentManager.GetViewItemByIDForScreen(_session, _screenId, viewItemId) as IViewItemFilter;
            if(filterViewItem != null)
            {
                editableColumns = filterViewItem.EditableColList;
            }
            try
            {
                // The "d" property takes the result text exactly as WriteFilterResults returns it,
                // so that text must already be valid JSON.
                sb.AppendFormat("\"d\":{0},", ViewItemUtilities.Filters.WriteFilterResults(_session, _filterGUID,
                                                                   OperationType, FilterId, baseClassId, baseObjectId, bindToParent,
                                                                   isInlineEdit, sorts, _jsonConstraints, sourceDottedAddress, linkedDottedAddress, paginationDirection, itemsPerPage, _baseAPIConstraints, editableColumns));
                // "canceled":false is written only when the query does not throw, so success and
                // this flag always agree.
                sb.Append("\"canceled\":false");
                sb.Append("}");
                success = true;
            }
            catch (Exception ex)
            {
                // On failure the reply carries "canceled":true and the exception message in "e",
                // and no "d"; the exception is caught here and not rethrown.
                sb.Append("\"canceled\":true,");
                sb.AppendFormat("\"e\":\"{0}\"", HttpUtility.JavaScriptStringEncode(ex.Message));
                sb.Append("}");
            }
            finally {
                // ResultsText is set on both paths, so every operation that runs leaves an answer
                // for its request id.
                _resultsText = sb.ToString();
            }
            return success;
        }

        /// <summary>
        /// Populates the resultsText with updated values to tell the UI that the batch filter is cancel.
        /// </summary>
        internal void Cancel()
        {
            // Builds the reply with the JSON builder instead of by hand; it holds only the uuid
            // and the canceled flag.
            Meldanix.Types.Element resultMessage = new Meldanix.Types.Element();
            resultMessage.SetProperty("uuid", UUID);
            resultMessage.SetProperty("canceled", true);
            _resultsText = string.Format("{0}", JsonBuilder.FromElement(resultMessage));
        }
	}

    /// <summary>
    /// Filter request class holding the parameters for the request and the list of filter request operations to be executed in-order
    /// </summary>
    internal class BatchFilterRequest
    {
        /// <summary>
        /// ID of the filter used in the request.
        /// </summary>
        private long _filterId;

        /// <summary>
        /// GUID of the filter used in the request.
        /// </summary>
        private String _filterGuid;

        /// <summary>
        /// Whether to bind the filter to its parent.
        /// </summary>
        private bool _bindToParent;

        /// <summary>
        /// ID of the object that the filter is being bound to.
        /// </summary>
        private long _objectId;

        /// <summary>
        /// Class ID of the object that we are filtering by.
        /// </summary>
        private long _classId;

        /// <summary>
        /// ID of the screen where the filter will be used.
        /// </summary>
        private long _screenId;

        /// <summary>
        /// ID of the view that contains the filter.
        /// </summary>
        private long _viewId;

        /// <summary>
        /// View Item ID of the filter viewitem
        /// </summary>
        private long _viewItemId;

        /// <summary>
        /// Cursor value used for iterating through collection of filter results.
        /// </summary>
        private String _cursor;

        /// <summary>
        /// Session information used for making requests to the database.
        /// </summary>
        private Meldanix.Core.Session _session;

        /// <summary>
        /// JSON string containing constraint information for querying the database.
        /// </summary>
        private String _jsonConstraints;

        /// <summary>
        /// List of operations to be performed on the filter results.
        /// </summary>
        private List<BatchFilterOperation> _operations = new List<BatchFilterOperation>();

        /// <summary>
        /// Dotted address of the source attribute that the filter is filtering by.
        /// </summary>
        private string _sourceDottedAddress;

        /// <summary>
        /// Dotted address where the filter is being used. This can be in a field value field, filter linked field on a filter
        /// </summary>
        private string _linkedDottedAddress;

        /// <summary>
        /// Whether the filter is being used for inline editing
        /// </summary>
        private bool _isInlineEdit;

        /// <summary>
        /// Initializes a new instance of the BatchFilterRequest class, with the specified session and request string.
        /// </summary>
        /// <param name="session">The session to use.</param>
        /// <param name="strRequest">The request string to process.</param>
        /// <param name="jsonConstraints">The JSON constraints to use.</param>
        public BatchFilterRequest(Meldanix.Core.Session session, string strRequest, string jsonConstraints)
        {
            // The request arrives as JSON and is converted to XML so that each field can be read
            // by node name.
            System.Xml.XmlDocument doc = Meldanix.Common.Core.Html.JsonReader.ToXmlDocument(strRequest);
            // Clearing the resolver stops external entities and DTDs from being fetched while the
            // document is processed.
            doc.XmlResolver = null;
            // The check comes after doc is already used in the line above, so a null document
            // would throw there first.
            if (doc != null)
            {
                _processXmlDocument(session, doc, jsonConstraints);
            }
        }


        /// <summary>
        /// Gets or sets the ID of the filter.
        /// </summary>
        public long FilterId
        {
            get { return _filterId; }
            set { _filterId = value; }
        }
        /// <summary>
        /// Gets or sets the unique Id of the filter.
        /// </summary>
        public string FilterGuid
        {
            get { return _filterGuid; }
            set { _filterGuid = value; }
        }
        /// <summary>
        /// Gets or sets the bind to parent flag.
        /// </summary>
        public bool BindToParent
        {
            get { return _bindToParent;}
            set { _bindToParent = value;}
        }
        /// <summary>
        /// Gets or sets the object Id for results, if we are filtering by object.
        /// </summary>
        public long ObjectId
        {
            get { return _objectId; }
            set { _objectId = value; }
        }
        /// <summary>
        /// Gets or sets the class Id for results, if we are filtering by object.
        /// </summary>
        public long ClassId
        {
            get { return _classId; }
            set { _classId = value; }
        }
        /// <summary>
        /// Gets or sets the Id of the screen.
        /// </summary>
        public long ScreenId
        {
            get { return _screenId; }
            set { _screenId = value; }
        }

        /// <summary>
        /// Gets or sets the ID of the view containing the filter.
        /// </summary>
        public long ViewId
        {
            get { return _viewId; }
            set { _viewId = value; }
        }
       
        /// <summary>
        /// Gets or sets the Id of the ViewItem for the current filter.
        /// </summary>
        public long ViewItemId
        {
            get { return _viewItemId; }
            set { _viewItemId = value; }
        }
        /// <summary>
        /// Gets or sets the filter results cursor position.
        /// </summary>
        public string Cursor
        {
            get { return _cursor; }
            set { _cursor = value; }
        }
        /// <summary>
        /// Gets or sets the open Workview session for use in the filter commands.
        /// </summary>
        public Meldanix.Core.Session Session
        {
            get { return _session; }
            set { _session = value; }
        }
        /// <summary>
        /// Gets or sets the raw JSON constraint definition for use when initializing the filter.
        /// </summary>
        public String JsonConstraints
        {
            get { return _jsonConstraints; }
            set { _jsonConstraints = value; }
        }
        /// <summary>
        /// Gets the list of filter operations to execute in-order.
        /// </summary>
        public List<BatchFilterOperation> Operations
        {
            get { return _operations; }
        }
        /// <summary>
        /// Gets or sets the dotted address used to locate the attributes being filtered by in the configuration object.
        /// </summary>
        public string SourceDottedAddress
        {
            get { return _sourceDottedAddress; }
            set { _sourceDottedAddress = value; }
        }

        /// <summary>
        /// Gets or sets the dotted address of a linked field within a filter configuration
        /// </summary>
        public string LinkedDottedAddress
        {
            get { return _linkedDottedAddress; }
            set { _linkedDottedAddress = value; }
        }

        /// <summary>
        /// Gets or sets whether the filter is being edited inline.
        /// </summary>
        public bool IsInlineEdit
        {
            get { return _isInlineEdit; }
            set { _isInlineEdit = value; }
        }

        /// <summary>
        /// Process the input XML Document containing the batch request header and the set of filter operations to be executed
        /// </summary>
        /// <param name="xmlDoc">XmlDocument containing our request and corresponding operations</param>
        private void _processXmlDocument(Meldanix.Core.Session session, System.Xml.XmlDocument xmlDoc, string jsonConstraints)
        {
            //populate the filter request object
            if (xmlDoc.HasChildNodes)
            {
                // Only the first child is treated as the request header; any sibling nodes are
                // ignored.
                System.Xml.XmlNode ndReq = xmlDoc.FirstChild;
                _session = session;
                _jsonConstraints = jsonConstraints;

                // Every header field must be present: a missing node makes SelectSingleNode return
                // null and the constructor throw, and text that is not a number or boolean throws
                // FormatException.
                _filterId   = Convert.ToInt64(ndReq.SelectSingleNode("filterId").InnerText);
                _filterGuid = ndReq.SelectSingleNode("filterGuid").InnerText;
                _bindToParent = Convert.ToBoolean(ndReq.SelectSingleNode("bindtoparent").InnerText);
                _screenId = Convert.ToInt64(ndReq.SelectSingleNode("screenId").InnerText);
                _classId = Convert.ToInt64(ndReq.SelectSingleNode("classId").InnerText);
                _objectId = Convert.ToInt64(ndReq.SelectSingleNode("objectId").InnerText);
                _viewId   = Convert.ToInt64(ndReq.SelectSingleNode("viewId").InnerText);
                _viewItemId   = Convert.ToInt64(ndReq.SelectSingleNode("viewItemId").InnerText);
                _sourceDottedAddress = ndReq.SelectSingleNode("sourceDottedAddress").InnerText;
                _linkedDottedAddress = ndReq.SelectSingleNode("linkedDottedAddress").InnerText;
                _isInlineEdit = Convert.ToBoolean(ndReq.SelectSingleNode("isInlineEdit").InnerText);
                

                //grab the operations to be executed
                System.Xml.XmlNode ndOpts = ndReq.SelectSingleNode("operations");
                // With no operations node the request is still valid and simply has no operations.
                if (ndOpts != null)
                {
                    // Operations are added in document order, and the list is meant to run in that
                    // order.
                    foreach (System.Xml.XmlNode op in ndOpts.ChildNodes)
                    {
                        // An operation node with no children ends the whole parse with an
                        // exception, and the operations already added are lost along with the
                        // request.
                        if (op.HasChildNodes)
                        {
                            // otype is cast to the enum without a range check; a value with no
                            // matching case falls through to default.
                            BatchFilterOperationTypes opType = (BatchFilterOperationTypes)Convert.ToInt32(op.SelectSingleNode("otype").InnerText);

                            switch (opType)
                            {
                                case BatchFilterOperationTypes.InitializeFilter:
                                    _operations.Add(new InitializeFilterFilterOperation(session, op.SelectSingleNode("uuid").InnerText,
                                                                                                 _filterGuid,
                                                                                                 _filterId,
                                                                                                 _screenId,
                                                                                                 _viewItemId,
                                                                                                 _classId,
                                                                                                 _objectId,
                                                                                                 _bindToParent,
                                                                                                 IsInlineEdit,
                                                                                                 Convert.ToInt32(op.SelectSingleNode("itemsPerPage").InnerText),
                                                                                                 jsonConstraints,
                                                                                                 ViewItemUtilities.Filters.GetAPIConstraints(op.SelectSingleNode("constraints").InnerText, true),
                                                                                                 SourceDottedAddress,
                                                                                                 LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.Refresh:
                                    _operations.Add(new RefreshFilterOperation(session, op.SelectSingleNode("uuid").InnerText,_filterGuid, _filterId,
                                                                                        _screenId, _viewItemId, _classId,
                                                                                        _objectId, _bindToParent, IsInlineEdit,
                                                                                        Convert.ToInt32(op.SelectSingleNode("itemsPerPage").InnerText), jsonConstraints, ViewItemUtilities.Filters.GetAPIConstraints(op.SelectSingleNode("constraints").InnerText, true),
                                                                                        SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.PageResults:
                                    _operations.Add(new PageFilterOperation(session,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _screenId, _viewItemId, _classId,
                                                                            _objectId, IsInlineEdit, _bindToParent,
                                                                            (PaginationType)Convert.ToInt32(op.SelectSingleNode("direction").InnerText),
                                                                            Convert.ToInt32(op.SelectSingleNode("itemsPerPage").InnerText),
                                                                            SourceDottedAddress,
                                                                            LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.SearchFilter:
                                    _operations.Add(new SearchOperation(session,
                                                                        op.SelectSingleNode("uuid").InnerText,
                                                                        _filterGuid, _filterId,
                                                                        _screenId, _viewItemId, _classId,
                                                                        _objectId, _bindToParent, IsInlineEdit, jsonConstraints,
                                                                        ViewItemUtilities.Filters.GetAPIConstraints(op.SelectSingleNode("constraints").InnerText, true), SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.AddExistingItems:
                                    _operations.Add(new AddExistingItemsOperation(session,
                                                                                  op.SelectSingleNode("uuid").InnerText,
                                                                                  _filterGuid, _filterId,
                                                                                  _screenId, _viewItemId, _classId,
                                                                                  _objectId, _bindToParent, IsInlineEdit, SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.SortResults:
                                    // An empty dataaddress clears the sort: the column is passed
                                    // as null and the direction as None.
                                    if (!op.SelectSingleNode("dataaddress").InnerText.Equals(""))
                                    {
                                        _operations.Add(new SortFilterOperation(session,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _screenId, _viewItemId, _classId,
                                                                            _objectId, _bindToParent, IsInlineEdit,
                                                                            op.SelectSingleNode("dataaddress").InnerText,
                                                                            (SortType)Convert.ToInt32(op.SelectSingleNode("direction").InnerText),
                                                                            SourceDottedAddress, LinkedDottedAddress));
                                    }
                                    else
                                    {
                                        _operations.Add(new SortFilterOperation(session,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _screenId, _viewItemId, _classId,
                                                                            _objectId, _bindToParent, IsInlineEdit, null, SortType.None, SourceDottedAddress, LinkedDottedAddress));
                                    }
                                    break;
                                case BatchFilterOperationTypes.GroupResults:
                                    _operations.Add(new GroupFilterOperation(session, _screenId,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _viewItemId, _classId, SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.SaveSettings:
                                    _operations.Add(new SaveSettingsFilterOperation(session, _screenId,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _viewItemId, _classId, SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.Export:
                                    _operations.Add(new ExportFilterOperation(session, _screenId,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _viewItemId, _classId, SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.Print:
                                    _operations.Add(new PrintFilterOperation(session, _screenId,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _viewItemId, _classId, SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.CloseFilter:
                                    _operations.Add(new CloseFilterOperation(session, _screenId,
                                                                            op.SelectSingleNode("uuid").InnerText,
                                                                            _filterGuid, _filterId,
                                                                            _viewItemId, _classId, SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.CreateObject:
                                 
                                    _operations.Add(new CreateObjectFilterOperation(session, _screenId,
                                                                                op.SelectSingleNode("uuid").InnerText,
                                                                                _filterGuid, _filterId,
                                                                                _viewItemId, _classId,
                                                                                _objectId, Convert.ToInt64(op.SelectSingleNode("createclassid").InnerText),
                                                                                op.SelectSingleNode("sourcedottedaddress").InnerText, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.DeleteObject:
                                    _operations.Add(new DeleteObjectFilterOperation(session, _screenId,
                                                                                 op.SelectSingleNode("uuid").InnerText,
                                                                                 _filterGuid, _filterId,
                                                                                _viewItemId, Convert.ToInt64(op.SelectSingleNode("classid").InnerText),
                                                                                Convert.ToInt64(op.SelectSingleNode("objectid").InnerText), SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                case BatchFilterOperationTypes.SaveObject:
                                    List<SaveObjectOperationObject> objects = new List<SaveObjectOperationObject>();
                                    // Each child of "d" is one row to save; every row needs the
                                    // nodes _cId, _oId and _dId.
                                    foreach (System.Xml.XmlNode realObjNode in op.SelectSingleNode("d").ChildNodes)
                                    {
                                        SaveObjectOperationObject obj = new SaveObjectOperationObject()
                                        {
                                            ClassId = Convert.ToInt64(realObjNode.SelectSingleNode("_cId").InnerText),
                                            ObjectId = Convert.ToInt64(realObjNode.SelectSingleNode("_oId").InnerText),
                                            DeleteId = Convert.ToInt64(realObjNode.SelectSingleNode("_dId").InnerText),
                                            Session = session
                                        };

                                        obj.Values = new Dictionary<string, string>();
                                        // Attribute values are keyed by the "item" XML attribute.
                                        // A repeated name in the same row makes Dictionary.Add
                                        // throw.
                                        foreach (System.Xml.XmlNode val in realObjNode.SelectSingleNode("d").ChildNodes)
                                        {
                                            string attributeName = val.Attributes.GetNamedItem("item").Value;
                                            obj.Values.Add(attributeName, val.InnerText);
                                        }

                                        objects.Add(obj);

                                        // The cached query results are marked stale once for each
                                        // saved row, while the request is still being parsed and
                                        // before the save itself runs.
                                        Filters.MarkFilterQueryResultsStale(_filterGuid, session);
                                    }

                                    _operations.Add(new SaveObjectFilterOperation(session, _screenId,
                                                                                 op.SelectSingleNode("uuid").InnerText,
                                                                                 _filterGuid, _filterId,
                                                                                 _viewItemId, _classId,
                                                                                _objectId, objects, SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                // The row's class and object, the related class and object, and
                                // the dotted address all come from the operation node, not from
                                // the request header.
                                case BatchFilterOperationTypes.RelatedObjectData:
                                    _operations.Add(new RelatedObjectDataOperation(session,
                                                                                 op.SelectSingleNode("uuid").InnerText,
                                                                                 _filterGuid, _filterId,
                                                                                 _viewItemId, _classId, _screenId,
                                                                                 _objectId, 
                                                                                 Convert.ToInt64(op.SelectSingleNode("rowclassid").InnerText),
                                                                                 Convert.ToInt64(op.SelectSingleNode("rowobjectid").InnerText), 
                                                                                 op.SelectSingleNode("dottedaddress").InnerText,
                                                                                Convert.ToInt64(op.SelectSingleNode("relatedclassid").InnerText), 
                                                                                Convert.ToInt64(op.SelectSingleNode("relatedobjectid").InnerText), SourceDottedAddress, LinkedDottedAddress));
                                    break;
                                default:
                                    // An unknown operation type is logged and skipped, so the rest
                                    // of the batch still runs.
                                    Meldanix.Logging.ErrorViewerWriter.WriteMessage("Unknown filter operation");
                                    continue;

                            }
                        }
                        else {
                            // This exception propagates out of the BatchFilterRequest constructor.
                            throw new Exception("Invalid Filter Operation");
                        }
                    }
                }
            }
        }   
    }
}
