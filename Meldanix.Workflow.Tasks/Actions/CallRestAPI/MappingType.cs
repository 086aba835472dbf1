namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

/// <summary>
/// Source a schema field value is mapped from.
/// </summary>
public enum MappingType
{
  None,
  Keyword,
  Property,
  Constant,
  ConstantValue,
  KeywordType,
  PropertyName,
  /// <summary>No mapping, as a field without a mapping attribute reads.</summary>
  Unmapped = None,
  /// <summary>The execution's names: a response field written to a property or to a keyword.</summary>
  ResponseMapping = Property,
  KeywordMapping = Keyword,
}
