namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

/// <summary>
/// Leaf of a schema; MappingType picks which of KeywordTypeID, PropertyName or ConstantValue
/// applies.
/// </summary>
public interface ISchemaField : ISchemaObjectOrField, ISchemaItemBase
{
  bool IsNullable { get; }

  /// <summary>Gets the data type of this Field</summary>
  FieldDataType DataType { get; }

  /// <summary>
  /// None means the field is not mapped.
  /// </summary>
  MappingType MappingType { get; }

  long KeywordTypeID { get; }

  string PropertyName { get; }

  string ConstantValue { get; }
}
