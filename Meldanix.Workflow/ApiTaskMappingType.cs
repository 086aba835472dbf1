namespace Meldanix.Workflow {
  /// <summary>
  /// Target of an API task mapping (wfapitaskmapping.mappingtype). Each target goes by three
  /// names among the callers: the JsonTo name, the short name and the name tied to the moment
  /// it applies (execution, document create, WorkView object create).
  /// </summary>
  public enum ApiTaskMappingType {
    JsonToWFProperty = 0,
    Property = JsonToWFProperty,
    ApiTaskExecution_Json2PropertyName = JsonToWFProperty,
    JsonToKeyword = 1,
    KeywordType = JsonToKeyword,
    DocumentCreate_Json2KeywordType = JsonToKeyword,
    JsonToWorkViewAttribute = 2,
    Attribute = JsonToWorkViewAttribute,
    WorkViewObjectCreate_Json2Attribute = JsonToWorkViewAttribute,
  }
}
