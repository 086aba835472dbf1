/*
 * Prices release-of-information requests from the rules of a pricing policy, for a given page
 * count. Policies are loaded per facility, and rules are read from a cached data-source
 * collection. Each calculation looks its rule up again by ID. Flat rules charge their cost once
 * when the page count reaches the start page. Page rules charge for each page inside their start
 * and end range. GetPricingItems turns the rules that charge into line items and appends any
 * external items after them.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Core.MedicalRecords.ROI.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using System;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.ROI
{
  /// <summary>
  /// Specifies an ROI pricing policy which is used to price ROI requests.
  /// </summary>
  public class ROIPricingPolicy : CoreDataObjectContainerDataSourceBased<roipricingpolicy>
  {

    #region Properties

    /// <summary>
    /// Gets or sets the ID of the ROI pricing policy.
    /// </summary>
    public long ID
    {
      get { return dataObject.pricingpolicynum; }
      set { dataObject.pricingpolicynum = value; }
    }

    /// <summary>
    /// The name of the pricing policy.  This value cannot be null.
    /// </summary>
    public string Name
    {
      get { return dataObject.pricingpolicyname; }
      set { dataObject.pricingpolicyname = value; }
    }

    /// <summary>
    /// A description for the pricing policy, or <c>null</c>.
    /// </summary>
    public string Description
    {
      get { return dataObject.pricingpolicydesc; }
      set { dataObject.pricingpolicydesc = value; }
    }

    #endregion Properties

    #region Constructor / Create / Modify


    /// <summary>
    /// Creates an <see cref="ROIPricingPolicy"/> based off an FenteLor.roipricingpolicy.
    /// </summary>
    /// <param name="roipricingpolicyDO">FenteLor.roipricingpolicy</param>
    /// <exception cref="ArgumentException">When <c>roipricingpolicyDO</c> is <c>null</c></exception>
    public ROIPricingPolicy( roipricingpolicy roipricingpolicyDO )
    {
      // Rejects a null data object before it becomes the backing store that every property reads
      // and writes.
      Guard.VerifyArgumentNotNull( roipricingpolicyDO, nameof( roipricingpolicyDO ) );

      dataObject = roipricingpolicyDO;
    }

    /// <summary>
    /// Creates an empty <see cref="ROIPricingPolicy"/>
    /// </summary>
    public ROIPricingPolicy()
    {
    }

    #endregion Constructor / Create / Modify

    #region Other Methods
    
    #region Pricing

    internal static ROIPricingPolicyList GetPricingPoliciesByFacility( string datasourceName, long facilityID )
    {
      // The facility ID qualifies the cache key, so each facility's policy list is cached on its
      // own; for example, facility 12 uses the qualifier f12.
      string collectionQualifier = "f" + facilityID.ToString();
      return CoreUtility.GetDatasourceCollection( datasourceName,
        ( string d ) =>
        {
          var dataAccess = new ROIPricingPolicyDataAccess( d );
          return dataAccess.GetPricingPoliciesByFacility( facilityID );
        },
        CacheKey.ROIPolicies, collectionQualifier );
    }

    internal static decimal CalculateCost( string datasourceName, long policyID, long pageCount )
    {
      // The total is the sum of the per-rule costs, so a policy with no rules costs 0.
      return ROIPricingPolicyRule.GetRules( datasourceName, policyID ).Sum( rule => CalculateCostForRule( datasourceName, rule.ID, pageCount ) );
    }

    internal static decimal CalculateCostForRule( string datasourceName, long ruleID, long pageCount )
    {
      var rule = ROIPricingPolicyRule.FromID( datasourceName, ruleID );
      decimal result = 0;
      // Below the rule's start page the rule charges nothing; for example, StartPage 11 with a
      // 10-page document gives 0.
      if( pageCount >= rule.StartPage )
      {
        switch( rule.Type )
        {
          case Common.MedicalRecords.ROI.ROIPricingRuleType.Flat:
            result = rule.Cost;
            break;
          case Common.MedicalRecords.ROI.ROIPricingRuleType.Page:
            result = rule.Cost * CalculatePageCountForRule( datasourceName, rule.ID, pageCount );
            break;
          // Any other rule type throws, so CalculateCost and GetPricingItems fail rather than skip
          // the rule.
          default:
            throw new NotImplementedException( "Unsupported policy rule type" );
        }
      }

      return result;
    }

    internal static long CalculatePageCountForRule( string datasourceName, long ruleID, long pageCount )
    {
      var rule = ROIPricingPolicyRule.FromID( datasourceName, ruleID );
      // Flat rules, and page counts below the start page, report a quantity of 1.
      long result = 1;
      // An end page of -1 means the range has no upper limit.
      var endPage = rule.EndPage == -1 ? long.MaxValue : rule.EndPage;
      if( pageCount >= rule.StartPage )
      {
        switch( rule.Type )
        {
          case Common.MedicalRecords.ROI.ROIPricingRuleType.Flat:
            break;
          case Common.MedicalRecords.ROI.ROIPricingRuleType.Page:
            // A start page below 1 is counted from page 1.
            var globalStartPage = Math.Max( rule.StartPage, 1 );
            // The pages counted are the inclusive overlap of the rule's range with the document.
            // StartPage 11, EndPage 50 and 30 pages give min(39, 19) + 1 = 20. With 80 pages the
            // result is min(39, 69) + 1 = 40.
            result = Math.Min( endPage - globalStartPage, pageCount - globalStartPage ) + 1;
            break;
          default:
            throw new NotImplementedException( "Unsupported policy rule type" );
        }
      }

      return result;
    }

    internal static PricingItemList GetPricingItems( string datasourceName, long policyID, long pageCount, ExternalItemList externalItems )
    {
      var result = new PricingItemList();
      var rules = ROIPricingPolicyRule.GetRules( datasourceName, policyID );
      foreach ( var rule in rules)
      {
        decimal totalCost = 0;
        totalCost = CalculateCostForRule( datasourceName, rule.ID, pageCount );
        // Zero-cost rules are skipped as well, including rules whose price is 0.
        if( totalCost > 0 ) //filter out any item charges that aren't used
        {
          // Cost is the unit price and Quantity is the counted pages, so for page rules TotalCost
          // equals Cost times Quantity.
          var item = new PricingItem
          {
            Name = rule.Name,
            Cost = rule.Cost,
            TotalCost = totalCost,
            Quantity = CalculatePageCountForRule( datasourceName, rule.ID, pageCount ),
          };
          result.Add( item );
        }
      }
      // External items are optional and are added after the rule items. Their totals are taken as
      // given rather than recomputed.
      if (externalItems != null)
      {
        foreach ( var externalItem in externalItems )
        {
          var item = new PricingItem
          {
            Name = externalItem.Description,
            Cost = externalItem.CostPerItem,
            Quantity = externalItem.Quantity,
            TotalCost = externalItem.TotalCost,
          };
          result.Add( item );
        }
      }

      return result;
    }
    #endregion Pricing

    #endregion Other Methods
  }

  /// <summary>
  /// A list of <see cref="ROIPricingPolicy"/> objects.
  /// </summary>
  public class ROIPricingPolicyList : DataObjectList<ROIPricingPolicy>
  {
    /// <summary>
    /// Creates an empty ROIPricingPolicyList
    /// </summary>
    public ROIPricingPolicyList()
    {
    }
  }

}
