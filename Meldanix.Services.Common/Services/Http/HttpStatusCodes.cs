/*
 * Numeric HTTP status codes, cast to int when set as a response's StatusCode.
 */
namespace Meldanix.Services.Common.Services.Http
{
  public enum HttpStatusCodes
  {
    OK = 200,
    NotModified = 304,
    Forbidden = 403,
    NotFound = 404,
    InternalServerError = 500
  }
}
