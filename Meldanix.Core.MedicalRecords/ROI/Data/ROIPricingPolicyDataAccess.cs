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
///Provides the ability to retrieve all policies by a facility</summary>
internal class ROIPricingPolicyDataAccess:DataAccessBase{internal ROIPricingPolicyDataAccess(string datasourceName):base(datasourceName){}/// <summary>
///Retrieves all policies by the unique identifier of a facility</summary>
///
///<param name="facilityID">Unique identifier representing a facility</param>
///
///<returns>A collection of pricing policies</returns>
internal ROIPricingPolicyList GetPricingPoliciesByFacility(long facilityID){ROIPricingPolicyList policies=new ROIPricingPolicyList();foreach(AggregateDataObject dataObject in _getPricingPoliciesByFacility.ExecuteList(NewDataOperation(),facilityID))policies.Add(new ROIPricingPolicy(dataObject.GetDataObject<roipricingpolicy>()));return policies;}private static IQuery _getPricingPoliciesByFacility=Select.Columns(roipricpolicyxfacility.Columns.All,roipricingpolicy.Columns.All).From<roipricingpolicy>().InnerJoin<roipricpolicyxfacility>().On.Column(roipricingpolicy.Columns.PRICINGPOLICYNUM).Equals.Column(roipricpolicyxfacility.Columns.PRICINGPOLICYNUM).Where.Column(roipricpolicyxfacility.Columns.FACILITYNUM).Equals.Value.EndQuery;}}
