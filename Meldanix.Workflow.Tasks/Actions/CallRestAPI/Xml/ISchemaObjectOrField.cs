namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

/// <summary>
/// Named node of a schema tree: either an object or a field.
/// </summary>
public interface ISchemaObjectOrField : ISchemaItemBase
{
  string Name { get; }

  /// <summary>
  /// Whether or not this object, or if this is a field, whether or not
  /// the data value of this field is an array of values, of its single value
  /// </summary>
  bool IsArray { get; }

  /// <summary>
  /// Whether or not this object, or if this is a field, whether or not the
  /// data type can be set to invalid if there is no value, of if it should use
  /// the default datatype if there is no value.
  /// </summary>
  bool IsNullable { get; }
}
