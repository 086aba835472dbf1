/*
 * Holds one source-to-target mapping for a portfolio relation. It can be built in two ways. From a
 * keyword type, both sides point at that same keyword and both values are empty. From a
 * PortfolioRelationMapping, every field is copied across one by one. ToString renders both sides
 * and the search flag on one line.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Workflow.Shared;
using ICommonKeywordType = Meldanix.Common.Core.Workflow.Tasks.ICommonKeywordType;

namespace Meldanix.Workflow.Core.Portfolios
{
  public class PortfolioMappingDetail
  {
    public PortfolioMappingDetail(ICommonKeywordType commonKeywordType)
    {
      Guard.VerifyArgumentNotNull(commonKeywordType, nameof(commonKeywordType));
      // The chained assignment makes source and target identical, so the keyword maps onto itself.
      // For example, a keyword type with database ID 42 gives Keyword/42 on both sides.
      SourceMappingType = TargetMappingType = PortfolioRelationMappingType.Keyword;
      SourceMappingID = TargetMappingID = commonKeywordType.KeywordTypeID.DatabaseID;
      SearchMultipleValuesIndependently = commonKeywordType.SearchMultipleValuesIndependently;
      // Values start as empty strings rather than null, so ToString prints '' for them.
      SourceMappingValue = TargetMappingValue = string.Empty;
    }

    public PortfolioMappingDetail(PortfolioRelationMapping mapping)
    {
      Guard.VerifyArgumentNotNull(mapping, nameof(mapping));
      SourceMappingType = mapping.SourceMappingType;
      TargetMappingType = mapping.TargetMappingType;
      SourceMappingID = mapping.SourceMappingID;
      TargetMappingID = mapping.TargetMappingID;
      SearchMultipleValuesIndependently = mapping.SearchMultipleValuesIndependently;
      SourceMappingValue = mapping.SourceMappingValue;
      TargetMappingValue = mapping.TargetMappingValue;
    }

    public PortfolioRelationMappingType SourceMappingType { get; set; }
    public long SourceMappingID { get; set; }
    public PortfolioRelationMappingType TargetMappingType { get; set; }
    public long TargetMappingID { get; set; }
    public string SourceMappingValue { get; set; }
    public string TargetMappingValue { get; set; }
    public bool SearchMultipleValuesIndependently { get; set; }

    public override string ToString()
    {
      // Example output for the keyword case: 'Keyword' (42 '') -> 'Keyword' (42 '') (True).
      return
         $"'{SourceMappingType}' ({SourceMappingID} '{SourceMappingValue}') -> " +
        $"'{TargetMappingType}' ({TargetMappingID} '{TargetMappingValue}') ({SearchMultipleValuesIndependently})";
    }
  }
}
