/*
 * Element names for the configuration XML: the root, the request and response schemas, and short
 * names for objects, fields and responses.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

public static class XmlElementNames
{
  public const string Config = "Config";
  public const string RequestSchema = "RequestSchema";
  public const string ResponseSchema = "ResponseSchema";
  public const string SchemaObject = "o";
  public const string SchemaField = "f";
  public const string Response = "r";
}
