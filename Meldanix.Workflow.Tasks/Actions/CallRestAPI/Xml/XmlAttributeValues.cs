/*
 * Boolean attribute values are written as "t" or "f".
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

public static class XmlAttributeValues
{
  public const string True = "t";
  public const string False = "f";
}
