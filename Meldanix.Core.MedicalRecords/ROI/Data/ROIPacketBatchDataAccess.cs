using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI.Data{using Meldanix;using Meldanix.Common.Core.Healthcare;using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Data.Legacy.Extensions;using Meldanix.Data.StaticQuery;using Meldanix.Logging;using FenteLor;using System.Collections.Generic;using System.Linq;/// <summary>
///Data access class used to retrieve release of information packet batches</summary>
///
///<remarks>
///Packet batches represent the package which will be sent through an output channel.</remarks>
///
///<seealso cref="ROIPacketBatch"/>
///<seealso cref="ROIPacketBatchList"/>
internal class ROIPacketBatchDataAccess:DataAccessBaseSessionAware{internal ROIPacketBatchDataAccess(Session session):base(session){}/// <summary>
///Returns the next package in the queue for the service and locks it</summary>
///
///<returns>A release of information packet batch</returns>
///
///<seealso cref="ROIPacketBatch"/>
internal ROIPacketBatch GetNextBatch(){WhereClause whereClause=new WhereClause();whereClause.Add(roipacketbatch.Columns.STATUS,1L,Meldanix.Data.Operator.Equals);whereClause.Add(roipacketbatch.Columns.STATUS,2L,Meldanix.Data.Operator.Equals,Meldanix.Data.Connector.Or);OrderClause orderClause=new OrderClause();orderClause.Add(roipacketbatch.Columns.ROIPACKETBATCHNUM,Meldanix.Data.Legacy.OrderType.Ascending);foreach(ROIPacketBatch batch in NewDataOperation().SelectList<ROIPacketBatchList>(whereClause,orderClause)){if(batch.TryLock())return batch;TraceLogWriter.Write("Packet batch '{0}' is currently locked.  Getting next batch...",batch.ID);}return null;}/// <summary> Retrieves the packet batches associated with a release of information request and are available to be processed by the service. </summary>
///
///<param name="requestID">Identifier representing a release of information request</param>
///
///<returns> A collection of release of information packet batches. </returns>
internal IEnumerable<ROIPacketBatch> GetWaitingBatchesForRequest(long requestID){return _getWaitingBatchesByRequest.ExecuteList(NewDataOperation(),requestID).As<roipacketbatch,ROIPacketBatch>(batch=>{batch.Session=Session;});}/// <summary>
///Retrieves a release of information packet batch</summary>
///
///<param name="id">Identifier representing a release of information packet batch record</param>
///
///<returns> A release of information packet batch object</returns>
internal ROIPacketBatch GetBatch(long id){WhereClause whereClause=new WhereClause();whereClause.Add(roipacketbatch.Columns.ROIPACKETBATCHNUM,id);return NewDataOperation().Select<ROIPacketBatch>(whereClause);}/// <summary>
///Resets the packets associated with the specified release of information request</summary>
///
///<param name="requestID">Identifier representing a release of information request</param>
internal void ResetPacket(long requestID){_resetPacketByRequestID.Execute(NewDataOperation(),requestID);}internal ROIPacketBatchList GetBatchesForRequests(IEnumerable<long> requestIDs){ROIPacketBatchList batches=new ROIPacketBatchList();if(requestIDs.HasItems())foreach(InClauseList inClause in requestIDs.Slice().AsInClauseList())batches.AddRange(_getBatchesByRequests.ExecuteListAs<ROIPacketBatchList>(NewDataOperation(),inClause));return batches;}internal ROIPacketBatch GetBatchForRequest(long requestID){WhereClause whereClause=new WhereClause();whereClause.Add(roipacketbatch.Columns.ROIREQUESTNUM,requestID);return NewDataOperation().Select<ROIPacketBatch>(whereClause);}private static IQuery _getWaitingBatchesByRequest=Select.From<roipacketbatch>().Where.Column(roipacketbatch.Columns.ROIREQUESTNUM).Equals.Value.And.BeginScope.Column(roipacketbatch.Columns.STATUS).Equals.ConstantValue(1L).Or.Column(roipacketbatch.Columns.STATUS).Equals.ConstantValue(2L).EndScope.OrderAscendingBy.Column(roipacketbatch.Columns.ROIPACKETBATCHNUM).EndQuery;private static IQuery _getBatchesByRequests=Select.From<roipacketbatch>().Where.Column(roipacketbatch.Columns.ROIREQUESTNUM).In.Values.OrderAscendingBy.Column(roipacketbatch.Columns.ROIREQUESTNUM).EndQuery;private static IModifierQuery<roipacketbatch>_resetPacketByRequestID=Meldanix.Data.Update<roipacketbatch>.Set.Column(roipacketbatch.Columns.STATUS).Equals.ConstantValue(1L).Where.Column(roipacketbatch.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;static ROIPacketBatchDataAccess(){_getWaitingBatchesByRequest.SuppressParameterization=true;}}}
