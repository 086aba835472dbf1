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
namespace Meldanix.Core.MedicalRecords.ROI.Data{using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Data.Legacy.Extensions;using Meldanix.Data.StaticQuery;using FenteLor;using System.Collections.Generic;using System.Linq;/// <summary>
///Provides the ability to read the privilege settings for all groups and users</summary>
internal class ROIPrivilegeDataAccess:DataAccessBase{internal ROIPrivilegeDataAccess(string datasourceName):base(datasourceName){}/// <summary>
///Retrieves the privilege settings</summary>
///
///<returns>A collection of privileges.</returns>
internal ROIPrivilegeList GetROIPrivileges(){IEnumerable<AggregateDataObject>results=_getROIPrivilegesQuery.ExecuteList(NewDataOperation(),0);ROIPrivilegeList privileges=new ROIPrivilegeList();privileges.AddRange(results.As<roiprivs,ROIPrivilege>((dataObject,privilege)=>{privilege.UserID=dataObject.GetDataObject<userxusergroup>().usernum;}));return privileges;}private static IQuery _getROIPrivilegesQuery=Select.Columns(userxusergroup.Columns.USERNUM,roiprivs.Columns.All).From<roiprivs>().InnerJoin<userxusergroup>().On.Column(userxusergroup.Columns.USERGROUPNUM).Equals.Column(roiprivs.Columns.USERGROUPNUM).Where.Column(userxusergroup.Columns.USERNUM).GreaterThan.Value.OrderAscendingBy.Column(userxusergroup.Columns.USERNUM).EndQuery;}}
