using System;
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
using System.Collections.Generic;using System.Linq;using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Data.Legacy.Extensions;using Meldanix.Data.StaticQuery;using FenteLor;namespace Meldanix.Core.MedicalRecords.ROI.Data{/// <summary>
///Provides the ability to retrieve the audit log entries of release of information requests</summary>
///
///<seealso cref="DataAccessBaseSessionAware"/>
internal class ROIRequestLogDataAccess:DataAccessBaseSessionAware{internal ROIRequestLogDataAccess(Session session):base(session){}/// <summary>
///Retrieves all release of information logs</summary>
///
///<param name="requestId">Identifier representing a record release request</param>
///
///<returns>A collection of release of information audit entries</returns>
internal ROIRequestLogList GetRequestLogEntries(long requestId){ROIRequestLogList entries=new ROIRequestLogList();foreach(roirequestlog logEntry in _getLogEntriesByRequestID.ExecuteList<roirequestlog>(NewDataOperation(),requestId))entries.Add(new ROIRequestAudit(Session,logEntry));return entries;}private static IQuery _getLogEntriesByRequestID=Select.From<roirequestlog>().Where.Column(roirequestlog.Columns.ROIREQUESTNUM).Equals.Value.OrderDescendingBy.Column(roirequestlog.Columns.ROIREQUESTLOGNUM).EndQuery;}}
