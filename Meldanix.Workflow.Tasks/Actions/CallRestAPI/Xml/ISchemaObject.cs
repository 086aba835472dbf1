namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

/// <summary>
/// An object of a Call REST API request or response schema: named, possibly an array or
/// nullable, and holding child objects and fields.
/// </summary>
public interface ISchemaObject : ISchemaResponseAndObjectBase, ISchemaObjectOrField, ISchemaItemBase
{
}
