/*
 * Base of the schema tree; each item points to its parent item.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

public interface ISchemaItemBase
{
  ISchemaItemBase Parent { get; }
}
