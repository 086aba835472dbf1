/*
 * Supported HTTP methods; the uppercase names are aliases with the same values.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

public enum HttpVerbs
{
  Get,
  Post,
  Put,
  Patch,
  Delete,
  DELETE = Delete,
  GET = Get,
  PATCH = Patch,
  POST = Post,
  PUT = Put,
}
