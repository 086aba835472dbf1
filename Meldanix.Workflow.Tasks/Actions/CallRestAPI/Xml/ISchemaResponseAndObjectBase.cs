/*
 * Gives responses and objects an indexed list of child schema items.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

public interface ISchemaResponseAndObjectBase : ISchemaItemBase
{
  IReadOnlyList<ISchemaItemBase> Children { get; }
}
