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
///Provides the ability to retrieve policy rules</summary>
internal class ROIPricingPolicyRuleDataAccess:DataAccessBase{internal ROIPricingPolicyRuleDataAccess(string datasourceName):base(datasourceName){}/// <summary>
///Retrieves all policy rules</summary>
///
///<returns>All policy rules</returns>
internal ROIPricingPolicyRuleList GetAllRules(){return _getPricingPolicyRules.ExecuteListAs<ROIPricingPolicyRuleList>(NewDataOperation());}private static IQuery _getPricingPolicyRules=Select.From<roipricingpolicyrule>().EndQuery;}}
