using System.Reflection;

namespace Meldanix.Services.Common.Services.Http
{
  /// <summary>
  ///   The HttpServiceMethodDefinition class contains information about a service method.  For example, it contains
  ///   the MethodInfo of the service method as well as the name that the service method will use during service registration.
  /// </summary>
  public class HttpServiceMethodDefinition
  {
    /// <summary>
    /// Either value may be null; the registry stores whatever reflection returned, and a null
    /// method only shows up as a 500 when the handler is dispatched.
    /// </summary>
    private readonly MethodInfo _method;
    private readonly string _name;

    /// <summary>
    /// Creates an instance of the HttpServiceMethodDefinition class.
    /// </summary>
    /// <param name="name">The name of the service method to register.</param>
    /// <param name="method">The method of the service method to register.</param>
    public HttpServiceMethodDefinition(string name, MethodInfo method)
    {
      _name = name;
      _method = method;
    }

    public MethodInfo Method => _method;

    public string Name => _name;
  }
}
