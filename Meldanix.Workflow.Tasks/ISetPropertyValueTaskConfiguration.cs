using System;

namespace Meldanix.Workflow.Tasks
{
  /// <summary>
  /// SourceType chooses which of the nullable source fields applies; fields for the other sources
  /// can be left null.
  /// </summary>
  public interface ISetPropertyValueTaskConfiguration{
  string PropertyName { get; set; }
  SetPropertySourceType SourceType { get; set; }
  System.Nullable<long> KeywordTypeID { get; set; }
  IRelatedTaskConfiguration RelatedConfiguration { get; set; }
  System.Nullable<long> WorkItemPropertyID { get; set; }
  bool UseRealName { get; set; }
  string ConstantValue { get; set; }
  bool IsParseTokens { get; set; }
  bool ConstantValueIsArray { get; set; }
  string EFormField { get; set; }
  bool DeletePropertyIfFieldBlank { get; set; }
  string XPath { get; set; }
  
  /// <summary>
  /// true if generating a dynamic array using multiple parseTokens calls, false if using a long parseTokens call
  /// </summary>
  bool CreateArray { get; set; }
  }
}
