using Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI;

/// <summary>Provides methods to build an HttpRequestMessage</summary>
public interface ICallRestApiHttpRequestMessageBuilder
{
  /// <summary>
  /// Whether the request body is written with indentation.
  /// </summary>
  bool RequestContentIndentFormatted { get; }

  /// <summary>
  /// Attempts to build a url for the Web Request from the Configuration. Will return
  /// false if the url cannot be built, and issues will be populated.
  /// </summary>
  bool TryBuildUrl(
    ICallRestApiTaskConfiguration configuration,
    ICallRestApiValueProvider valueProvider,
    IWorkflowTrace trace,
    out Uri uri,
    out IReadOnlyList<RestApiValidationIssue> validationIssues);

  /// <summary>
  /// Adds the authentication info (Basic, Bearer, Api Key, etc) to the request. Cookie Authentication
  ///   info will not be added to the request, but to the cookie container.
  /// </summary>
  void AddAuthentication(
    ICallRestApiTaskConfiguration configuration,
    ICallRestApiValueProvider valueProvider,
    IWorkflowTrace trace,
    HttpRequestMessage request,
    CookieContainer cookieContainer);

  /// <summary>Removes the cookie authentication from the cookie container.</summary>
  void RemoveCookieAuthentication(
    HttpRequestMessage request,
    CookieContainer cookieContainer,
    ICallRestApiTaskConfiguration configuration);

  /// <summary>
  /// Adds the configured request headers, with values taken from the value provider.
  /// </summary>
  void AddRequestHeaders(
    ICallRestApiTaskConfiguration configuration,
    ICallRestApiValueProvider valueProvider,
    IWorkflowTrace trace,
    HttpRequestMessage request);

  /// <summary>
  /// Builds the request body from the configured request schema.
  /// </summary>
  void AddRequestContent(
    ICallRestApiTaskConfiguration configuration,
    ICallRestApiValueProvider valueProvider,
    IWorkflowTrace trace,
    HttpRequestMessage request);

  /// <summary>
  /// Maps the configured Verb to an HttpMethod.
  /// </summary>
  HttpMethod GetHttpMethod(ICallRestApiTaskConfiguration configuration);

  /// <summary>
  /// Reads the response by the configured schemas and sends header values to the callback.
  /// </summary>
  Task<ProcessResponseResult> ProcessResponseAsync(
    ICallRestApiTaskConfiguration configuration,
    HttpResponseMessage response,
    ICallRestApiResponseHeaderMappingCallback headerMappingCallback,
    IWorkflowTrace trace);

  /// <summary>
  /// Text form of the request, with cookies from the container, for tracing.
  /// </summary>
  Task<string> RequestMessageToStringAsync(HttpRequestMessage request, CookieContainer cookieContainer);

  Task<string> ResponseMessageToStringAsync(HttpResponseMessage response);
}
