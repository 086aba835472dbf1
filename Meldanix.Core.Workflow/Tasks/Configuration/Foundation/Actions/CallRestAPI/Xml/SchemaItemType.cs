/*
 * Lists three schema item kinds, Response, Object and Field, numbered 0 to 2.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI.Xml
{
	public enum SchemaItemType
	{
		Response,

		Object,

		Field
	}
}
