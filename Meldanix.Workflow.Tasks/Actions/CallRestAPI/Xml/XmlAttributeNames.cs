/*
 * Short XML attribute names used to store schema items; each one matches a member of the field,
 * object or response interfaces.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

public static class XmlAttributeNames
{
  public const string Name = "n";
  public const string IsArray = "ia";
  public const string IsNullable = "in";
  public const string DataType = "dt";
  public const string MappingType = "mt";
  public const string KeywordTypeID = "kwtid";
  public const string PropertyName = "pn";
  public const string ConstantValue = "cv";
  public const string StatusCode = "sc";
}
