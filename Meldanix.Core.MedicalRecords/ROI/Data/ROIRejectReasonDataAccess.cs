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
namespace Meldanix.Core.MedicalRecords.ROI.Data{using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Data.Legacy.Extensions;using Meldanix.Data.StaticQuery;using FenteLor;/// <summary>
///Provides the ability to retrieve reject reasons</summary>
///
///<seealso cref="DataAccessBaseSessionAware"/>
internal class ROIRejectReasonDataAccess:DataAccessBaseSessionAware{internal ROIRejectReasonDataAccess(Session session):base(session){}/// <summary>
///Retrieves all reject reasons</summary>
///
///<param name="facilityID">Identifier representing a facility</param>
///
///<returns>A collection of reject reasons</returns>
internal ROIRejectReasonList GetRejectReasonsByFacility(long facilityID){ROIRejectReasonList reasons=new ROIRejectReasonList();reasons.AddRange(_getReasonsByFacility.ExecuteList(NewDataOperation(),facilityID).As<roirejectreason,ROIRejectReason>(reason=>{reason.Session=Session;}));return reasons;}/// <summary>
///Returns a reject reason with the matching identifier</summary>
///
///<param name="id">Identifier which represents a reject reason</param>
///
///<returns>The release of information reject reason with the matching identifier</returns>
internal ROIRejectReason GetRejectReason(long id){return _getReasonByID.ExecuteAs<ROIRejectReason>(NewDataOperation(),id);}private static IQuery _getReasonsByFacility=Select.From<roirejectreason>().Where.Column(roirejectreason.Columns.FACILITYNUM).Equals.ConstantValue(0).Or.Column(roirejectreason.Columns.FACILITYNUM).Equals.Value.OrderAscendingBy.Column(roirejectreason.Columns.REJECTREASONNAME).EndQuery;private static IQuery _getReasonByID=Select.From<roirejectreason>().Where.Column(roirejectreason.Columns.REJECTREASONNUM).Equals.Value.EndQuery;}}
