using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.MedicalRecords.ROI;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Guard = Meldanix.Data.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// Specifies an ROI pricing policy rule which is used to price ROI requests.
  /// </summary>
  public class ROIPricingPolicyRule : CoreDataObjectContainerDataSourceBased<roipricingpolicyrule>, IDataIndexedById
  {
    #region Properties

    /// <summary>
    /// Gets the ID of the ROI pricing policy rule.
    /// </summary>
    public long ID
    {
      get { return dataObject.pricingrulenum; }
      set { dataObject.pricingrulenum = value; }
    }

    /// <summary>
    /// Gets or sets the ID of the ROI pricing policy this rule belongs to.
    /// </summary>
    public long PolicyID
    {
      get { return dataObject.pricingpolicynum; }
      set { dataObject.pricingpolicynum = value; }
    }

    /// <summary>
    /// The name of the pricing rule. This value cannot be <c>null</c>.
    /// </summary>
    public string Name
    {
      get { return dataObject.pricingrulename; }
      set { dataObject.pricingrulename = value; }
    }

    /// <summary>
    /// The type of pricing rule.
    /// </summary>
    public ROIPricingRuleType Type
    {
      get { return (ROIPricingRuleType)dataObject.pricingruletype; }
      set { dataObject.pricingruletype = (long)value; }
    }

    /// <summary>
    /// The page where this rule apply.
    /// </summary>
    public long StartPage
    {
      get { return dataObject.startpage; }
      set { dataObject.startpage = value; }
    }

    /// <summary>
    /// The last page of the document when this rule applies.
    /// </summary>
    public long EndPage
    {
      get { return dataObject.endpage; }
      set { dataObject.endpage = value; }
    }

    /// <summary>
    /// Cost of this rule applied.
    /// </summary>
    public decimal Cost
    {
      // Cost is stored as a whole number of cents. Reading divides by 100, so 1250 gives 12.50;
      // writing multiplies by 100 and rounds to a long, so 12.345 is stored as 1234 under
      // Convert's banker's rounding.
      get { return (decimal)dataObject.pricingcost / 100; }
      set { dataObject.pricingcost = Convert.ToInt64( value * 100 ); }
    }

    #endregion Properties

    #region Constructor / Create / Modify

    /// <summary>
    /// Creates an <c>ROIPricingPolicyRule</c> based off an FenteLor.roipricingpolicyrule.
    /// </summary>
    /// <param name="roipricingpolicyRuleDO">FenteLor.roipricingpolicyrule</param>
    /// <exception cref="ArgumentException">When <c>roipricingpolicyRuleDO</c> is <c>null</c>.</exception>
    public ROIPricingPolicyRule( roipricingpolicyrule roipricingpolicyRuleDO )
    {
      Guard.VerifyArgumentNotNull( roipricingpolicyRuleDO, nameof( roipricingpolicyRuleDO ) );

      dataObject = roipricingpolicyRuleDO;
    }

    /// <summary>
    /// Creates an empty <c>ROIPricingPolicyRule</c>.
    /// </summary>
    public ROIPricingPolicyRule()
    {
    }

    #endregion Constructor / Create / Modify

    #region Other Methods

    /// <summary>
    /// Every rule for the datasource is loaded and cached once under ROIPolicyRules, and the rule
    /// is then looked up by ID inside that cached set.
    /// </summary>
    internal static ROIPricingPolicyRule FromID( string datasourceName, long ruleID )
    {
      var rulesList = CoreUtility.GetDatasourceCollection( datasourceName,
        ( string d ) =>
        {
          var dataAccess = new ROIPricingPolicyRuleDataAccess( d );
          return dataAccess.GetAllRules();
        },
        CacheKey.ROIPolicyRules );
      return rulesList.Find( ruleID );
    }

    /// <summary>
    /// This reads from the same cached set of all rules as FromID, filtered by policy. The result
    /// is evaluated lazily, so an unknown policy gives an empty sequence.
    /// </summary>
    internal static IEnumerable<ROIPricingPolicyRule> GetRules( string datasourceName, long policyID )
    {
      var rulesList = CoreUtility.GetDatasourceCollection( datasourceName,
        ( string d ) =>
        {
          var dataAccess = new ROIPricingPolicyRuleDataAccess( d );
          return dataAccess.GetAllRules();
        },
        CacheKey.ROIPolicyRules );
      return rulesList.Where( r => r.PolicyID == policyID );
    }

    #endregion Other Methods
  }

  /// <summary>
  /// Returns a list of <see cref="ROIPricingPolicyRule"/>.
  /// </summary>
  public class ROIPricingPolicyRuleList : DataObjectList<ROIPricingPolicyRule>
  {
    /// <summary>
    /// Creates an empty <c>ROIPricingPolicyRuleList</c>
    /// </summary>
    public ROIPricingPolicyRuleList()
    {
    }
  }
}
