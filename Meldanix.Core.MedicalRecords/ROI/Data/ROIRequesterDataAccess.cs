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
namespace Meldanix.Core.MedicalRecords.ROI.Data{using Meldanix.Data;using Meldanix.Data.Legacy;using FenteLor;/// <summary> Provides the ability to retrieve release of information requesters and mark them inactive</summary>
/// <summary>
/// Status 0 marks an active requester, and only those are listed by GetRequesters, sorted by name.
/// MarkRequesterInActive writes status 1 to the STATUS column alone, leaving the row and its links
/// in place. It returns false when no row has the given ID. GetRequester does not filter on status,
/// so inactive requesters can still be loaded by ID.
/// </summary>
internal class ROIRequesterDataAccess:DataAccessBaseSessionAware{internal ROIRequesterDataAccess(Session session):base(session){}/// <summary> Retrieves the release of information requesters</summary>
///
///<returns>A collection of requesters</returns>
///
///<seealso cref="ROIRequester"/>
///<seealso cref="ROIRequesterList"/>
internal ROIRequesterList GetRequesters(){WhereClause whereClause=new WhereClause();whereClause.Add(roirequestloc.Columns.STATUS,0L);OrderClause orderClause=new OrderClause();orderClause.Add(roirequestloc.Columns.REQUESTORNAME);return NewDataOperation().SelectList<ROIRequesterList>(whereClause,orderClause);}/// <summary> Mark a Requester as "inactive" in the database; this essentially deletes the requester but does not lose historical connections in the db </summary>
///
///<returns>True/False (success/error)</returns>
internal bool MarkRequesterInActive(long ID){roirequestloc record=new roirequestloc(){roilocationnum=ID,status=1L};WhereClause whereClause=new WhereClause();whereClause.Add(roirequestloc.Columns.ROILOCATIONNUM,ID);return NewDataOperation().Update(record,whereClause,roirequestloc.Columns.STATUS)>0;}/// <summary> Retrieves a requester with the matching identifier</summary>
///
///<param name="id">Identifier which represents a requester</param>
///
///<returns> An instance of the ROI requester</returns>
///
///<seealso cref="ROIRequester"/>
internal ROIRequester GetRequester(long id){WhereClause whereClause=new WhereClause();whereClause.Add(roirequestloc.Columns.ROILOCATIONNUM,id);return NewDataOperation().Select<ROIRequester>(whereClause);}}}
