namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

/// <summary>
/// NotValidJson and UnsupportedMediaType report a response body that could not be read.
/// </summary>
public enum ProcessResponseResultType
{
  Success,
  NotValidJson,
  UnsupportedMediaType,
  NonJsonResponse,
  NotJsonObject,
  /// <summary>The execution's name of a response that is not valid JSON.</summary>
  NotValidResponse = NotValidJson,
}
