/*
 * Read-only settings for one REST call: the verb, a base URL given directly or through a property
 * name, a path with parameters, one authentication scheme with its fields, request headers and
 * body schema, and response headers and schemas. ICallRestApiHttpRequestMessageBuilder takes this
 * configuration in each step, from building the URL and adding authentication to processing the
 * response.
 */
using System.Collections.Generic;
using Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

/// <summary>Represents the configuration of the Call REST API Task.</summary>
public interface ICallRestApiTaskConfiguration
{
  HttpVerbs Verb { get; }

  string BaseUrl { get; }

  bool IsBaseUrlFromProperty { get; }

  string BaseUrlPropertyName { get; }

  string Path { get; }

  IReadOnlyList<PathParameter> PathParameters { get; }

  AuthenticationType AuthenticationType { get; }

  string BasicAuthUserNamePropertyName { get; }

  string BasicAuthPasswordPropertyName { get; }

  ApiKeyAuthFormat ApiKeyAuthFormat { get; }

  string ApiKeyAuthName { get; }

  string ApiKeyAuthValue { get; }

  string BearerAuthTokenPropertyName { get; }

  string CookieAuthName { get; }

  string CookieAuthValuePropertyName { get; }

  IReadOnlyList<Header> RequestHeaders { get; }

  ISchemaObject RootRequestObject { get; }

  IReadOnlyList<Header> ResponseHeaders { get; }

  IReadOnlyList<ISchemaResponse> Responses { get; }

  ISchemaResponse DefaultResponse { get; }
}
