/*
 * A response schema entry, keyed by a status code string, with child items.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

public interface ISchemaResponse : ISchemaResponseAndObjectBase, ISchemaItemBase
{
  string StatusCode { get; }

  bool IsDefaultResponse { get; }
}
