/*
 * Request authentication schemes; the names ending in Auth are aliases that share the base
 * members' values.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

public enum AuthenticationType
{
  None,
  Basic,
  ApiKey,
  Bearer,
  Cookie,
  BasicHttp,
  BearerToken,
  BasicAuth = Basic,
  BearerAuth = Bearer,
  CookieAuth = Cookie,
}
