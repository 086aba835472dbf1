using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.ROI.Data{using Meldanix.Common.Core.Healthcare;using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Data.StaticQuery;using FenteLor;using System.Collections.Generic;/// <summary>Provides the ability to retrieve comments for release of information requests</summary>
/// <summary>
/// Request IDs are split into slices, and each slice runs as its own IN query, with the results
/// appended in slice order. Neither query sorts, so comment order within a slice is whatever the
/// database returns. GetCommentForRequest reads a single comment; if a request has several notes,
/// nothing here decides which one is returned.
/// </summary>
internal class ROIRequestCommentDataAccess:DataAccessBaseSessionAware{internal ROIRequestCommentDataAccess(Session session):base(session){}/// <summary>
///Retrieves all comments for the collection of release of information requests</summary>
///<param name="requestIDs">Identifier which represents a record release request</param>
public ROIRequestCommentList GetCommentsForRequests(IEnumerable<long>requestIDs){ROIRequestCommentList comments=new ROIRequestCommentList();foreach(InClauseList inClause in requestIDs.Slice().AsInClauseList())comments.AddRange(_getCommentsForRequestIDs.ExecuteListAs<ROIRequestCommentList>(NewDataOperation(),inClause));return comments;}/// <summary>
///Retrieves comment associated with a particular release of information request</summary>
///
///<param name="requestID">Identifier which represents a record release request</param>
public ROIRequestComment GetCommentForRequest(long requestID){return _getCommentForRequestID.ExecuteAs<ROIRequestComment>(NewDataOperation(),requestID);}private static IQuery _getCommentsForRequestIDs=Select.From<roirequestnote>().Where.Column(roirequestnote.Columns.ROIREQUESTNUM).In.Values.EndQuery;private static IQuery _getCommentForRequestID=Select.From<roirequestnote>().Where.Column(roirequestnote.Columns.ROIREQUESTNUM).Equals.Value.EndQuery;}}
