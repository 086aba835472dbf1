/*
 * Places an API key can go in a request: query, header or cookie.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

public enum ApiKeyAuthFormat
{
  QueryString,
  Header,
  Cookie,
  HttpHeader,
  QueryParameter,
}
