/*
 * Looks up keyword values by type ID and property values by name.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

public interface ICallRestApiValueProvider
{
  CallRestApiValue GetKeywordValue(long keywordTypeId);

  CallRestApiValue GetPropertyValue(string propertyName);
}
