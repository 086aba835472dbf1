namespace Meldanix.Workflow {
  /// <summary>
  /// One mapping of an API task: a JSON path and the property, keyword type or WorkView
  /// attribute its value goes to, as MappingType says.
  /// </summary>
  public interface IApiTaskMapping {
    long ApiTaskID { get; }
    string JsonPath { get; }
    ApiTaskMappingType MappingType { get; }
    string PropertyName { get; }
    long KeywordTypeID { get; }
    string AttributeAddress { get; }
  }
}
