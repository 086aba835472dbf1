namespace Meldanix.Core.MedicalRecords.ROI.Data{using Meldanix.Data;using Meldanix.Data.Legacy;using Meldanix.Data.Legacy.Extensions;using Meldanix.Data.StaticQuery;using FenteLor;/// <summary>
///Provides the ability to retrieve policy rules</summary>
internal class ROIPricingPolicyRuleDataAccess:DataAccessBase{internal ROIPricingPolicyRuleDataAccess(string datasourceName):base(datasourceName){}/// <summary>
///Retrieves all policy rules</summary>
///
///<returns>All policy rules</returns>
internal ROIPricingPolicyRuleList GetAllRules(){return _getPricingPolicyRules.ExecuteListAs<ROIPricingPolicyRuleList>(NewDataOperation());}private static IQuery _getPricingPolicyRules=Select.From<roipricingpolicyrule>().EndQuery;}}
