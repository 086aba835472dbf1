/*
 * Reads integration gateway configuration from one data source: web projects, web services,
 * operations, their field items and on-ramp options, plus message types, segment definitions and a
 * few name lookups. GetEISWebprojectDetails loads each related table in full and links the rows by
 * id in memory into one graph, projects over services over operations over fields, instead of
 * querying once per parent. The other methods each run one filtered select, built either from a
 * WhereClause on the spot or from one of the static queries prebuilt at the bottom. Several
 * lookups return null or an empty string when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using Meldanix.Configuration.Repository;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Logging;
using Meldanix.Types;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using StaticQuery = Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Each query calls NewDataOperation separately, and the class keeps no query results between
    /// calls.
    /// </summary>
    public class DataAccess : DataAccessBase
    {
        private string _datasource = "";

        #region constructors
        public DataAccess(string dataSource) : base(dataSource)
        {
            _datasource = dataSource;
        }

        public DataAccess(Session session) : base(session.DataSourceName)
        {
            _datasource = session.DataSourceName;
        }
        #endregion

        #region EIS Specific Data Access Methods
        public ParseFileList GetParseFileList(long keysetId)
        {
            var cmd = new WhereClause();
            cmd.Add(parsefiledesc.Columns.KEYSETTABLENUM, keysetId);
            return NewDataOperation().SelectList<ParseFileList>(cmd);
        }

        public KeysetProcess GetKeysetProcess(long parsefilenum)
        {
            var cmd = new WhereClause();
            cmd.Add(keysetprocess.Columns.PARSEFILENUM, parsefilenum);
            return NewDataOperation().Select<KeysetProcess>(cmd);
        }

        /// <summary>
        /// Loads six tables whole and joins them in memory, so the number of reads per call is the
        /// same however many projects exist. The order matters: operations get their fields and
        /// on-ramp options first, then are attached to services, which are then attached to
        /// projects, so each level is complete before its parent takes it.
        /// </summary>
        public EISGatewayWebProjectList GetEISWebprojectDetails()
        {
            var webProjects = NewDataOperation().SelectList<EISGatewayWebProjectList>();
            webProjects.SortByName();

            var webServices = NewDataOperation().SelectList<EISGatewayWebServiceList>();
            webServices.SortByName();

            var operations = NewDataOperation().SelectList<EISGatewayOperationList>();
            operations.SortByName();

            // Holds every field once; fields of operations linked to no web service attach only to
            // operations that no service reaches.
            var opItems = NewDataOperation().SelectList<EISGatewayOpItemList>();

            // Cross-reference rows pairing web services with operations; one operation may appear
            // under more than one service.
            var webServiceXOperations = NewDataOperation().SelectList<EISGatewayWebServiceXOperationList>();

            var operationOnRampOptions = NewDataOperation().SelectList<EISGatewayOnRampOptionsList>();

            foreach(EISGatewayOperation operation in operations)
            {
                var operationOpItemsList = new EISGatewayOpItemList();
                operationOpItemsList.AddRange(opItems.FindAll(opItem => opItem.OperationNum == operation.ID));
                operation.SetOpItems(operationOpItemsList);
                // SingleOrDefault leaves the on-ramp options null when the operation has no
                // on-ramp row, and throws InvalidOperationException when it has more than one.
                operation.SetOnRampOptions(operationOnRampOptions.SingleOrDefault(onramp => onramp.OperationNum == operation.ID));
            }

            foreach(EISGatewayWebService svc in webServices)
            {
                var eisOpsForWebService = new EISGatewayOperationList();
                // A deferred LINQ query, so it is re-run over every cross-reference row for each
                // Contains call in the FindAll below.
                var opIds =
                (
                    from sxo in webServiceXOperations
                    where sxo.WebServiceNum == svc.ID
                    select sxo.OperationNum
                );

                foreach(var operation in operations.FindAll(op => opIds.Contains(op.ID)))
                {
                    // An operation linked to several services is added to each service's list, but
                    // WebService keeps only the last service processed, in name order.
                    operation.WebService = svc;
                    eisOpsForWebService.Add(operation);
                }

                svc.SetOperations(eisOpsForWebService);
            }

            foreach(EISGatewayWebProject project in webProjects)
            {
                var projWebservices = new EISGatewayWebServiceList();
                // Services whose ProjectNum matches no project are not reachable from the returned
                // graph.
                projWebservices.AddRange(webServices.FindAll(websvc => websvc.ProjectNum == project.ID));
                project.SetWebServices(projWebservices);
            }

            return webProjects;
        }

        public EISGatewayWebServiceList GetEISWebServices(long projectId)
        {
            var cmd = new WhereClause();
            cmd.Add(eisgwwebservice.Columns.WEBSERVICEPROJNUM, projectId);

            return NewDataOperation().SelectList<EISGatewayWebServiceList>(cmd);
        }

        public EISGatewayOperationList GetEISOperations()
        {
            return NewDataOperation().SelectList<EISGatewayOperationList>();
        }

        /// <summary>
        /// Joins operations to the service cross-reference table and converts the raw rows to
        /// EISGatewayOperation wrappers; an operation appears once per link row to this service.
        /// </summary>
        public EISGatewayOperationList GetEISOperations(long webServiceId)
        {
            var eisOperationArr = new EISGatewayOperationList();
            var ops = _operationsForWebServiceQuery
                        .ExecuteList(NewDataOperation(), webServiceId);
            eisOperationArr.AddRange(ops.As<eisgwoperation, EISGatewayOperation>());

            return eisOperationArr;
        }

        public EISGatewayOperation GetEISOperation(long operationId)
        {
            // Reads every operation and then looks operationId up in that full list, so each call
            // costs a whole-table read; the result carries no op items or on-ramp options, which
            // only GetEISWebprojectDetails attaches.
            return GetEISOperations().Find(operationId);
        }

        public EISGatewayOpItemList GetOpItems(long operationId)
        {
            var cmd = new WhereClause();
            cmd.Add(eisgwopitem.Columns.EISGWOPERATIONNUM, operationId);

            return NewDataOperation().SelectList<EISGatewayOpItemList>(cmd);
        }

        public EISGatewayOpItemList GetEISWebOpItemList()
        {
            // The inner join yields one row per op item per service link: an operation tied to two
            // services has its items twice here, and items of operations tied to no service are
            // absent.
            var dataSet = _getEISWebRelatedOpItems.ExecuteList(NewDataOperation());
            var opItems = new EISGatewayOpItemList();
            
            foreach(StaticQuery.AggregateDataObject item in dataSet)
            {
                // Each aggregate row is cut back to its eisgwopitem part; the joined
                // cross-reference columns are dropped.
                opItems.Add(new EISGatewayOpItem(item.GetDataObject<eisgwopitem>()));
            }
            return opItems;            
        }

        public void GetCustomerData(out string installid, out string customerNumer)
        {
            installid = string.Empty;
            customerNumer = string.Empty;

            // Reads the license row with no filter and copies its install id and customer number
            // into the out parameters, replacing the empty defaults set above.
            var license = NewDataOperation().Select<licensetable>();
            installid = license.installid;
            customerNumer = license.customernumber;
        }

        public MessageType GetMessageTypeForSubscription(long docTypeID)
        {
            // docTypeID pairs with the ITEMTYPENUM placeholder and 4 with FLAGS, following their
            // order in the query; FLAGS must equal 4 exactly, so configs with other bits set
            // beside it do not match.
            var dataSet = _msgTypeForSubscriptionQuery.ExecuteList(NewDataOperation(), docTypeID, (long)4);

            var msgTypeList = new MessageTypeList();
            msgTypeList.AddRange(dataSet.As<messagetype, MessageType>());

            var msgCount = msgTypeList.Count;
            // Exactly one schema is returned; two or more is an error rather than a choice, and
            // none gives null, which callers must handle.
            if (msgCount == 1)
            {
                return msgTypeList[0];
            }
            else if (msgCount > 1)
            {
                throw new Exception(String.Format("More than one Message Schema found for the Document Type - {0}", docTypeID));
            }
            else
            {
                return null;
            }
        }

        public MessageSegmentList GetMessageSegments(long messageTypeID)
        {
            return _getMsgSegmentsQuery.ExecuteListAs<MessageSegmentList>(NewDataOperation(), messageTypeID);
        }

        public System.IO.Stream GetSegmentDefinition(long messageTypeID, long segmentType)
        {
            // GetSegmentDefinitionBlob returns 0 when no segment row matches, and the same happens
            // for a row whose blob number is 0; either way no stream is opened and null is
            // returned.
            long obBlob = GetSegmentDefinitionBlob(messageTypeID, segmentType);
            if (obBlob != 0)
            {
                return BlobAccess<eissegtypedefinition>.ReadBlob(this.DataSourceName, obBlob);
            }
            return null;
        }

        private long GetSegmentDefinitionBlob(long messageTypeID, long segmentType)
        {
            var msgSegmentType = _getSegDefBlobQuery.Execute<messagesegmenttype>(NewDataOperation(), messageTypeID, segmentType);
            if (msgSegmentType != null)
            {
                return msgSegmentType.obblobnum;
            }
            return 0;
        }

        public string GetDocumentNameFromID(long docHandle)
        {
            string retVal = string.Empty;
            // Only ITEMNAME is selected; an unknown handle gives an empty string, never null.
            var dbObj = _getDocumentNameByIDQuery.Execute<itemdata>(this.NewDataOperation(), docHandle);
            if (dbObj != null)
            {
                retVal = dbObj.itemname;
            }
            return retVal;
        }

        public string GetWVObjectNameFromID(long objectID)
        {
            string retVal = string.Empty;
            // Looks the object up by OBJECTID and selects only its name; an unknown id gives an
            // empty string.
            var dbObj = _getWVObjectNameByIDQuery.Execute<rmobject>(this.NewDataOperation(), objectID);
            if (dbObj != null)
            {
                retVal = dbObj.rmobjectname;
            }
            return retVal;
        }
        #endregion

        #region Static Queries
        /// <summary>
        /// Static queries are built once for the type and shared by every DataAccess instance. This
        /// one finds the message types reached from a document type through the external event URL
        /// configurations linked to it.
        /// </summary>
        private static StaticQuery.IQuery _msgTypeForSubscriptionQuery =
        StaticQuery.Select
                .From<messagetype>()
                .InnerJoin<exteventurlxdoctype>().On.Column(exteventurlxdoctype.Columns.MESSAGETYPENUM).Equals.Column(messagetype.Columns.MESSAGETYPENUM)
                .InnerJoin<exteventurlconfig>().On.Column(exteventurlconfig.Columns.EXTEVENTURLNUM).Equals.Column(exteventurlxdoctype.Columns.EXTEVENTURLNUM)
                .Where.Column(exteventurlxdoctype.Columns.ITEMTYPENUM).Equals.Value
                .And.Column(exteventurlconfig.Columns.FLAGS).Equals.Value
                .EndQuery;


        private static StaticQuery.IQuery _getMsgSegmentsQuery =

        StaticQuery.Select
                    .From<messagesegmenttype>()
                    .Where.Column(messagesegmenttype.Columns.MESSAGETYPENUM).Equals.Value
                    .EndQuery;

        /// <summary>
        /// Same table as the segment list query, narrowed to one segment type; Execute takes a
        /// single row from the result.
        /// </summary>
        private static StaticQuery.IQuery _getSegDefBlobQuery =

        StaticQuery.Select
                    .From<messagesegmenttype>()
                    .Where.Column(messagesegmenttype.Columns.MESSAGETYPENUM).Equals.Value
                    .And.Column(messagesegmenttype.Columns.SEGMENTTYPE).Equals.Value
                    .EndQuery;

        private static StaticQuery.IQuery _operationsForWebServiceQuery =
        StaticQuery.Select
            .From<eisgwoperation>()
            .InnerJoin<eisgwwebsvcxoperation>().On.Column(eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM).Equals.Column(eisgwoperation.Columns.EISGWOPERATIONNUM)
            .Where.Column(eisgwwebsvcxoperation.Columns.EISWEBSERVICENUM).Equals.Value
        .EndQuery;

        private static StaticQuery.IQuery _getEISWebRelatedOpItems =
        StaticQuery.Select
            .From<eisgwopitem>()
            .InnerJoin<eisgwwebsvcxoperation>().On.Column(eisgwopitem.Columns.EISGWOPERATIONNUM)
                .Equals.Column(eisgwwebsvcxoperation.Columns.EISGWOPERATIONNUM)
        .EndQuery;
        
        private static StaticQuery.IQuery _getDocumentNameByIDQuery =
        StaticQuery.Select
            .Columns(itemdata.Columns.ITEMNAME)
            .From<itemdata>()
            .Where.Column(itemdata.Columns.ITEMNUM).Equals.Value
        .EndQuery;

        private static StaticQuery.IQuery _getWVObjectNameByIDQuery = 
        StaticQuery.Select
            .Columns(rmobject.Columns.RMOBJECTNAME)
            .From<rmobject>()
            .Where.Column(rmobject.Columns.OBJECTID).Equals.Value
        .EndQuery;
        #endregion
    }
}
