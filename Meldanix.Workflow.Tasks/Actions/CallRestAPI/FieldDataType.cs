namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

/// <summary>Represents the data type of a schema field</summary>
public enum FieldDataType
{
  /// <summary>
  /// Data types a request or response schema field can have.
  /// </summary>
  String,
  Number,
  Float,
  Double,
  Int32,
  Int64,
  Integer,
  Boolean,
  Decimal,
  LongInt,
}
